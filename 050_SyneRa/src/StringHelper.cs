using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SyneRa
{
    /// <summary>
    /// String helpers shared by the .NET parts and, through Vb6StringHelper, by VB6.
    /// </summary>
    public static class StringHelper
    {
        private static readonly Regex ArrayBlock = new Regex(@"<(?<tag>[^<>/\s]+)>(?<lead>\s*)<Array>(?<body>.*?)</Array>", RegexOptions.Singleline);
        private static readonly Regex NumberedItem = new Regex(@"<(?<end>/?)(?<index>\d+)>");

        /// <summary>
        /// VB6 saves the items of an array block under their index alone, as in
        /// &lt;Codes&gt;&lt;Array&gt;&lt;LBound&gt;1&lt;/LBound&gt;&lt;UBound&gt;2&lt;/UBound&gt;&lt;1&gt;a&lt;/1&gt;&lt;2&gt;b&lt;/2&gt;&lt;/Array&gt;&lt;/Codes&gt;,
        /// which is no valid XML. The items are renamed to the block's tag plus the index
        /// (&lt;Codes1&gt;), the form that XmlClassWriter.WriteArray writes.
        /// </summary>
        public static string ConvertVbArrayBlocksToXmlArrayBlocks(string vb6SaveString)
        {
            if (string.IsNullOrEmpty(vb6SaveString))
            {
                return vb6SaveString;
            }

            return ArrayBlock.Replace(vb6SaveString, block =>
            {
                var tag = block.Groups["tag"].Value;
                var body = NumberedItem.Replace(block.Groups["body"].Value,
                                                item => "<" + item.Groups["end"].Value + tag + item.Groups["index"].Value + ">");
                return "<" + tag + ">" + block.Groups["lead"].Value + "<Array>" + body + "</Array>";
            });
        }

        /// <summary>
        /// "FirstName" becomes "First Name". With maintainAcronyms a run of capitals stays together,
        /// so "IDNumber" becomes "ID Number" rather than "I D Number".
        /// </summary>
        public static string InsertSpacesBetweenCapitals(string initialString, bool maintainAcronyms)
        {
            if (string.IsNullOrEmpty(initialString))
            {
                return initialString;
            }

            var result = new StringBuilder(initialString.Length * 2);
            result.Append(initialString[0]);
            for (int index = 1; index < initialString.Length; index++)
            {
                char current = initialString[index];
                char previous = initialString[index - 1];
                if (char.IsUpper(current) && previous != ' ')
                {
                    bool nextIsLower = index + 1 < initialString.Length && char.IsLower(initialString[index + 1]);
                    if (!maintainAcronyms || !char.IsUpper(previous) || nextIsLower)
                    {
                        result.Append(' ');
                    }
                }
                result.Append(current);
            }
            return result.ToString();
        }

        /// <summary>
        /// The text between the first &lt;tagName&gt; and the &lt;/tagName&gt; after it, as VB6 saves
        /// its settings; an empty string when either tag is missing.
        /// </summary>
        public static string ReadTagValue(this string text, string tagName)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(tagName))
            {
                return string.Empty;
            }

            var startTag = "<" + tagName + ">";
            var start = text.IndexOf(startTag, StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }
            start += startTag.Length;
            var end = text.IndexOf("</" + tagName + ">", start, StringComparison.Ordinal);
            return end < 0 ? string.Empty : text.Substring(start, end - start);
        }

        /// <summary>
        /// Two upper-case hex digits per character of the ASCII text: "AB" becomes "4142".
        /// </summary>
        public static string AsciiStringToHexString(this string asciiString)
        {
            var hex = new StringBuilder(asciiString.Length * 2);
            foreach (byte value in Encoding.ASCII.GetBytes(asciiString))
            {
                hex.Append(value.ToString("X2"));
            }
            return hex.ToString();
        }

        public static byte[] FromBase64String(this string base64String)
        {
            return Convert.FromBase64String(base64String);
        }

        public static string ToBase64String(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }
    }
}
