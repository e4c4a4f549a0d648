/*
 * Maps DefAction to the defAction table. The Vb6DefAction constructor converts the string Id,
 * ReadFromDataRow and WriteToDataRow move Id and Action through a DataRow, and GetColumnValue
 * returns either one by case-insensitive name.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class DefActionTable : DefAction, IMapsToTable
    {
        public const string TableName = "defAction";
        public const string ColumnId = "ID";
        public const string ColumnAction = "Action";

        /// <summary>
        /// Table-qualified column names, for example "defAction.ID".
        /// </summary>
        public const string FullColumnId = TableName + "." + ColumnId;
        public const string FullColumnAction = TableName + "." + ColumnAction;

        public DefActionTable()
        {
        }

        /// <summary>
        /// An empty or null Id becomes null. Otherwise Convert.ToInt32 parses it, so "3" becomes 3,
        /// and non-numeric text throws here.
        /// </summary>
        public DefActionTable(Vb6DefAction vb6DefAction)
        {
            Id = !string.IsNullOrEmpty(vb6DefAction.Id) ? Convert.ToInt32(vb6DefAction.Id) : (int?) null;
            Action = vb6DefAction.Action;
        }

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                Action = dataRow.GetColumnStringValue(ColumnAction);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is passed to HandleException and then swallowed, so a failed read
                // returns false rather than throwing.
                ex.HandleException();
                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnAction, Action);

                return true;
            }
            catch (Exception ex)
            {
                // The same swallowing rule applies, and the row may be left partly written.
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
        /// An unknown column name returns null, just as a null property would.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnAction, StringComparison.OrdinalIgnoreCase) == 0)
                return Action;

            return null;
        }
    }
}
