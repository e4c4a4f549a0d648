using System;
using System.Data;

namespace Dalladex.Database
{
    public static class DataRowExtension
    {
        /// <summary>
        /// The column's value as text; a null value, or a column that is unset or not in the row, gives an empty string.
        /// </summary>
        public static string GetColumnStringValue(this DataRow dataRow, string columnName)
        {
            // Card sources leave lookup and report fields unset; such a field reads as empty text.
            if (string.IsNullOrEmpty(columnName) || !dataRow.Table.Columns.Contains(columnName))
            {
                return string.Empty;
            }

            var value = dataRow[columnName];
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The column's value as a whole number; a null value gives null.
        /// </summary>
        public static int? GetColumnIntValue(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            return value == null || value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>
        /// The column's value as a flag; a null value gives null.
        /// </summary>
        public static bool? GetColumnBoolValue(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            return value == null || value == DBNull.Value ? (bool?)null : Convert.ToBoolean(value);
        }

        /// <summary>
        /// The column's value as a date and time; a null value gives null.
        /// </summary>
        public static DateTime? GetColumnDateTimeValue(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            return value == null || value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value);
        }

        /// <summary>
        /// The column's value as bytes; a null value gives null.
        /// </summary>
        public static byte[] GetColumnByteArray(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            return value == null || value == DBNull.Value ? null : (byte[])value;
        }

        /// <summary>
        /// The column's value as it is stored; a null value gives null.
        /// </summary>
        public static object GetColumnValue(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            return value == DBNull.Value ? null : value;
        }

        /// <summary>
        /// The column's value as the given type; a null value gives the type's default.
        /// </summary>
        public static T GetColumnValue<T>(this DataRow dataRow, string columnName)
        {
            var value = dataRow[columnName];
            if (value == null || value == DBNull.Value) return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
        }
    }
}
