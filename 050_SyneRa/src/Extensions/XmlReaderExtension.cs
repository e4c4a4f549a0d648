using System;
using System.Globalization;
using System.Xml;

namespace SyneRa.Extensions
{
    /// <summary>
    /// Reads the value of the element the reader stands on, in the forms XmlClassWriter writes.
    /// The reader is left on the element's text, so the reading loop of DalladexBaseClass goes on
    /// with the end tag.
    /// </summary>
    public static class XmlReaderExtension
    {
        public static string GetElementValue(this XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || reader.IsEmptyElement)
            {
                return string.Empty;
            }

            if (!reader.Read())
            {
                return string.Empty;
            }

            switch (reader.NodeType)
            {
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    return reader.Value;
                default:
                    return string.Empty;
            }
        }

        public static object ReadObject(this XmlReader reader)
        {
            return reader.GetElementValue();
        }

        /// <summary>
        /// An empty or missing value reads as the given default.
        /// </summary>
        public static string ReadString(this XmlReader reader, string defaultData)
        {
            var value = reader.GetElementValue();
            return string.IsNullOrEmpty(value) ? defaultData : value;
        }

        public static bool ReadBool(this XmlReader reader, bool defaultData = false)
        {
            var value = reader.GetElementValue().Trim();
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }

            int number;
            // VB6 writes True as -1.
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number != 0 : defaultData;
        }

        public static int ReadInt(this XmlReader reader, int defaultData = 0)
        {
            int result;
            return int.TryParse(reader.GetElementValue().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultData;
        }

        /// <summary>
        /// Enums are written as their number; a member name is read as well.
        /// </summary>
        public static T ReadEnum<T>(this XmlReader reader, T defaultData) where T : struct
        {
            var value = reader.GetElementValue().Trim();
            int number;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return (T)Enum.ToObject(typeof(T), number);
            }

            T result;
            return Enum.TryParse(value, true, out result) ? result : defaultData;
        }

        /// <summary>
        /// As ReadEnum, for values stored with another numbering: the offset is added to the stored
        /// number (-1 reads VB6's day numbers, Sunday = 1, as DayOfWeek).
        /// </summary>
        public static T ReadEnum<T>(this XmlReader reader, T defaultData, int offset) where T : struct
        {
            var value = reader.GetElementValue().Trim();
            int number;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return (T)Enum.ToObject(typeof(T), number + offset);
            }

            T result;
            return Enum.TryParse(value, true, out result) ? result : defaultData;
        }

        public static DateTime ReadDateTime(this XmlReader reader, DateTime defaultData)
        {
            var value = reader.GetElementValue().Trim();
            DateTime result;
            // XmlClassWriter.WriteDateTime formats in the current culture, so the same culture reads it back.
            if (DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : defaultData;
        }
    }
}
