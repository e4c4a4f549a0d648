namespace Dalladex.Database.FormEditor.Enums
{

    /// <summary>
    /// Type of database connectivity
    /// </summary>
    public enum DatabaseTypes
    {
        /// <summary>
        /// Default VeldaVio's Internal database
        /// </summary>
        InternalVeldaVio=0,

        /// <summary>
        /// Example: file with Mdb 
        /// </summary>
        MicrosoftAcess,

        /// <summary>
        /// Example: file with Excel 
        /// </summary>
        MicrosoftExel,

        /// <summary>
        /// Example: file with .txt, .csv, .tab, or .asc
        /// </summary>
        TextFile,

        /// <summary>
        /// Example: file with .dbf
        /// </summary>
        dBaseFile,

        /// <summary>
        /// Example: file with .dbf
        /// </summary>
        VisualfoxProFile,

        /// <summary>
        /// ODBC File Data
        /// </summary>
        ODBCFileData,

        /// <summary>
        /// Example: ODBC DSN
        /// </summary>
        ODBCDataSourceName,

        /// <summary>
        /// Example: OLE DB Connection String
        /// </summary>
        OLEDBConnectionString,

        /// <summary>
        /// Example: OLE DB Data Link
        /// </summary>
        OLEDBDataLink
    }
} 
