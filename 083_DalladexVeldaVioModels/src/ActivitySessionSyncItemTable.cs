/*
 * Maps an ActivitySessionSyncItem to and from rows of the ActivitySessionSyncItem table through
 * IMapsToTable. ReadFromDataRow fills the inherited properties from a DataRow, WriteToDataRow
 * copies them back, and GetColumnValue returns one property by column name. The three name methods
 * report the table and its key column. The column constants are the shared vocabulary, so renaming
 * a column means changing only its constant. ScanDateTime is a nullable DateTime on the object,
 * but it is written and returned as text in one fixed format.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class ActivitySessionSyncItemTable : ActivitySessionSyncItem, IMapsToTable
    {
        public const string TableName = "ActivitySessionSyncItem";

        public const string ColumnId = "Id";

        public const string ColumnCardSourceId = "CardSourceId";

        public const string ColumnItemPrimaryKey = "ItemPrimaryKey";

        public const string ColumnItemId = "ItemId";

        public const string ColumnManualUpdateField1 = "ManualUpdateField1";

        public const string ColumnManualUpdateField2 = "ManualUpdateField2";

        public const string ColumnManualUpdateField3 = "ManualUpdateField3";

        public const string ColumnManualUpdateField4 = "ManualUpdateField4";

        public const string ColumnScanDateTime = "ScanDateTime";

        /// <summary>
        /// Reads each column through the Dalladex.Database extension helpers and returns true once
        /// all nine are set. If a helper throws, HandleException decides what happens: true
        /// rethrows the original exception with its stack, and false swallows it and returns false.
        /// In that case the properties read before the failing column have already been
        /// overwritten.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
                ItemPrimaryKey = dataRow.GetColumnStringValue(ColumnItemPrimaryKey);
                ItemId = dataRow.GetColumnStringValue(ColumnItemId);
                ManualUpdateField1 = dataRow.GetColumnStringValue(ColumnManualUpdateField1);
                ManualUpdateField2 = dataRow.GetColumnStringValue(ColumnManualUpdateField2);
                ManualUpdateField3 = dataRow.GetColumnStringValue(ColumnManualUpdateField3);
                ManualUpdateField4 = dataRow.GetColumnStringValue(ColumnManualUpdateField4);
                ScanDateTime = dataRow.GetColumnDateTimeValue(ColumnScanDateTime);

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
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);
                this.SetField(dataRow, ColumnItemPrimaryKey, ItemPrimaryKey);
                this.SetField(dataRow, ColumnItemId, ItemId);
                this.SetField(dataRow, ColumnManualUpdateField1, ManualUpdateField1);
                this.SetField(dataRow, ColumnManualUpdateField2, ManualUpdateField2);
                this.SetField(dataRow, ColumnManualUpdateField3, ManualUpdateField3);
                this.SetField(dataRow, ColumnManualUpdateField4, ManualUpdateField4);
                // ScanDateTime goes into the row as a formatted string, in the same format that
                // GetColumnValue returns, so both paths give the column the same text. A null
                // ScanDateTime passes null through the ?. operator.
                this.SetField(dataRow, ColumnScanDateTime, ScanDateTime?.ToString("yyy-MM-dd HH:mm:ss"));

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

        /// <summary>
        /// The identity column and the primary key are the same Id column.
        /// </summary>
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// Compares the name with each column constant ordinally, ignoring case, so "itemid" and
        /// "ItemId" both return ItemId. An unknown name returns null, which a caller cannot tell
        /// apart from a column whose value is null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardSourceId;
            if (string.Compare(columnName, ColumnItemId, StringComparison.OrdinalIgnoreCase) == 0)
                return ItemId;
            if (string.Compare(columnName, ColumnItemPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0)
                return ItemPrimaryKey;
            if (string.Compare(columnName, ColumnManualUpdateField1, StringComparison.OrdinalIgnoreCase) == 0)
                return ManualUpdateField1;
            if (string.Compare(columnName, ColumnManualUpdateField2, StringComparison.OrdinalIgnoreCase) == 0)
                return ManualUpdateField2;
            if (string.Compare(columnName, ColumnManualUpdateField3, StringComparison.OrdinalIgnoreCase) == 0)
                return ManualUpdateField3;
            if (string.Compare(columnName, ColumnManualUpdateField4, StringComparison.OrdinalIgnoreCase) == 0)
                return ManualUpdateField4;
            if (string.Compare(columnName, ColumnScanDateTime, StringComparison.OrdinalIgnoreCase) == 0)
                return ScanDateTime.HasValue ? ScanDateTime.Value.ToString("yyy-MM-dd HH:mm:ss") : null;

            return null;
        }
    }
}
