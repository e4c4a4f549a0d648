/*
 * Maps LogAttendance properties to and from the logAttendance table. Constants give each column's
 * bare name, its table-qualified name and its name qualified by the alias attendance, plus two
 * comma-separated column lists built from them. An instance is built empty, or from a
 * Vb6LogAttendance whose text fields are parsed into dates, a double and integers. ReadFromDataRow
 * and WriteToDataRow copy the same eighteen columns between a DataRow and the properties,
 * GetColumnValue returns a property by column name, and the primary and identity column lookups
 * both return ID.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class LogAttendanceTable : LogAttendance, IMapsToTable
    {
        #region Constants

        // table names
        public const string TableName = @"logAttendance";
        /// <summary>
        /// Alias used by every constant ending in Alias below, for queries that name logAttendance
        /// as attendance.
        /// </summary>
        public const string TableNameAlias = @"attendance";

        // columns
        public const string ColumnId = @"ID";
        public const string ColumnDateIn = @"DateIn";
        public const string ColumnDateOut = @"DateOut";
        public const string ColumnCardSourceId = @"CardSourceID";
        public const string ColumnCardHolderId = @"CardHolderID";
        public const string ColumnLookupField1 = @"LookupField1";
        public const string ColumnLookupField2 = @"LookupField2";
        public const string ColumnLookupField3 = @"LookupField3";
        public const string ColumnLookupField4 = @"LookupField4";
        public const string ColumnReportField1 = @"ReportField1";
        public const string ColumnReportField2 = @"ReportField2";
        public const string ColumnReportField3 = @"ReportField3";
        public const string ColumnReportField4 = @"ReportField4";
        public const string ColumnReportField5 = @"ReportField5";
        public const string ColumnReportField6 = @"ReportField6";
        public const string ColumnReportField7 = @"ReportField7";
        public const string ColumnReportField8 = @"ReportField8";

        public const string ColumnHoursWorked = @"HoursWorked";
        public const string ColumnAccumulatedHours = @"AccumulatedHours";

        // full columns
        public const string FullColumnId = TableName + @"." + ColumnId;
        public const string FullColumnDateIn = TableName + @"." + ColumnDateIn;
        public const string FullColumnDateOut = TableName + @"." + ColumnDateOut;
        public const string FullColumnCardSourceId = TableName + @"." + ColumnCardSourceId;
        public const string FullColumnCardHolderId = TableName + @"." + ColumnCardHolderId;
        public const string FullColumnLookupField1 = TableName + @"." + ColumnLookupField1;
        public const string FullColumnLookupField2 = TableName + @"." + ColumnLookupField2;
        public const string FullColumnLookupField3 = TableName + @"." + ColumnLookupField3;
        public const string FullColumnLookupField4 = TableName + @"." + ColumnLookupField4;
        public const string FullColumnReportField1 = TableName + @"." + ColumnReportField1;
        public const string FullColumnReportField2 = TableName + @"." + ColumnReportField2;
        public const string FullColumnReportField3 = TableName + @"." + ColumnReportField3;
        public const string FullColumnReportField4 = TableName + @"." + ColumnReportField4;
        public const string FullColumnReportField5 = TableName + @"." + ColumnReportField5;
        public const string FullColumnReportField6 = TableName + @"." + ColumnReportField6;
        public const string FullColumnReportField7 = TableName + @"." + ColumnReportField7;
        public const string FullColumnReportField8 = TableName + @"." + ColumnReportField8;
        /// <summary>
        /// Last table-qualified name; the list that follows joins all eighteen with ", " in the
        /// order Id, CardSourceId, CardHolderId, the four lookup fields, the eight report fields,
        /// DateIn, DateOut, HoursWorked, so it begins logAttendance.ID, logAttendance.CardSourceID.
        /// </summary>
        public const string FullColumnHoursWorked = TableName + @"." + ColumnHoursWorked;

        // all columns
        public const string AllColumnsCsv =
            FullColumnId + ", " +
            FullColumnCardSourceId + ", " +
            FullColumnCardHolderId + ", " +
            FullColumnLookupField1 + ", " +
            FullColumnLookupField2 + ", " +
            FullColumnLookupField3 + ", " +
            FullColumnLookupField4 + ", " +
            FullColumnReportField1 + ", " +
            FullColumnReportField2 + ", " +
            FullColumnReportField3 + ", " +
            FullColumnReportField4 + ", " +
            FullColumnReportField5 + ", " +
            FullColumnReportField6 + ", " +
            FullColumnReportField7 + ", " +
            FullColumnReportField8 + ", " +
            FullColumnDateIn + ", " +
            FullColumnDateOut + ", " +
            FullColumnHoursWorked;

        // aliased full columns
        public const string FullColumnIdAlias = TableNameAlias + @"." + ColumnId;
        /// <summary>
        /// The same names qualified by the alias instead, e.g. attendance.DateIn; they only resolve
        /// in a query that gives logAttendance that alias.
        /// </summary>
        public const string FullColumnDateInAlias = TableNameAlias + @"." + ColumnDateIn;
        public const string FullColumnDateOutAlias = TableNameAlias + @"." + ColumnDateOut;
        public const string FullColumnCardSourceIdAlias = TableNameAlias + @"." + ColumnCardSourceId;
        public const string FullColumnCardHolderIdAlias = TableNameAlias + @"." + ColumnCardHolderId;
        public const string FullColumnLookupField1Alias = TableNameAlias + @"." + ColumnLookupField1;
        public const string FullColumnLookupField2Alias = TableNameAlias + @"." + ColumnLookupField2;
        public const string FullColumnLookupField3Alias = TableNameAlias + @"." + ColumnLookupField3;
        public const string FullColumnLookupField4Alias = TableNameAlias + @"." + ColumnLookupField4;
        public const string FullColumnReportField1Alias = TableNameAlias + @"." + ColumnReportField1;
        public const string FullColumnReportField2Alias = TableNameAlias + @"." + ColumnReportField2;
        public const string FullColumnReportField3Alias = TableNameAlias + @"." + ColumnReportField3;
        public const string FullColumnReportField4Alias = TableNameAlias + @"." + ColumnReportField4;
        public const string FullColumnReportField5Alias = TableNameAlias + @"." + ColumnReportField5;
        public const string FullColumnReportField6Alias = TableNameAlias + @"." + ColumnReportField6;
        public const string FullColumnReportField7Alias = TableNameAlias + @"." + ColumnReportField7;
        public const string FullColumnReportField8Alias = TableNameAlias + @"." + ColumnReportField8;
        public const string FullColumnHoursWorkedAlias = TableNameAlias + @"." + ColumnHoursWorked;

        /// <summary>
        /// Same eighteen columns in the same order as AllColumnsCsv but alias-qualified, so
        /// swapping one list for the other in a query keeps the column order unchanged.
        /// </summary>
        public const string AllColumnsAliasCsv =
            FullColumnIdAlias + ", " +
            FullColumnCardSourceIdAlias + ", " +
            FullColumnCardHolderIdAlias + ", " +
            FullColumnLookupField1Alias + ", " +
            FullColumnLookupField2Alias + ", " +
            FullColumnLookupField3Alias + ", " +
            FullColumnLookupField4Alias + ", " +
            FullColumnReportField1Alias + ", " +
            FullColumnReportField2Alias + ", " +
            FullColumnReportField3Alias + ", " +
            FullColumnReportField4Alias + ", " +
            FullColumnReportField5Alias + ", " +
            FullColumnReportField6Alias + ", " +
            FullColumnReportField7Alias + ", " +
            FullColumnReportField8Alias + ", " +
            FullColumnDateInAlias + ", " +
            FullColumnDateOutAlias + ", " +
            FullColumnHoursWorkedAlias;
        #endregion
        #region Constructor

        // use default constructor
        public LogAttendanceTable()
        {
        }

        /// <summary>
        /// Each text field that feeds a typed property follows one rule: null or empty gives null,
        /// anything else is converted, and a conversion failure throws out of the constructor
        /// because nothing here catches it.
        /// </summary>
        public LogAttendanceTable(Vb6LogAttendance vb6LogAttendance)
        {
            Id = string.IsNullOrEmpty(vb6LogAttendance.Id) ? (int?)null : Convert.ToInt32(vb6LogAttendance.Id);
            DateIn = string.IsNullOrEmpty(vb6LogAttendance.DateIn) ? (DateTime?)null : Convert.ToDateTime(vb6LogAttendance.DateIn);
            DateOut = string.IsNullOrEmpty(vb6LogAttendance.DateOut) ? (DateTime?)null : Convert.ToDateTime(vb6LogAttendance.DateOut);
            HoursWorked = string.IsNullOrEmpty(vb6LogAttendance.HoursWorked) ? (double?)null : Convert.ToDouble(vb6LogAttendance.HoursWorked);
            // "3" gives 3; text that is not an integer throws FormatException, and a number beyond
            // the int range throws OverflowException.
            CardSourceId = string.IsNullOrEmpty(vb6LogAttendance.CardSourceId) ? (int?)null : Convert.ToInt32(vb6LogAttendance.CardSourceId);
            // Card holder, lookup and report fields are text on both sides and are assigned
            // unchanged, so an empty string stays empty rather than becoming null.
            CardHolderId = vb6LogAttendance.CardHolderId;
            LookupField1 = vb6LogAttendance.LookupField1;
            LookupField2 = vb6LogAttendance.LookupField2;
            LookupField3 = vb6LogAttendance.LookupField3;
            LookupField4 = vb6LogAttendance.LookupField4;
            ReportField1 = vb6LogAttendance.ReportField1;
            ReportField2 = vb6LogAttendance.ReportField2;
            ReportField3 = vb6LogAttendance.ReportField3;
            ReportField4 = vb6LogAttendance.ReportField4;
            ReportField5 = vb6LogAttendance.ReportField5;
            ReportField6 = vb6LogAttendance.ReportField6;
            ReportField7 = vb6LogAttendance.ReportField7;
            ReportField8 = vb6LogAttendance.ReportField8;
        }
        #endregion
        #region IMapsToTable Implementation

        /// <summary>
        /// Reads all eighteen columns in a fixed order; if one throws, the properties already
        /// assigned keep their new values and the rest keep their old ones.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                // The helpers are given the bare column names, not the table- or alias-qualified
                // constants.
                Id = dataRow.GetColumnIntValue(ColumnId);
                DateIn = dataRow.GetColumnDateTimeValue(ColumnDateIn);
                DateOut = dataRow.GetColumnDateTimeValue(ColumnDateOut);
                HoursWorked = dataRow.IsNull(ColumnHoursWorked) ? (double?)null : Convert.ToDouble(dataRow[ColumnHoursWorked]);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
                CardHolderId = dataRow.GetColumnStringValue(ColumnCardHolderId);
                LookupField1 = dataRow.GetColumnStringValue(ColumnLookupField1);
                LookupField2 = dataRow.GetColumnStringValue(ColumnLookupField2);
                LookupField3 = dataRow.GetColumnStringValue(ColumnLookupField3);
                LookupField4 = dataRow.GetColumnStringValue(ColumnLookupField4);
                ReportField1 = dataRow.GetColumnStringValue(ColumnReportField1);
                ReportField2 = dataRow.GetColumnStringValue(ColumnReportField2);
                ReportField3 = dataRow.GetColumnStringValue(ColumnReportField3);
                ReportField4 = dataRow.GetColumnStringValue(ColumnReportField4);
                ReportField5 = dataRow.GetColumnStringValue(ColumnReportField5);
                ReportField6 = dataRow.GetColumnStringValue(ColumnReportField6);
                ReportField7 = dataRow.GetColumnStringValue(ColumnReportField7);
                ReportField8 = dataRow.GetColumnStringValue(ColumnReportField8);
                return true;
            }
            catch (Exception ex)
            {
                // True from HandleException rethrows the original exception with its stack trace
                // through the bare throw; otherwise the caller sees only a false result.
                if (ex.HandleException())
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Writes the same eighteen properties that ReadFromDataRow reads, one SetField call per
        /// column, passing null properties to SetField as they are; a failure part way leaves
        /// earlier columns already written.
        /// </summary>
        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnDateIn, DateIn);
                this.SetField(dataRow, ColumnDateOut, DateOut);
                this.SetField(dataRow, ColumnHoursWorked, HoursWorked);
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);
                this.SetField(dataRow, ColumnCardHolderId, CardHolderId);
                this.SetField(dataRow, ColumnLookupField1, LookupField1);
                this.SetField(dataRow, ColumnLookupField2, LookupField2);
                this.SetField(dataRow, ColumnLookupField3, LookupField3);
                this.SetField(dataRow, ColumnLookupField4, LookupField4);
                this.SetField(dataRow, ColumnReportField1, ReportField1);
                this.SetField(dataRow, ColumnReportField2, ReportField2);
                this.SetField(dataRow, ColumnReportField3, ReportField3);
                this.SetField(dataRow, ColumnReportField4, ReportField4);
                this.SetField(dataRow, ColumnReportField5, ReportField5);
                this.SetField(dataRow, ColumnReportField6, ReportField6);
                this.SetField(dataRow, ColumnReportField7, ReportField7);
                this.SetField(dataRow, ColumnReportField8, ReportField8);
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
        /// ID is returned both as the primary key column and as the identity column.
        /// </summary>
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// Tests names one at a time, ordinally and ignoring case, in the order WriteToDataRow
        /// writes them; a name that matches nothing, AccumulatedHours included, returns null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;

            if (string.Compare(columnName, ColumnDateIn, StringComparison.OrdinalIgnoreCase) == 0)
                return DateIn;

            if (string.Compare(columnName, ColumnDateOut, StringComparison.OrdinalIgnoreCase) == 0)
                return DateOut;

            if (string.Compare(columnName, ColumnHoursWorked, StringComparison.OrdinalIgnoreCase) == 0)
                return HoursWorked;

            if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardSourceId;

            if (string.Compare(columnName, ColumnCardHolderId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardHolderId;

            if (string.Compare(columnName, ColumnLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField1;

            if (string.Compare(columnName, ColumnLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField2;

            if (string.Compare(columnName, ColumnLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField3;

            if (string.Compare(columnName, ColumnLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField4;

            if (string.Compare(columnName, ColumnReportField1, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField1;

            if (string.Compare(columnName, ColumnReportField2, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField2;

            if (string.Compare(columnName, ColumnReportField3, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField3;

            if (string.Compare(columnName, ColumnReportField4, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField4;

            if (string.Compare(columnName, ColumnReportField5, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField5;

            if (string.Compare(columnName, ColumnReportField6, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField6;

            if (string.Compare(columnName, ColumnReportField7, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField7;

            if (string.Compare(columnName, ColumnReportField8, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField8;

            return null;
        }
        #endregion
    }
}
