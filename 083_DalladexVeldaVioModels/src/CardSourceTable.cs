/*
 * Maps CardSource to the resCardSource table. ReadFromDataRow and WriteToDataRow move all six
 * properties between a DataRow and the object, and GetColumnValue looks one up by column name. A
 * second constructor converts the string-typed Vb6CardSource into this typed form. The FullColumn
 * constants qualify each column with either the table name or the cardSource alias: FullColumnName
 * is "resCardSource.Name" and FullColumnNameAlias is "cardSource.Name".
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class CardSourceTable : CardSource, IMapsToTable
    {
        public const string TableName = "resCardSource";
        public const string TableNameAlias = "cardSource";
        public const string ColumnId = "ID";
        public const string ColumnName = "Name";
        public const string ColumnContents = "Contents";
        public const string ColumnDocument = "Document";
        public const string ColumnVisibility = "Visibility";
        public const string ColumnLastModified = "LastModified";

        public const string FullColumnId = TableName + "." + ColumnId;
        public const string FullColumnName = TableName + "." + ColumnName;
        public const string FullColumnContents = TableName + "." + ColumnContents;
        public const string FullColumnDocument = TableName + "." + ColumnDocument;
        public const string FullColumnVisibility = TableName + "." + ColumnVisibility;
        public const string FullColumnLastModified = TableName + "." + ColumnLastModified;

        public const string FullColumnIdAlias = TableNameAlias + "." + ColumnId;
        public const string FullColumnNameAlias = TableNameAlias + "." + ColumnName;
        public const string FullColumnContentsAlias = TableNameAlias + "." + ColumnContents;
        public const string FullColumnDocumentAlias = TableNameAlias + "." + ColumnDocument;
        public const string FullColumnVisibilityAlias = TableNameAlias + "." + ColumnVisibility;
        public const string FullColumnLastModifiedAlias = TableNameAlias + "." + ColumnLastModified;

        public CardSourceTable()
        {
        }

        /// <summary>
        /// An empty or null Id or LastModified becomes null. Otherwise an Id of "17" becomes 17,
        /// and LastModified is parsed by Convert.ToDateTime using the current culture. A
        /// non-numeric Id or an unparseable date throws from Convert and is not caught here. The
        /// byte arrays are assigned by reference, so both objects share the same arrays.
        /// </summary>
        public CardSourceTable(Vb6CardSource vb6CardSource)
        {
            Id = !string.IsNullOrEmpty(vb6CardSource.Id) ? Convert.ToInt32(vb6CardSource.Id) : (int?) null;
            Name = vb6CardSource.Name;
            Contents = vb6CardSource.Contents;
            Document = vb6CardSource.Document;
            Visibility = vb6CardSource.Visibility;
            LastModified = !string.IsNullOrEmpty(vb6CardSource.LastModified)
                ? Convert.ToDateTime(vb6CardSource.LastModified)
                : (DateTime?) null;
        }

        /// <summary>
        /// Returns true when every column has been read. On an exception, a true result from
        /// HandleException rethrows it; otherwise the method returns false, with the properties
        /// read so far already overwritten.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                Name = dataRow.GetColumnStringValue(ColumnName);
                Contents = dataRow.GetColumnByteArray(ColumnContents);
                Document = dataRow.GetColumnByteArray(ColumnDocument);
                Visibility = dataRow.GetColumnStringValue(ColumnVisibility);
                LastModified = dataRow.GetColumnDateTimeValue(ColumnLastModified);

                return true;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;

                return false;
            }
        }

        /// <summary>
        /// Follows the same HandleException rule as ReadFromDataRow, so a failure can leave the row
        /// partly written.
        /// </summary>
        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnName, Name);
                this.SetField(dataRow, ColumnContents, Contents);
                this.SetField(dataRow, ColumnDocument, Document);
                this.SetField(dataRow, ColumnVisibility, Visibility);
                // Unlike ActivitySessionSyncItemTable, which writes formatted text, this passes
                // LastModified as a nullable DateTime.
                this.SetField(dataRow, ColumnLastModified, LastModified);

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

        /// <summary>
        /// Compares ordinally, ignoring case. LastModified comes back as a boxed DateTime, or null
        /// when unset, and an unknown column name also returns null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnName, StringComparison.OrdinalIgnoreCase) == 0)
                return Name;
            if (string.Compare(columnName, ColumnContents, StringComparison.OrdinalIgnoreCase) == 0)
                return Contents;
            if (string.Compare(columnName, ColumnDocument, StringComparison.OrdinalIgnoreCase) == 0)
                return Document;
            if (string.Compare(columnName, ColumnVisibility, StringComparison.OrdinalIgnoreCase) == 0)
                return Visibility;
            if (string.Compare(columnName, ColumnLastModified, StringComparison.OrdinalIgnoreCase) == 0)
                return LastModified;

            return null;
        }
    }
}
