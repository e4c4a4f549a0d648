/*
 * Maps a filter record between the resFilter table and the inherited Filter properties. An
 * instance is built empty, from a Vb6Filter whose text fields are parsed into nullable values, or
 * from another Filter by copying its four properties. ReadFromDataRow and WriteToDataRow move the
 * same four columns between a DataRow and the properties, and FilterData is stored in its column
 * as XML text. GetColumnValue returns a property by column name, and the other lookups name the
 * table and its key column.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class FilterTable : Filter, IMapsToTable
    {
        #region Constants

        // table name
        public const string TableName = "resFilter";

        // columns
        public const string ColumnId = "Id";
        public const string ColumnCardSourceId = "CardSourceId";
        public const string ColumnName = "Name";
        public const string ColumnFilterData = "FilterData";
        #endregion

        #region Constructor

        // use default constructor
        public FilterTable()
        {
        }

        public FilterTable(Vb6Filter vb6Session)
        {
            // Null or empty text gives a null Id; other text must be an integer, so "17" gives 17
            // and "abc" throws from Convert.ToInt32, which nothing here catches.
            Id = string.IsNullOrEmpty(vb6Session.Id) ? (int?)null : Convert.ToInt32(vb6Session.Id);
            CardSourceId = string.IsNullOrEmpty(vb6Session.CardSourceId) ? (int?)null : Convert.ToInt32(vb6Session.CardSourceId);
            Name = string.IsNullOrEmpty(vb6Session.Name) ? null : Convert.ToString(vb6Session.Name);
            // FilterData is not copied from a field of the source; it is built from the source's
            // RecordFilter object.
            FilterData = vb6Session.RecordFilter.GetRecordFilter();
        }

        public FilterTable(Filter filter)
        {
             Id = filter.Id;
             CardSourceId = filter.CardSourceId;
             Name = filter.Name;
             FilterData = filter.FilterData;
        }

        #endregion
        #region IMapsToTable Implementation

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
                Name = dataRow.GetColumnStringValue(ColumnName);
                // The XML is loaded into the object FilterData already refers to, not assigned as
                // a new object, so that object has to exist before this call.
                FilterData.ReadXml(dataRow.GetColumnStringValue(ColumnFilterData));
                // Copies the row's Id into FilterData: an Id of 42 becomes "42" and parses back to
                // 42, while a null Id gives an empty string, int.Parse throws, and the catch below
                // decides the outcome.
                FilterData.Id = int.Parse(Id.ToString());
                return true;
            }
            catch (Exception ex)
            {
                // When HandleException returns true the original exception is rethrown; otherwise
                // the caller sees only false, and properties set before the failing column keep
                // their new values.
                if (ex.HandleException())
                    throw;
                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);
                this.SetField(dataRow, ColumnName, Name);
                this.SetField(dataRow, ColumnFilterData, FilterData.WriteXml());
                return true;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;
                return false;
            }
        }

        public string GetTableName()
        {
            return TableName;
        }

        public string GetPrimaryColumnName()
        {
            return ColumnId;
        }

        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        public object GetColumnValue(string columnName)
        {
            // Names match ordinally ignoring case, so "cardsourceid" finds CardSourceId.
            // FilterData comes back as the object, not the XML text WriteToDataRow stores, and an
            // unknown name returns null, which looks the same as a null property.
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;

            if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardSourceId;

            if (string.Compare(columnName, ColumnName, StringComparison.OrdinalIgnoreCase) == 0)
                return Name;

            if (string.Compare(columnName, ColumnFilterData, StringComparison.OrdinalIgnoreCase) == 0)
                return FilterData;

            return null;
        }
        #endregion
    }

}
