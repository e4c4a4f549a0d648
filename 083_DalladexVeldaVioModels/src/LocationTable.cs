/*
 * Maps Location properties to and from the resLocation table. The constants give bare column
 * names, table-qualified names such as resLocation.Name, and alias-qualified names such as
 * location.Name for queries that refer to the table as location. An instance is built empty, or
 * from a Vb6Location whose text Id is converted to an integer. ReadFromDataRow and WriteToDataRow
 * copy the four columns through the database extension helpers, and GetColumnValue looks a
 * property up by column name.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class LocationTable : Location, IMapsToTable
    {
        #region Constants

        // table name
        public const string TableName = @"resLocation";
        public const string TableNameAlias = @"location";

        // columns
        public const string ColumnId = @"ID";
        public const string ColumnName = @"Name";
        public const string ColumnDescription = @"Description";
        public const string ColumnContent = @"Content";

        // full columns
        public const string FullColumnId = TableName + @"." + ColumnId;
        public const string FullColumnName = TableName + @"." + ColumnName;
        public const string FullColumnDescription = TableName + @"." + ColumnDescription;
        public const string FullColumnContent = TableName + @"." + ColumnContent;

        // aliased full columns
        public const string FullColumnIdAlias = TableNameAlias + @"." + ColumnId;
        public const string FullColumnNameAlias = TableNameAlias + @"." + ColumnName;
        public const string FullColumnDescriptionAlias = TableNameAlias + @"." + ColumnDescription;
        public const string FullColumnContentAlias = TableNameAlias + @"." + ColumnContent;

        #endregion
        #region Constructor

        // use default constructor
        public LocationTable()
        {
        }

        public LocationTable(Vb6Location vb6Location)
        {
            // Only Id needs conversion: null or empty text gives null, other text must parse as an
            // integer or Convert.ToInt32 throws. Name, Description and Content are assigned as
            // they are.
            Id = string.IsNullOrEmpty(vb6Location.Id) ? (int?)null : Convert.ToInt32(vb6Location.Id);
            Name = vb6Location.Name;
            Description = vb6Location.Description;
            Content = vb6Location.Content;
        }

        #endregion
        #region IMapsToTable Implementation

        /// <summary>
        /// Returns true once all four columns have been read; on an exception, HandleException
        /// decides whether it is rethrown or turned into false, and any properties read before the
        /// failure keep their new values.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                Name = dataRow.GetColumnStringValue(ColumnName);
                Description = dataRow.GetColumnStringValue(ColumnDescription);
                Content = dataRow.GetColumnByteArray(ColumnContent);
                return true;
            }
            catch (Exception ex)
            {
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
                this.SetField(dataRow, ColumnName, Name);
                this.SetField(dataRow, ColumnDescription, Description);
                this.SetField(dataRow, ColumnContent, Content);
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
            // Comparison is ordinal and ignores case, so "id" matches ID; a name that matches no
            // column returns null, which looks the same as a null property.
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;

            if (string.Compare(columnName, ColumnName, StringComparison.OrdinalIgnoreCase) == 0)
                return Name;

            if (string.Compare(columnName, ColumnDescription, StringComparison.OrdinalIgnoreCase) == 0)
                return Description;

            if (string.Compare(columnName, ColumnContent, StringComparison.OrdinalIgnoreCase) == 0)
                return Content;

            return null;
        }
        #endregion
    }
}
