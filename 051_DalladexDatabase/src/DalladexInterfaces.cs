using System.Data;
using System.Runtime.InteropServices;
using SyneRa;

// ReSharper disable once CheckNamespace
// ReSharper disable UnusedMember.Local
// ReSharper disable UnusedMemberInSuper.Global

namespace Dalladex.Database
{
    /// <summary>
    /// Classes that implement this interface MUST use IDS_TABLE_NAME = classname
    /// IDS_PRIMARY_KEY should be the name of the corresponding data set class primary unique
    /// identifier IDS_IDENTITY is optional and should be set to the name of the identity field if
    /// there is one otherwise "" - The identity property is used to save a class instance to the
    /// database table after the GetDatabaseTableValue method the state of the class is ReadOnly - 
    /// You may over-ride this is you wish and manage the calls when saving using Post, but care
    /// must be taken to ensure that no identity values are lost
    /// </summary>
    public interface IMapsToTable
    {
        /// <summary>
        /// This function transfers a dataRow instance to the class properties
        /// </summary>
        bool ReadFromDataRow(DataRow dataRow);

        /// <summary>
        /// This function transfers the class properties to a dataRow instance
        /// </summary>
        bool WriteToDataRow(DataRow dataRow);

        /// <summary>
        /// Table name used when reading and writing rows for the implementing class.
        /// </summary>
        string GetTableName();

        string GetPrimaryColumnName();

        /// <summary>
        /// Returns an empty string when the table has no identity column.
        /// </summary>
        string GetIdentityColumnName();

        /// <summary>
        /// Returns the current value of the named column from the class properties.
        /// </summary>
        object GetColumnValue(string columnName);
    }

    /// <summary>
    /// The older form of IMapsToTable, read and written through TableDatabaseLink; it has no
    /// identity column.
    /// </summary>
    public interface IMappedTable
    {
        bool ReadFromDataRow(DataRow dataRow);

        bool WriteToDataRow(DataRow dataRow);

        string GetTableName();

        string GetPrimaryColumnName();

        object GetColumnValue(string columnName);
    }

    /// <summary>
    /// COM-visible interface; the GUID must stay fixed or registered COM clients lose the binding.
    /// </summary>
    [GuidAttribute("E775D570-46BD-40D6-95FA-B5B64B3A4E7C"), ComVisibleAttribute(true)]
    public interface IVb6AutoMapper
    {

        void AutoMapItems(TokenValueDictionary mapping, VbStringList mappableItems);

        string AutoMapItem(string key, string value, VbStringList mappableItems);

    }

    [GuidAttribute("F3FE0658-E38C-4974-8891-1D5033FF7167"), ComVisibleAttribute(true)]
    public interface IVb6TableSourceUtils
    {

        bool IncludeTableInList(string tableName, DatabaseType databaseType, Product parentProduct,
            SampleDatabaseTableIncludeFlags includeTablesFlag);
    }

    /// <summary>
    /// A dual interface, so it can be called both through IDispatch late binding and early binding.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("CF2577EC-5C7B-4AFD-BD39-95B3CD8F87D0"), ComVisibleAttribute(true)]
    public interface IVb6MapsToTable
    {

        IMapsToTable GetMapsToTable();
    }

    public interface ICardSourceRelation
    {

        /// <summary>
        /// Nullable, so null is a possible value distinct from any id.
        /// </summary>
        int? CardSourceId { get; set; }
    }

    public interface IHasName
    { 
        string Name { get; set; }
    }

    public interface IHasId
    {
        /// <summary>
        /// Nullable, so null is a possible value distinct from any assigned id.
        /// </summary>
        int? Id { get; set; }
    }
}
