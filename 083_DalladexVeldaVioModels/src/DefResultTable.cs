/*
 * Maps DefResult to the defResult table. The Vb6DefResult constructor converts the string Id,
 * ReadFromDataRow and WriteToDataRow copy Id and Result through a DataRow, and GetColumnValue
 * picks either one by name, ignoring case.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class DefResultTable : DefResult, IMapsToTable
    {
        public const string TableName = "defResult";
        public const string ColumnId = "ID";
        public const string ColumnResult = "Result";

        /// <summary>
        /// Column names qualified by the table, for example "defResult.Result".
        /// </summary>
        public const string FullColumnId = TableName + "." + ColumnId;
        public const string FullColumnResult = TableName + "." + ColumnResult;

        public DefResultTable()
        {
        }

        /// <summary>
        /// A null or empty Id becomes null. Any other text is parsed by Convert.ToInt32, so "8"
        /// becomes 8 and non-numeric text throws to the caller.
        /// </summary>
        public DefResultTable(Vb6DefResult vb6DefResult)
        {
            Id = !string.IsNullOrEmpty(vb6DefResult.Id) ? Convert.ToInt32(vb6DefResult.Id) : (int?) null;
            Result = vb6DefResult.Result;
        }

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                Result = dataRow.GetColumnStringValue(ColumnResult);

                return true;
            }
            catch (Exception ex)
            {
                // HandleException's return value is ignored, so every exception ends here and the
                // method reports false instead of throwing.
                ex.HandleException();
                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnResult, Result);

                return true;
            }
            catch (Exception ex)
            {
                // Errors are swallowed in the same way, possibly after some fields were already
                // written.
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
        /// A name matching neither column returns null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnResult, StringComparison.OrdinalIgnoreCase) == 0)
                return Result;

            return null;
        }
    }
}
