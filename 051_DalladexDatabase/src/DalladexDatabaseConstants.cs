using System.ComponentModel;
using System.Runtime.InteropServices;


namespace Dalladex.Database
{

    /// <summary>
    /// Defines the 'Current Date' /  'Current Date and Time' options
    /// </summary>
    public enum DateOptions
    {
        /// <summary>
        /// The empty description stands for no option being chosen; it is the default value 0.
        /// </summary>
        [Description("")] CurrentDateNone,
        [Description("Current Date")] CurrentDate,
        [Description("Current Date & Set Time")] CurrentDateSetTime,
        /// <summary>
        /// The plus and minus options need a separate amount of days, hours or minutes supplied by
        /// the caller.
        /// </summary>
        [Description("Current Date (+ Days)")] CurrentDatePlusDays,
        [Description("Current Date (- Days)")] CurrentDateMinusDays,
        [Description("Current Date & Time")] CurrentDateTime,
        [Description("Current Date & Time (+ Hours)")] CurrentDateTimePlusHours,
        [Description("Current Date & Time (- Hours)")] CurrentDateTimeMinusHours,
        [Description("Current Date & Time (+ Minutes)")] CurrentDateTimePlusMinutes,
        [Description("Current Date & Time (- Minutes)")] CurrentDateTimeMinusMinutes
    }

    /// <summary>
    /// Options for filtering by the current location or the current user.
    /// </summary>
    public enum FilterSystemOptions
    {
        [Description("Current Location")] CurrentLocation,
        [Description("Current User")] CurrentUser
    }

    /// <summary>
    /// Callback given a data row plus a caller-supplied state object.
    /// </summary>
    public delegate void CurrentRowDelegate(System.Data.DataRow dataRow, object state);

    /// <summary>
    /// Whether a field list is being built for an insert or for a select.
    /// </summary>
    public enum DatabaseFieldListMode
    {
        Insert,
        Select
    }

}



namespace ADODB
{
    /// <summary>
    /// ADO data types enumeration
    /// </summary>
    [Guid("0000051F-0000-0010-8000-00AA006D2EA4")]
    public enum DataTypeEnum
    {
        /// <summary>
        /// Specifies that no value was assigned
        /// </summary>
        adEmpty = 0,

        /// <summary>
        /// Specifies a 1-byte signed integer
        /// </summary>
        adTinyInt = 16,

        /// <summary>
        /// Specifies a 2-byte signed integer.
        /// </summary>
        adSmallInt = 2,

        /// <summary>
        /// Specifies a 4-byte signed integer.
        /// </summary>
        adInteger = 3,

        /// <summary>
        /// Specifies an 8-byte signed integer.
        /// </summary>
        adBigInt = 20,

        /// <summary>
        /// Specifies 1-byte unsigned integer.
        /// </summary>
        adUnsignedTinyInt = 17,

        /// <summary>
        /// Specifies 2-byte unsigned integer.
        /// </summary>
        adUnsignedSmallInt = 18,

        /// <summary>
        /// Specifies 4-byte unsigned integer.
        /// </summary>
        adUnsignedInt = 19,

        /// <summary>
        /// Specifies an 8-byte unsigned integer.
        /// </summary>
        adUnsignedBigInt = 21,

        /// <summary>
        /// Specifies a single-precision floating-point value.
        /// </summary>
        adSingle = 4,

        /// <summary>
        /// Specifies a double-precision floating-point value.
        /// </summary>
        adDouble = 5,

        /// <summary>
        /// Specifies a currency value.
        /// </summary>
        adCurrency = 6,

        /// <summary>
        /// Specifies a decimal value.
        /// </summary>
        adDecimal = 14,

        /// <summary>
        /// Specifies an exact numeric value.
        /// </summary>
        adNumeric = 131,

        /// <summary>
        /// Specifies a boolean value.
        /// </summary>
        adBoolean = 11,

        /// <summary>
        /// Specifies a 32-bit error code.
        /// </summary>
        adError = 10,

        /// <summary>
        /// Specifies a user-defined variable.
        /// </summary>
        adUserDefined = 132,

        /// <summary>
        /// Specifies an Automation Variant.
        /// </summary>
        adVariant = 12,

        /// <summary>
        /// Specifies an IDispatch pointer.
        /// </summary>
        adIDispatch = 9,

        /// <summary>
        /// Specifies an IUnknown pointer.
        /// </summary>
        adIUnknown = 13,

        /// <summary>
        /// Specifies a globally unique identifier (GUID).
        /// </summary>
        adGUID = 72,

        /// <summary>
        /// Specifies a Date value (yyyymmdd).
        /// </summary>
        adDate = 7,

        /// <summary>
        /// Specifies a date value (yyyymmdd).
        /// </summary>
        adDBDate = 133,

        /// <summary>
        /// Specifies an time value (hhmmss).
        /// </summary>
        adDBTime = 134,

        /// <summary>
        /// Specifies a date/time stamp (yyyymmddhhmmss plus a fraction in billionths).
        /// </summary>
        adDBTimeStamp = 135,

        /// <summary>
        /// Specifies a null-terminated character string (Unicode).
        /// </summary>
        adBSTR = 8,

        /// <summary>
        /// Specifies a variable-length character buffer (ANSI).
        /// </summary>
        adChar = 129,

        /// <summary>
        /// Specifies a string value.
        /// </summary>
        adVarChar = 200,

        /// <summary>
        /// Specifies a long string value.
        /// </summary>
        adLongVarChar = 201,

        /// <summary>
        /// Specifies a null-terminated Unicode character string.
        /// </summary>
        adWChar = 130,

        /// <summary>
        /// Specifies a null-terminated Unicode character string.
        /// </summary>
        adVarWChar = 202,

        /// <summary>
        /// Specifies a long null-terminated Unicode string value.
        /// </summary>
        adLongVarWChar = 203,

        /// <summary>
        /// Specifies a binary value.
        /// </summary>
        adBinary = 128,

        /// <summary>
        /// Specifies a binary value.
        /// </summary>
        adVarBinary = 204,

        /// <summary>
        /// Specifies a long binary value.
        /// </summary>
        adLongVarBinary = 205,

        /// <summary>
        /// Specifies a chapter that is represents a recordset.
        /// </summary>
        adChapter = 136,

        /// <summary>
        /// Specifies a 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601.
        /// </summary>
        adFileTime = 64,

        /// <summary>
        ///Specifies an Automation PROPVARIANT.
        /// </summary>
        adPropVariant = 138,

        /// <summary>
        /// Specifies a numeric value.
        /// </summary>
        adVarNumeric = 139,

        /// <summary>
        /// This value is a flag combined with another type value, not a type by itself; for example
        /// adArray | adInteger gives 0x2003.
        /// </summary>
        adArray = 0x2000
    }
}



namespace Dalladex.Database
{

    /// <summary>
    /// Values are stored and compared as integers, so existing numbers must not be reordered or
    /// renumbered.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// Negative values sit outside the implicit count that starts at SampleDatabase = 0.
        /// </summary>
        Unknown = -99,

        /// <summary>
        /// VeldaVio: VeldaVio
        /// </summary>
        VeldaVio = -1,

        /// <summary>
        /// Sample Database
        /// </summary>
        SampleDatabase = 0,

        /// <summary>
        /// Microsoft Access
        /// </summary>
        MsAccess,

        /// <summary>
        /// Microsoft Excel
        /// </summary>
        Excel,

        /// <summary>
        /// Text File
        /// </summary>
        TextFile,

        /// <summary>
        /// DBase
        /// </summary>
        DBase,

        /// <summary>
        /// Microsoft FoxPro
        /// </summary>
        FoxPro,

        /// <summary>
        /// Paradox
        /// </summary>
        Paradox,

        /// <summary>
        /// Odbc dsn file
        /// </summary>
        OdbcDsnFile,

        /// <summary>
        /// Odbc Named Data Source
        /// </summary>
        OdbcNamedDsn,

        /// <summary>
        /// OleDb File
        /// </summary>
        OleDbUdlFile,

        /// <summary>
        /// Microsoft Sql Server/Ole Db
        /// </summary>
        OleDbConnectionString,

        /// <summary>
        /// Microsoft SQL Server
        /// </summary>
        MsSqlServer,

        /// <summary>
        /// MySql
        /// </summary>
        MySql,

        /// <summary>
        /// Oracle
        /// </summary>
        Oracle,


        /// <summary>
        /// Sqlite 
        /// </summary>
        Sqlite,

        /// <summary>
        /// Added after Sqlite, so it takes the next implicit number; inserting a member above it
        /// would shift its value.
        /// </summary>
        JltFile,

        /// <summary>
        /// PostgreSQL: named by the connection settings form (056); no connection info class yet.
        /// </summary>
        PostgreSql,

        /// <summary>
        /// Progress OpenEdge RDBMS: an older server store, named by the connection settings form (056).
        /// </summary>
        ProgressMeOpenEdgeRdbms

    }

    /// <summary>
    /// Explicit values keep stored field types stable when members are added.
    /// </summary>
    public enum DbFieldTypes
    {
        Unknown = -99,

        NVarChar = 0,

        VarChar = 1,

        NChar = 2,

        Char = 3,

        Int = 4,

        TinyInt = 5,

        SmallInt = 6,

        BigInt = 7,

        Decimal = 8,

        SmallMoney = 9,

        Money = 10,

        Float = 11,

        Real = 12,

        AutoNumber = 13,

        Bit = 14,

        DateTime = 15,

        DateTime2 = 16,

        DateTimeOffset = 17,

        SmallDateTime = 18,

        Date = 19,

        Time = 20,

        TimeStamp = 21,

        Image = 22,

        Binary = 23,

        VarBinary = 24,

        UniqueIdentifier = 25
    }
}



namespace Dalladex.Database
{

    /// <summary>
    /// Holds the data types that are listed in the database
    /// These also relate to the ADODB.DataTypeEnum enumeration
    /// </summary>
    public enum AdoDataTypes
    {
        /// <summary>
        /// Numbers are the same as ADODB.DataTypeEnum, so values can be cast between the two enums
        /// directly.
        /// </summary>
        Empty=0,
        SmallInt=2,
        Integer=3,
        Single=4,
        Double=5,
        Currency=6,
        Date=7,
        BStr=8,
        IDispatch=9,
        Error=10,
        Boolean=11,
        Variant=12,
        IUnknown=13,
        Decimal=14,
        TinyInt=16,
        UnsignedTinyInt=17,
        UnsignedSmallInt=18,
        UnsignedInt=19,
        BigInt=20,
        UnsignedBigInt=21,
        FileTime=64,
        Guid=72,
        Binary=128,
        Char=129,
        WChar=130,
        Numeric=131,
        UserDefined=132,
        DbDate=133,
        DbTime=134,
        DbTimeStamp=135,
        Chapter=136,
        PropVariant=138,
        VarNumeric=139,
        VarChar=200,
        LongVarChar=201,
        VarWChar=202,
        LongVarWChar=203,
        VarBinary=204,
        LongVarBinary=205,
        /// <summary>
        /// A flag combined with another type value rather than a standalone type.
        /// </summary>
        AdArray=0x2000
    }

}



namespace Dalladex.Database
{

    /// <summary>
    /// Value blank options
    /// This enumeration also hold the user description of the property
    /// </summary>
    public enum BlankValue
    {
        /// <summary>
        /// No Blank Value is passed
        /// </summary>
        [Description("")] None = 0,

        /// <summary>
        /// The value must be blank
        /// </summary>
        [Description("Blank")] Null = 1
    }

}
