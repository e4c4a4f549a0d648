/*
 * Declares the COM-visible contracts of a database filtering layer, plus the enums they and the
 * rest of the assembly use. Each interface carries a fixed Guid, so COM clients bind to it by that
 * identity rather than by its .NET name. A filter criterion holds typed left and right values, a
 * compare method, parentheses and a logical operator. A record filter either keeps a list of such
 * criteria or a custom SQL filter, chosen by its FilterOption. A select choice wraps a record
 * filter object, and two IDispatch event interfaces let clients decide whether a filter may run.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.Database
{
    /// <summary>
    /// The Guid is the interface's COM identity; changing it breaks clients built or registered
    /// against the current value.
    /// </summary>
    [Guid("EABDA4EA-30CE-4F28-B5D2-F50F4E56D300")]
    [ComVisible(true)]
    public interface IVbFilterCriteria
    {
        void AssignObject(IVbFilterCriteria filterCriteria);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        /// <summary>
        /// Parenthesis text is kept as strings, so one criterion can open or close several levels
        /// of grouping.
        /// </summary>
        string BeginParenthesis { get; set; }
        DalladexCompareMethod CompareMethod { get; set; }
        string EndParenthesis { get; set; }
        JdoFilterLogicalOperation LogicalOperation { get; set; }
        void SetLeftValueType(JdoColumnValueType leftValueType);
        void SetLeftValue(string value);
        string GetLeftValue();
        void SetRightValueType(JdoColumnValueType rightValueType);
        void SetRightValue(string value);
        string GetRightValue();
        /// <summary>
        /// Takes the concrete VbLiterals class rather than IVbLiterals, so callers must pass that
        /// type.
        /// </summary>
        string GetMatchCondition(VbLiterals literals, bool forFilterProperty);
        /// <summary>
        /// Sets every part of a criterion in one call, with the column name and value in the left
        /// and right positions.
        /// </summary>
        void BuildFilterCriteria(string beginParenthesis, string columnName, string columnValue, JdoColumnValueType columnType, DalladexCompareMethod compareMethod, JdoFilterLogicalOperation logicalOperator, string endParenthesis);
    }

    /// <summary>
    /// Column metadata is added one column at a time and carries both an ADODB data type and a
    /// provider-specific type name.
    /// </summary>
    [Guid("7034859F-DEB4-4C3A-884F-A622C2230C53")]
    [ComVisible(true)]
    public interface IVbDalladexColumnList
    {
        void AddColumn(string columnName, ADODB.DataTypeEnum dataType, int length, string providerDataType);
        void ClearList();
    }

    [Guid("9FA2B741-C488-41DD-906D-11F12AA285EF")]
    [ComVisible(true)]
    public interface IVbLiterals
    {
        void AssignObject(IVbLiterals literals);
        DatabaseType DbType
        {
            get;
            set;
        }
        string IdentifierPrefix
        {
            get;
            set;
        }
        string IdentifierSuffix
        {
            get;
            set;
        }
        string GetDateTimePrefix();
        string GetDateTimeSuffix();
        bool IsSameAs(IVbLiterals literals);
    }

    /// <summary>
    /// Filter validity, synchronisation and rename methods all work against a VbDalladexColumnList
    /// or table and column names, so a filter can be kept in step with schema changes.
    /// </summary>
    [Guid("3DAC870B-7239-4E00-B377-0E0BEAB91784")]
    [ComVisible(true)]
    public interface IVbRecordFilter
    {
        void AssignObject(IVbRecordFilter filter);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbRecordFilter filter);
        int Id { get; set; }
        string Name { get; set; }
        JdoFilterOption FilterOption { get; set; }
        string CustomSqlFilter { get; set; }
        int GetId();
        string GetName();
        bool IsFilterValid(VbDalladexColumnList columnList);
        bool IsDisjointFilterValid(VbDalladexColumnList columnList);
        bool Synchronize(VbDalladexColumnList columnList);
        void RenameTable(string oldTableName, string newTableName);
        void RenameColumn(string tableName, string oldColumnName, string newColumnName);
        string GetMatchCondition(VbLiterals vbLiterals, bool isForFilterProperty);
        string GetMatchConditionForValidation(VbLiterals vbLiterals);
        string GetDisjointMatchCondition(bool isForFilterProperty);
        /// <summary>
        /// Returns bool, so appending another filter with a logical operator can report that it did
        /// not succeed.
        /// </summary>
        bool AppendFilter(IVbRecordFilter filter, JdoFilterLogicalOperation logicalOperation, VbLiterals vbLiterals);
        void AddCriteria(VbFilterCriteria criteria);
        int GetCriteriaCount();
        VbFilterCriteria GetCriteriaAtIndex(int index);
        VbFilterCriteria GetCriteriaForColumnName(string name);
        void ClearCriteriaList();
    }

    /// <summary>
    /// InterfaceIsIDispatch exposes this as a dispinterface, which late-bound COM clients need in
    /// order to sink events.
    /// </summary>
    [ComVisible(true),InterfaceType(ComInterfaceType.InterfaceIsIDispatch),Guid("306C51C4-3177-462C-9A69-4076D4FF0C65")]
    public interface IVbRecordFilterEvents
    {
        /// <summary>
        /// DispId 1 fixes the dispatch number clients call by; canBeRun is passed by ref so the
        /// handler can change the answer.
        /// </summary>
        [DispId(1)]
        void CanFilterBeRun(VbRecordFilter recordFilter, ref bool canBeRun);
    }

    [Guid("BEE35384-4FEE-41CA-AB6A-530A189180DB")]
    [ComVisible(true)]
    public interface IVbSelectRecordFilterChoice
    {
        void AssignObject(IVbSelectRecordFilterChoice selectFilterChoice);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbSelectRecordFilterChoice selectFilterChoice);
        bool Synchronize(VbDalladexColumnList columnList);
        void RenameTable(string oldTableName, string newTableName);
        void RenameColumn(string tableName, string oldColumnName, string newColumnName);
        void SetFilterObject(VbRecordFilter filterObject);
        VbRecordFilter GetFilterObject();
        string GetSqlString(VbLiterals literals);
        JdoFilterChoice FilterChoice { get; set; }

    }

    /// <summary>
    /// Same event shape as IVbRecordFilterEvents, declared under its own Guid for the select-choice
    /// object.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("E1C0E9F9-A375-4753-87BE-6D8BB3C3AAFE")]
    public interface IVbSelectRecordFilterChoiceEvents
    {
        [DispId(1)]
        void CanFilterBeRun(VbRecordFilter recordFilter, ref bool canBeRun);
    }

    /// <summary>
    /// NoError is 0, so a default-initialised value means no error.
    /// </summary>
    public enum IncompleteFilterError
    {
        NoError,
        InvalidCompareMethod,
        InvalidParenthesis,
        MissingCriteria,
        GeneralError
    }

    public enum JdoColumnValueType
    {
        /// <summary>
        /// The Description attributes supply display text; None maps to an empty description.
        /// </summary>
        [System.ComponentModel.Description("")]
        None,
        [System.ComponentModel.Description("Text")]
        String,
        [System.ComponentModel.Description("Database Field")]
        ColumnName,
        [System.ComponentModel.Description("Date / Time")]
        DateFormula,
        [System.ComponentModel.Description("System Value")]
        SystemFormula,
        [System.ComponentModel.Description("Numeric")]
        FixedNumber,
        [System.ComponentModel.Description("Boolean")]
        FixedBoolean
    }

    /// <summary>
    /// Used by IVbSelectRecordFilterChoice.FilterChoice; None is 0 and is therefore the default.
    /// </summary>
    public enum JdoFilterChoice
    {
        None,
        FilterObject,
        StoredFilter,
        FalseMatchCondition
    }

    public enum JdoFilterLogicalOperation
    {
        [System.ComponentModel.Description("")]
        None,
        /// <summary>
        /// End has its own text, "END", separate from the AND and OR connectives.
        /// </summary>
        [System.ComponentModel.Description("END")]
        End,
        [System.ComponentModel.Description("AND")]
        And,
        [System.ComponentModel.Description("OR")]
        Or
    }

    /// <summary>
    /// DoNotFilter is 0, so a filter whose option is never set does not filter.
    /// </summary>
    public enum JdoFilterOption
    {
        DoNotFilter,
        UseCriteriaList,
        UseSqlExpression
    }

    public enum DalladexCompareMethod
    {
        /// <summary>
        /// None is -1 so that LessThan starts at 0; BooleanNotEqual ends up at 29 and Count at 30,
        /// the number of real methods.
        /// </summary>
        None = -1,
        LessThan,
        LessThanOrEqual,
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        Like,
        NotLike,
        In,
        Between,
        Empty,
        NotEmpty,
        StartsWith,
        Contains,
        EndsWith,
        Matches,
        Before,
        On,
        After,
        NotStartsWith,
        NotContains,
        NotEndsWith,
        NotMatches,
        NotBefore,
        NotOn,
        NotAfter,
        Is,
        IsNot,
        BooleanEqual,
        BooleanNotEqual,
        /// <summary>
        /// Count stays equal to the number of methods only while new members are inserted before
        /// it.
        /// </summary>
        Count
    }

    public enum ProviderType
    {
        /// <summary>
        /// Explicit numbers keep each provider's value fixed even if members are reordered; Unknown
        /// sits outside the 0 to 6 range.
        /// </summary>
        Unknown = -1,
        MsSql = 0,
        MsAccess = 1,
        Oracle = 2,
        MySql = 3,
        Sqlite = 4,
        Odbc = 5,
        OleDb = 6
    }

    /// <summary>
    /// Each table type has its own bit in a separate hex digit, so they combine freely;
    /// BorrowerTable | HostTable is 0x1100, and All is 0x11111.
    /// </summary>
    [ComVisible(true), Flags]
    public enum SampleDatabaseTableIncludeFlags
    {
        ProductSpecificTables = 0x1,
        FreeEditionTables = 0x10,
        BorrowerTable = 0x100,
        HostTable = 0x1000,
        WatchListTable = 0x10000,
        /// <summary>
        /// Test for NoSampleTables by equality, because HasFlag with a zero value always returns
        /// true.
        /// </summary>
        NoSampleTables = 0,
        All = ProductSpecificTables | FreeEditionTables | BorrowerTable | HostTable | WatchListTable
    }

    public enum SqlCommandType
    {
        /// <summary>
        /// Values follow declaration order from 0, SqlInsert through SqlSelect at 3.
        /// </summary>
        SqlInsert,
        SqlUpdate,
        SqlDelete,
        SqlSelect
    }

    namespace ConnectionInfo
    {
        public enum ExcelFileType
        {
            /// <summary>
            /// Implicit values run from Excel3 at 0 to Excel2007 at 6 in declaration order.
            /// </summary>
            Excel3,
            Excel4,
            Excel5,
            Excel95,
            Excel97,
            Excel2000,
            Excel2007
        }
    }
}
