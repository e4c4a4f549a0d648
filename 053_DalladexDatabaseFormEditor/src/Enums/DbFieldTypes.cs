namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Types of database fields
    /// </summary>
    public enum DbFieldTypes
    {
        /// <summary>
        /// Field type is not known
        /// </summary>
        Unknown = -99,

        /// <summary>
        /// NVarChar is pinned to 0 and the rest count up to UniqueIdentifier at 25. The default
        /// value of this type is therefore NVarChar, not Unknown.
        /// </summary>
        NVarChar = 0,
        VarChar,
        NChar,
        Char,
        Int,
        TinyInt,
        SmallInt,
        BigInt,
        Decimal,
        SmallMoney,
        Money,
        Float,
        Real,
        AutoNumber,
        Bit,
        DateTime,
        DateTime2,
        DateTimeOffset,
        SmallDateTime,
        Date,
        Time,
        TimeStamp,
        Image,
        Binary,
        VarBinary,
        UniqueIdentifier
    }
}
