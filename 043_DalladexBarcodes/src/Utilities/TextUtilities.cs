using System;
using System.Text.RegularExpressions;

namespace Dalladex.Barcode
{
    /// <summary>
    /// This class manages the utility function used throughout this editor
    /// </summary>
    public abstract partial class Barcode
    {
        #region Padding Functions

        /// <summary>
        /// This function pads the supplied string with the padChar
        /// given the total number of characters desired
        /// </summary>
        /// <param name="sourceText">Source String to be padded</param>
        /// <param name="paddingPosition">End/Start</param>
        /// <param name="finalLength">Desired Overall Length</param>
        /// <param name="paddingOption">Type of Padding</param>
        /// <returns>Padded String</returns>
        public static string PadText(string sourceText, PaddingPosition paddingPosition, int finalLength, PaddingOption paddingOption)
        {
            int sourceLen = sourceText.Length;

            string destText;
            // Compact never pads; longer input is always cut to finalLength from the left.
            if (sourceLen >= finalLength || paddingOption == PaddingOption.Compact)
            {
                destText = sourceLen > finalLength ? sourceText.Substring(0, finalLength) : sourceText;
                return destText;
            }

            char padChar = paddingOption == PaddingOption.Spaces ? ' ':'0';
            // Any position other than End, including None, pads at the start.
            if (paddingPosition == PaddingPosition.End)
            {
                destText = sourceText;
                for (int i = 0; i < finalLength-sourceLen; i++)
                {
                    destText += padChar;
                }
            }
            else
            {
                destText = string.Empty;
                for (int i = 0; i < finalLength-sourceLen; i++)
                {
                    destText += padChar;
                }

                destText += sourceText;
            }

            return destText;
        }

        #endregion

        #region Fit-To-Length Functions

        /// <summary>
        /// Fits the source string to the format specified
        /// </summary>
        /// <param name="sourceString">Source String to be formatted</param>
        /// <param name="destString">Destination Fitted String</param>
        /// <param name="finalLength">Final Length</param>
        public static void FitToLength(string sourceString, out string destString, int finalLength)
        {
            // The result is finalLength characters plus a trailing '\0', so it is one longer than
            // finalLength.
            destString = "";

            try
            {
                if (string.IsNullOrEmpty(sourceString))
                {
                    // Null or empty input gives "0" with no padding and no terminator.
                    destString = "0";
                    return;
                }

                int computedLength = sourceString.Length;

                for (int i = 0; i < finalLength; i++)
                {
                    if (i < computedLength)
                    {
                        destString += sourceString[i];
                    }
                    else
                    {
                        // Short input is right-filled with '0': "12" at length 4 gives "1200" plus
                        // '\0'.
                        destString += '0'; // add otherwise
                    }
                }

                destString += '\0';
            }
            catch (Exception)
            {
                if (string.IsNullOrEmpty(destString))
                {
                    destString = "0";
                }
            }
        }

        #endregion

        #region String Support Functions

        /// <summary>
        /// Filters Number Formatting Character
        /// </summary>
        /// <param name="unfilteredString">Source String</param>
        /// <returns>Super Clean String</returns>
        public static string FilterNumbers(string unfilteredString)
        {
            // Removes every character that is not an ASCII digit, including signs and decimal
            // points: "-1,234.5" gives "12345".
            return Regex.Replace(unfilteredString, "[^0-9]", "");
        }

        /// <summary>
        /// Checks if Content is Numeric or not
        /// </summary>
        /// <param name="checkedString">Source String to be Checked</param>
        /// <returns>true if content is numeric, else false</returns>
        public static bool IsNumeric(string checkedString)
        {
            try
            {
                // Single.Parse uses the current culture, so thousands separators and the decimal
                // point depend on the machine; null or empty gives false.
                Single.Parse(checkedString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes Shortcut Tags from the Variable Name, if its a Variable Tag
        /// Else returns "" if tag not found.
        /// </summary>
        /// <param name="taggedName">Variable Name (with shortcut tags)</param>
        /// <returns>Untagged String (without shortcut tags)</returns>
        public static string UntagShortcutField(string taggedName)
        {
            return GetSectionBetween(taggedName, 0, Constants.ShortcutBeginTag, Constants.ShortcutEndTag);
        }

        /// <summary>
        /// Gets a String Section between Shortcut Tags. 
        /// If bBeginTag is empty, then function locates the first
        /// occurrence of bEndTag and skips over everthing between startPostion
        /// and bEndTag. 
        /// If bEndTag is empty, then function returns the Buffer from the beginning
        /// position onwards.
        /// </summary>
        /// <param name="buffer">Source String Buffer</param>
        /// <param name="startPosition">Position in which to begin</param>
        /// <param name="beginTag">Shortcut Beginning Tag</param>
        /// <param name="endTag">Shortcut Ending Tag</param>
        /// <returns>String Section</returns>
        public static string GetSectionBetween(string buffer, int startPosition, string beginTag, string endTag)
        {
            int beginPos = 0, endPos = 0;
            int fieldLen;

            string fieldName;

            if (LocateMatchingTags(buffer, startPosition, beginTag, endTag, ref beginPos, ref endPos) == true)
            {
                if (beginPos < 0 || endPos < 0)
                {
                    return string.Empty;
                }

                // The field starts just after the begin tag: for "[[a]]", beginPos 0 and endPos 3
                // give a length of 1, and the field is "a".
                fieldLen = endPos - (beginPos + beginTag.Length);

                // Adjacent tags such as "[[]]" give an empty string.
                if (fieldLen <= 0)
                {
                    return string.Empty;
                }
                else
                {
                    try
                    {
                        fieldName = buffer.Substring(beginPos + beginTag.Length, fieldLen);
                    }
                    catch (Exception)
                    {
                        fieldName = string.Empty;
                    }
                }
            }
            else
            {
                return string.Empty;
            }

            return fieldName;
        }

        /// <summary>
        /// Finds the location of a matching shortcut tag in the given expression.
        /// A matching location is defined by the following principle:
        /// # the start tag following the last end tag
        ///     OR
        /// # the very first instance of the tag.
        /// 
        /// If the end tag is empty, the section is
        /// completed with respect to the end of the buffered string.
        /// </summary>
        /// <param name="buffer">Source string</param>
        /// <param name="startPosition">Start Position to search</param>
        /// <param name="beginTag">Start tag</param>
        /// <param name="endTag">End tag</param>
        /// <param name="beginPos">Start tag location</param>
        /// <param name="endPos">End tag location</param>
        /// <returns>true if matching tags were found, else false.</returns>
        public static bool LocateMatchingTags(string buffer, int startPosition, string beginTag, string endTag, ref int beginPos, ref int endPos)
        {
            try
            {
                // IndexOf with an empty tag returns startPosition, so an empty begin tag starts
                // the section at the search position.
                beginPos = buffer.IndexOf(beginTag, startPosition);
                endPos = 0;

                if (string.IsNullOrEmpty(beginTag))
                {
                    // With no begin tag, the section runs from startPosition to the first end tag.
                    endPos = buffer.IndexOf(endTag, startPosition);
                }
                else if (string.IsNullOrEmpty(endTag))
                {
                    // With no end tag, the section runs to the end of the buffer.
                    endPos = buffer.Length;
                }
                else if (beginPos >= 0)
                {
                    // check if an ending tag precedes the next begin tag...
                    // the principle is the closests matching tags cannot have another
                    // tag, either begin or end within them.

                    int tempBeginPos = beginPos, tempEndPos = beginPos + beginTag.Length - 1;
                    var firstTime = true;

                    while (firstTime)
                    {
                        // tempEndPos starts at the last character of the begin tag, so the first end-tag
                        // search begins just after the begin tag.
                        tempEndPos = buffer.IndexOf(endTag, tempEndPos + 1);
                        tempBeginPos = buffer.IndexOf(beginTag, tempBeginPos + 1);

                        if (tempEndPos <= tempBeginPos || tempBeginPos < 0 || tempEndPos < 0)
                        {

                            firstTime = false;
                        }
                    }

                    endPos = tempEndPos;
                }

                // Both positions must be found; a begin tag with no end tag after it reports
                // false.
                return beginPos >= 0 && endPos >= 0; // if true found matching tags
            }
            catch (Exception)
            {
                // hopefully we are not here
                return false;
            }
        }

        /// <summary>
        /// Tags a String between well-defined shortcut tags
        /// </summary>
        /// <param name="fieldName">Field Name to Tag</param>
        /// <returns>Final Tagged Field</returns>
        public static string TagShortcutField(string fieldName)
        {
            // The inverse of UntagShortcutField: "name" becomes "[[name]]".
            return Constants.ShortcutBeginTag+fieldName+Constants.ShortcutEndTag;
        }

        /// <summary>
        /// Gets the Number of Occurences of a Pattern in the given source string
        /// </summary>
        /// <param name="source">source string</param>
        /// <param name="pattern">pattern string</param>
        /// <returns>Number of Occurences</returns>
        public static int GetNumberOfOccurencesOfPattern(string source, string pattern)
        {
            // Null or empty input on either side gives 0; an empty pattern would otherwise match
            // at every position.
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(pattern))
            {
                return 0;
            }

            int position = 0, count = 0;

            // dont stall this loop
            while (position > -1 && position < source.Length)
            {
                position = source.IndexOf(pattern, position);

                if (position > -1) // got it
                {
                    // increment the count
                    count++;

                    // move the current position
                    position += pattern.Length;
                }

            }

            return count;
        }

        #endregion

    }

}
