/*
 * Holds the named constants of the database watch-list connector: a log file name, database type
 * labels, schema column indexes and data type names kept as strings.
 */
namespace Dalladex.WatchListManager.Database
{
    static class Constants
    {
        public const string FileNameDbWatchListLog = "databaseWatchlist-connector.log";

        /// <summary>
        /// Five database type labels, while the DatabaseType enum in DbUtilities has four members
        /// and none of them is paired with DatabaseTypeVeldaVio.
        /// </summary>
        public const string DatabaseTypeSample = "Internal Dalladex Server";
        public const string DatabaseTypeVeldaVio = "Dalladex Server";
        public const string DatabaseTypeAccess = "Microsoft Access (*.mdb, *.accdb)";
        public const string DatabaseTypeConnectionString = "OLE DB: Connection String";
        public const string DatabaseTypeOdbcDsn = "ODBC: Data Source Name";

        /// <summary>
        /// These are column positions, not column names, so they count on the order of the columns
        /// that the provider returns in its schema rows.
        /// </summary>
        public const int ColumnCollectionNameAttributeIndex = 3;
        public const int ColumnCollectionDataTypeAttributeIndex = 11;

        /// <summary>
        /// Data type names spelled the way .NET Type.Name gives them, including the array forms
        /// such as Byte[] and the DBNull spelling.
        /// </summary>
        public const string DataTypeBoolean = "Boolean";
        public const string DataTypeByte = "Byte";
        public const string DataTypeByteArray = "Byte[]";
        public const string DataTypeChar = "Char";
        public const string DataTypeCharArray = "Char[]";
        public const string DataTypeDateTime = "DateTime";
        public const string DataTypeDbNull = "DBNull";
        public const string DataTypeDecimal = "Decimal";
        public const string DataTypeDouble = "Double";
        public const string DataTypeEmpty = "Empty";
        public const string DataTypeInt16 = "Int16";
        public const string DataTypeInt32 = "Int32";
        public const string DataTypeInt64 = "Int64";

        public const string DataTypeObject = "Object";
        public const string DataTypeSByte = "SByte";
        public const string DataTypeSByteArray = "SByte[]";
        public const string DataTypeSingle = "Single";
        public const string DataTypeString = "String";

        public const string DataTypeUInt16 = "UInt16";
        public const string DataTypeUInt32 = "UInt32";
        public const string DataTypeUInt64 = "UInt64";

        /// <summary>
        /// Used by DbUtilities.GetDbTableLiterals as the item position it reads from the first row
        /// of the DataSourceInformation schema.
        /// </summary>
        public const int DataSourceInformationLiteralsIndex = 12;
    }
}
