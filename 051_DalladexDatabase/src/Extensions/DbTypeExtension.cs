/*
 * Sorts ADO.NET DbType values into numeric, boolean, date-time and character groups, each with a
 * plain switch or comparison. A type in no group, such as Guid, Binary or Object, gives false from
 * all four tests.
 */
namespace Dalladex.Database.Extensions
{
    using System.Data;

    /// <summary>
    /// Sorts a column's DbType into the kinds of value a filter can compare it with.
    /// </summary>
    public static class DbTypeExtension
    {
        public static bool IsNumericDataType(this DbType dbType)
        {
            switch (dbType)
            {
                // Currency and VarNumeric count as numeric along with the signed and unsigned
                // integer and floating types.
                case DbType.Byte:
                case DbType.Currency:
                case DbType.Decimal:
                case DbType.Double:
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                case DbType.SByte:
                case DbType.Single:
                case DbType.UInt16:
                case DbType.UInt32:
                case DbType.UInt64:
                case DbType.VarNumeric:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsBooleanDataType(this DbType dbType)
        {
            return dbType == DbType.Boolean;
        }

        public static bool IsDateTimeDataType(this DbType dbType)
        {
            switch (dbType)
            {
                // Date and Time count as date-time here, even though each holds only one part of a
                // date-time value.
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.DateTimeOffset:
                case DbType.Time:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsCharacterDataType(this DbType dbType)
        {
            switch (dbType)
            {
                // Xml counts as character data, so a caller that lists text columns also gets XML
                // columns.
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml:
                    return true;
                default:
                    return false;
            }
        }
    }
}
