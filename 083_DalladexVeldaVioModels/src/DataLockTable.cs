/*
 * Maps DataLock to the dataLock table. ReadFromDataRow and WriteToDataRow copy all six properties
 * between the object and a DataRow, and GetColumnValue reads one by name. The Vb6DataLock
 * constructor turns the string Id into a nullable int and copies the other fields unchanged.
 * Unlike the public TableName in the other table classes, the name here is private and reachable
 * only through GetTableName.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class DataLockTable : DataLock, IMapsToTable
    {
        private const string TableName = "dataLock";
        public const string ColumnId = "ID";
        /// <summary>
        /// The LockedTableName property is stored in the column named TableName.
        /// </summary>
        public const string ColumnTableName = "TableName";
        public const string ColumnRowId = "RowID";
        public const string ColumnUserId = "UserID";
        public const string ColumnHardwareId = "HardwareID";
        public const string ColumnWorkstationName = "WorkstationName";

        public DataLockTable()
        {
        }

        /// <summary>
        /// An empty or null Id becomes null; any other text goes through Convert.ToInt32, so "5"
        /// gives 5 and non-numeric text throws.
        /// </summary>
        public DataLockTable(Vb6DataLock vb6DataLock)
        {
            Id = !string.IsNullOrEmpty(vb6DataLock.Id) ? Convert.ToInt32(vb6DataLock.Id) : (int?) null;
            LockedTableName = vb6DataLock.LockedTableName;
            RowId = vb6DataLock.RowId;
            UserId = vb6DataLock.UserId;
            HardwareId = vb6DataLock.HardwareId;
            WorkstationName = vb6DataLock.WorkstationName;
        }

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                LockedTableName = dataRow.GetColumnStringValue(ColumnTableName);
                // RowId and UserId are non-nullable ints, so the helper's value goes through
                // Convert.ToInt32. A null passed to that call would become 0.
                RowId = Convert.ToInt32(dataRow.GetColumnIntValue(ColumnRowId));
                UserId = Convert.ToInt32(dataRow.GetColumnIntValue(ColumnUserId));
                HardwareId = dataRow.GetColumnStringValue(ColumnHardwareId);
                WorkstationName = dataRow.GetColumnStringValue(ColumnWorkstationName);

                return true;
            }
            catch (Exception ex)
            {
                // The result of HandleException is not used, so every failure is swallowed and the
                // method returns false, with earlier properties already overwritten.
                ex.HandleException();
                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnTableName, LockedTableName);
                this.SetField(dataRow, ColumnRowId, RowId);
                this.SetField(dataRow, ColumnUserId, UserId);
                this.SetField(dataRow, ColumnHardwareId, HardwareId);
                this.SetField(dataRow, ColumnWorkstationName, WorkstationName);

                return true;
            }
            catch (Exception ex)
            {
                // The same swallowing applies here, so a failed write can leave the row partly
                // filled.
                ex.HandleException();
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
        /// Case-insensitive ordinal match. RowId and UserId are returned boxed, and an unknown name
        /// returns null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnTableName, StringComparison.OrdinalIgnoreCase) == 0)
                return LockedTableName;
            if (string.Compare(columnName, ColumnRowId, StringComparison.OrdinalIgnoreCase) == 0)
                return RowId;
            if (string.Compare(columnName, ColumnUserId, StringComparison.OrdinalIgnoreCase) == 0)
                return UserId;
            if (string.Compare(columnName, ColumnHardwareId, StringComparison.OrdinalIgnoreCase) == 0)
                return HardwareId;
            if (string.Compare(columnName, ColumnWorkstationName, StringComparison.OrdinalIgnoreCase) == 0)
                return WorkstationName;

            return null;
        }
    }
}
