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
        /// True when the text holds the start tag &lt;tagName&gt;, the tag ReadTagValue reads.
        /// </summary>
        public static bool IsXmlTagPresent(this string text, string tagName)
        {
            return !string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(tagName) &&
                   text.IndexOf("<" + tagName + ">", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// As ReadTagValue, searching from offset; offset then stands after the end tag. When the
        /// tags are not found, an empty string comes back and offset is left as it was.
        /// </summary>
        public static string ReadTagValue(this string text, string tagName, ref int offset)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(tagName) || offset < 0 || offset >= text.Length)
            {
                return string.Empty;
            }

            var startTag = "<" + tagName + ">";
            var endTag = "</" + tagName + ">";
            var start = text.IndexOf(startTag, offset, StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }
            start += startTag.Length;
            var end = text.IndexOf(endTag, start, StringComparison.Ordinal);
            if (end < 0)
            {
                return string.Empty;
            }
            offset = end + endTag.Length;
            return text.Substring(start, end - start);
        }

        /// <summary>
        /// A Dalladex blob, as the VB6 program stores its settings text in the database: the length
        /// of the text in bytes (4 bytes, low byte first), then the text in the ANSI code page,
        /// compressed with ZLIB. False, with an empty text, for a blob shorter than its header.
        /// </summary>
        public static bool DalladexBlobToString(this byte[] blob, out string text)
        {
            text = string.Empty;
            if (blob == null || blob.Length < 4)
            {
                return false;
            }

            var textBytes = new byte[ByteArrayHelper.BytesToLong(ByteArrayHelper.MidBytes(blob, 0, 4))];
            ByteArrayHelper.UncompressByteArray(ByteArrayHelper.MidBytes(blob, 4, blob.Length - 4), textBytes);
            text = Encoding.Default.GetString(textBytes);
            return true;
        }

        /// <summary>
        /// The text as a Dalladex blob, the form that DalladexBlobToString reads.
        /// </summary>
        public static byte[] StringToDalladexBlob(this string text)
        {
            var textBytes = Encoding.Default.GetBytes(text ?? string.Empty);
            var deflater = new ICSharpCode.SharpZipLib.Zip.Compression.Deflater();
            deflater.SetInput(textBytes);
            deflater.Finish();
            var blob = new System.IO.MemoryStream();
            blob.Write(BitConverter.GetBytes(textBytes.Length), 0, 4);
            var buffer = new byte[4096];
            while (!deflater.IsFinished)
            {
                blob.Write(buffer, 0, deflater.Deflate(buffer));
            }
            return blob.ToArray();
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

        /// <summary>
        /// The first character in capitals and the rest in lower case ("jOHN smith" becomes
        /// "John smith"); with eachWord every word starts with a capital ("John Smith").
        /// </summary>
        public static string CapitalizeString(string text, bool eachWord)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var lower = text.ToLower();
            if (eachWord)
            {
                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(lower);
            }
            return char.ToUpper(lower[0]) + lower.Substring(1);
        }

        /// <summary>
        /// Every character of the text replaced by replacement: "1234" masked with '*' is "****".
        /// </summary>
        public static string ReplaceAllCharacters(string text, char replacement)
        {
            return string.IsNullOrEmpty(text) ? text : new string(replacement, text.Length);
        }
    }
}
