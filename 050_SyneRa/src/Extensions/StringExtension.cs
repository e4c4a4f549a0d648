using System;
using System.Linq;
using SyneRa.Exceptions;

namespace SyneRa.Extensions {
  public static class StringExtension
    {
        /// <summary>
        /// Appends a comma and item string to the end of the original comma seperated listing.
        /// </summary>
        /// <param name="origCsvString">The orig CSV string.</param>
        /// <param name="item">The item.</param>
        public static string AddItemToCsvString(this string origCsvString, string item)
        {
            var retVal = origCsvString;
            // The separator is only added after existing content, so a null or empty start gives
            // just the item.
            if (!string.IsNullOrEmpty(retVal)) retVal += ", ";
            retVal += item;
            return retVal;
        }

        public static string Last(this string source, int tailLength)
        {
            try
            {
                // Returns the last tailLength characters, or the whole string when it is shorter.
                return tailLength >= source.Length ? source : source.Substring(source.Length - tailLength);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        // this extension is used for converting the numeric month to 2 digit month Ex "1" to "01"
        public static string ToTwoDigitMonth(this string numericMonthString)
        {
            try
            {
                if (string.IsNullOrEmpty(numericMonthString)) return string.Empty;
                if (numericMonthString.Length == 2) return numericMonthString;
                // Longer input keeps its last two digits and shorter input is zero-padded, e.g.
                // "2013" gives "13" and "1" gives "01".
                return numericMonthString.Length > 2 ? numericMonthString.Last(2) : numericMonthString.PadLeft(2, '0');
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        // this extension is used for converting the numeric year to 2 digit year Ex "3" to "03"
        public static string ToTwoDigitYear(this string numericYearString)
        {
            try
            {
                if (string.IsNullOrEmpty(numericYearString)) return string.Empty;
                if (numericYearString.Length == 2) return numericYearString;
                // Same rule as the month: "2013" gives "13" and "3" gives "03".
                return numericYearString.Length > 2 ? numericYearString.Last(2) : numericYearString.PadLeft(2, '0');
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        // this extension is used for converting the numeric year to 4 digit year Ex "13" to "2013"
        public static string ToFourDigitYear(this string numericYearString)
        {
            try
            {
                // A null input throws here and is turned into an empty string by the catch.
                if (numericYearString.Length == 4) return numericYearString;
                if (numericYearString.Length > 4) return numericYearString.Last(4);
                // Short years always land in the 2000s, e.g. "3" gives "2003".
                return "20" + numericYearString.ToTwoDigitYear();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }
        public static string RemoveWhitespace(this string str)
        {
            // Splitting with a null separator splits on any whitespace, and joining the pieces
            // removes it.
            return string.Join("", str.Split((string[])null, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Drops the characters that XML 1.0 does not allow, such as the nulls that a VB6 string
        /// buffer leaves at its end, so that the text can be parsed.
        /// </summary>
        public static string CleanXmlString(this string xml)
        {
            if (string.IsNullOrEmpty(xml)) return xml;
            var cleaned = new System.Text.StringBuilder(xml.Length);
            foreach (char c in xml)
            {
                if (c == '\t' || c == '\n' || c == '\r' || (c >= ' ' && c != '\uFFFE' && c != '\uFFFF'))
                    cleaned.Append(c);
            }
            return cleaned.ToString().Trim();
        }
  }
}
