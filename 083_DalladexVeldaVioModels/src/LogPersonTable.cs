/*
 * Maps one logPerson record between a LogPerson object and a DataRow. A record can come from a
 * Vb6LogPerson, whose numeric and date fields arrive as text and are parsed here. It can also be
 * read from a row with ReadFromDataRow, and WriteToDataRow copies the same fields back into a row.
 * The IMapsToTable methods and GetColumnValue let generic database code get the table name, the
 * key column and any property by column name. The constants hold each column name in one place, in
 * plain and table-qualified forms, plus a comma-separated list of all qualified columns.
 */
using System;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using System.Data;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// Every one of the 38 mapped properties appears once in each of these: the Vb6LogPerson
    /// constructor, ReadFromDataRow, WriteToDataRow, GetColumnValue and the three constant groups.
    /// A new column therefore has to be added to all of them, or it will be silently skipped by the
    /// ones that miss it.
    /// </summary>
    public class LogPersonTable : LogPerson, IMapsToTable
    {
        /// <summary>
        /// Sets nothing itself, so the properties keep what LogPerson gives them until
        /// ReadFromDataRow or direct assignment fills them.
        /// </summary>
        public LogPersonTable()
        {
        }

        /// <summary>
        /// Constructor to set fields from the VB6 version.
        /// </summary>
        public LogPersonTable(Vb6LogPerson vb6LogPerson)
        {
            // Conversion from string fields to non-string fields
            // (i.e. database or .NET-native fields)
            Id = !String.IsNullOrEmpty(vb6LogPerson.Id) ? (int?)Convert.ToInt32(vb6LogPerson.Id) : null;
            // Each numeric field follows the same rule as Id: null or empty text gives null, and
            // anything else goes to Convert.ToInt32, so "42" becomes 42. Text such as "abc", a
            // whitespace-only string, or a number beyond Int32 range throws from Convert.ToInt32.
            // Nothing in the constructor catches that, so the exception reaches the caller and no
            // object is returned.
            ActionId = !String.IsNullOrEmpty(vb6LogPerson.ActionId) ? (int?)Convert.ToInt32(vb6LogPerson.ActionId) : null;
            ResultId = !String.IsNullOrEmpty(vb6LogPerson.ResultId) ? (int?)Convert.ToInt32(vb6LogPerson.ResultId) : null;
            // Convert.ToDateTime parses with the current thread culture, so the same day/month
            // text can be read with day and month swapped on a machine with other regional
            // settings. Null or empty text gives null.
            DateOfEvent = !String.IsNullOrEmpty(vb6LogPerson.DateOfEvent) ? (DateTime?)Convert.ToDateTime(vb6LogPerson.DateOfEvent) : null;
            UserId = !String.IsNullOrEmpty(vb6LogPerson.UserId) ? (int?)Convert.ToInt32(vb6LogPerson.UserId) : null;
            LocationId = !String.IsNullOrEmpty(vb6LogPerson.LocationId) ? (int?)Convert.ToInt32(vb6LogPerson.LocationId) : null;
            CardSourceId = !String.IsNullOrEmpty(vb6LogPerson.CardSourceId) ? (int?)Convert.ToInt32(vb6LogPerson.CardSourceId) : null;
            // String fields are copied as they are, with no trimming and no empty-to-null change.
            // An empty CardHolderId therefore stays empty, while an empty numeric or date field
            // above becomes null.
            CardHolderId = vb6LogPerson.CardHolderId;
            HostBorrowerId = vb6LogPerson.HostBorrowerId;
            HostBorrowerLookupField1 = vb6LogPerson.HostBorrowerLookupField1;
            HostBorrowerLookupField2 = vb6LogPerson.HostBorrowerLookupField2;
            HostBorrowerLookupField3 = vb6LogPerson.HostBorrowerLookupField3;
            HostBorrowerLookupField4 = vb6LogPerson.HostBorrowerLookupField4;
            HostBorrowerReportField1 = vb6LogPerson.HostBorrowerReportField1;
            HostBorrowerReportField2 = vb6LogPerson.HostBorrowerReportField2;
            HostBorrowerReportField3 = vb6LogPerson.HostBorrowerReportField3;
            HostBorrowerReportField4 = vb6LogPerson.HostBorrowerReportField4;
            HostBorrowerReportField5 = vb6LogPerson.HostBorrowerReportField5;
            HostBorrowerReportField6 = vb6LogPerson.HostBorrowerReportField6;
            HostBorrowerReportField7 = vb6LogPerson.HostBorrowerReportField7;
            HostBorrowerReportField8 = vb6LogPerson.HostBorrowerReportField8;
            LookupField1 = vb6LogPerson.LookupField1;
            LookupField2 = vb6LogPerson.LookupField2;
            LookupField3 = vb6LogPerson.LookupField3;
            LookupField4 = vb6LogPerson.LookupField4;
            ReportField1 = vb6LogPerson.ReportField1;
            ReportField2 = vb6LogPerson.ReportField2;
            ReportField3 = vb6LogPerson.ReportField3;
            ReportField4 = vb6LogPerson.ReportField4;
            ReportField5 = vb6LogPerson.ReportField5;
            ReportField6 = vb6LogPerson.ReportField6;
            ReportField7 = vb6LogPerson.ReportField7;
            ReportField8 = vb6LogPerson.ReportField8;
            Comments = vb6LogPerson.Comments;
            // FlagId and VisitId are parsed like the ids even though they sit among the string
            // copies. Text "0" gives 0, not null, because only null or empty text maps to null.
            FlagId = !String.IsNullOrEmpty(vb6LogPerson.FlagId) ? (int?)Convert.ToInt32(vb6LogPerson.FlagId) : null;
            SessionName = vb6LogPerson.SessionName;
            VisitId = !String.IsNullOrEmpty(vb6LogPerson.VisitId) ? (int?)Convert.ToInt32(vb6LogPerson.VisitId) : null;
            // NdaSignedOn is parsed exactly like DateOfEvent, so the same culture dependence
            // applies to both dates.
            NdaSignedOn = !String.IsNullOrEmpty(vb6LogPerson.NdaSignedOn) ? (DateTime?)Convert.ToDateTime(vb6LogPerson.NdaSignedOn) : null;
        }

        /// <summary>
        /// Fills every property from the column of the same name in dataRow, using the extension
        /// readers for int, DateTime and string columns. Returns true when all 38 assignments
        /// finish. If one throws, the properties set before it keep their new values and the rest
        /// keep their old ones, so a false result can leave a mix of both.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                // Ids, FlagId and VisitId use the int reader, the two date columns the DateTime
                // reader, and all others the string reader. Moving a column between these groups
                // means changing its reader here and its parsing in the constructor.
                Id = dataRow.GetColumnIntValue(ColumnId);
                ActionId = dataRow.GetColumnIntValue(ColumnActionId);
                ResultId = dataRow.GetColumnIntValue(ColumnResultId);
                // Unlike the constructor, which parses text, DateOfEvent and NdaSignedOn come
                // through the DateTime reader, so culture plays no part on this path.
                DateOfEvent = dataRow.GetColumnDateTimeValue(ColumnDateOfEvent);
                UserId = dataRow.GetColumnIntValue(ColumnUserId);
                LocationId = dataRow.GetColumnIntValue(ColumnLocationId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
                // CardHolderId and HostBorrowerId are read as strings here, just as the
                // constructor copies them without parsing.
                CardHolderId = dataRow.GetColumnStringValue(ColumnCardHolderId);
                HostBorrowerId = dataRow.GetColumnStringValue(ColumnHostBorrowerId);
                HostBorrowerLookupField1 = dataRow.GetColumnStringValue(ColumnHostBorrowerLookupField1);
                HostBorrowerLookupField2 = dataRow.GetColumnStringValue(ColumnHostBorrowerLookupField2);
                HostBorrowerLookupField3 = dataRow.GetColumnStringValue(ColumnHostBorrowerLookupField3);
                HostBorrowerLookupField4 = dataRow.GetColumnStringValue(ColumnHostBorrowerLookupField4);
                HostBorrowerReportField1 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField1);
                HostBorrowerReportField2 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField2);
                HostBorrowerReportField3 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField3);
                HostBorrowerReportField4 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField4);
                HostBorrowerReportField5 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField5);
                HostBorrowerReportField6 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField6);
                HostBorrowerReportField7 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField7);
                HostBorrowerReportField8 = dataRow.GetColumnStringValue(ColumnHostBorrowerReportField8);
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
                Comments = dataRow.GetColumnStringValue(ColumnComments);
                FlagId = dataRow.GetColumnIntValue(ColumnFlagId);
                SessionName = dataRow.GetColumnStringValue(ColumnSessionName);
                VisitId = dataRow.GetColumnIntValue(ColumnVisitId);
                NdaSignedOn = dataRow.GetColumnDateTimeValue(ColumnNdaSignedOn);
            }
            catch (Exception x)
            {
                // HandleException decides the outcome. When it returns true, the bare throw
                // rethrows the original exception with its stack trace intact. When it returns
                // false, the failure is reported to the caller only through the false return.
                if (x.HandleException())
                    throw;

                // Reached only when HandleException returned false. By then some properties may
                // already hold values from this row, so after false the object is not a consistent
                // copy of either the row or its earlier state.
                return false;
            }
            // True means each reader ran without throwing; it says nothing about whether any
            // column held a null.
            return true;
        }

        /// <summary>
        /// Copies each property into the column of the same name through the SetField extension, in
        /// the same order as ReadFromDataRow. If a call throws part way, the columns written before
        /// it stay changed in the row. The exception is then rethrown or turned into false exactly
        /// as in ReadFromDataRow.
        /// </summary>
        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                // Id is written like any other column, so whatever Id holds, including null, is
                // handed to SetField for the ID column. Nullable ints and DateTimes go in as
                // nullable values, and SetField decides how a null is stored.
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnActionId, ActionId);
                this.SetField(dataRow, ColumnResultId, ResultId);
                this.SetField(dataRow, ColumnDateOfEvent, DateOfEvent);
                this.SetField(dataRow, ColumnUserId, UserId);
                this.SetField(dataRow, ColumnLocationId, LocationId);
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);
                this.SetField(dataRow, ColumnCardHolderId, CardHolderId);
                this.SetField(dataRow, ColumnHostBorrowerId, HostBorrowerId);
                this.SetField(dataRow, ColumnHostBorrowerLookupField1, HostBorrowerLookupField1);
                this.SetField(dataRow, ColumnHostBorrowerLookupField2, HostBorrowerLookupField2);
                this.SetField(dataRow, ColumnHostBorrowerLookupField3, HostBorrowerLookupField3);
                this.SetField(dataRow, ColumnHostBorrowerLookupField4, HostBorrowerLookupField4);
                this.SetField(dataRow, ColumnHostBorrowerReportField1, HostBorrowerReportField1);
                this.SetField(dataRow, ColumnHostBorrowerReportField2, HostBorrowerReportField2);
                this.SetField(dataRow, ColumnHostBorrowerReportField3, HostBorrowerReportField3);
                this.SetField(dataRow, ColumnHostBorrowerReportField4, HostBorrowerReportField4);
                this.SetField(dataRow, ColumnHostBorrowerReportField5, HostBorrowerReportField5);
                this.SetField(dataRow, ColumnHostBorrowerReportField6, HostBorrowerReportField6);
                this.SetField(dataRow, ColumnHostBorrowerReportField7, HostBorrowerReportField7);
                this.SetField(dataRow, ColumnHostBorrowerReportField8, HostBorrowerReportField8);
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
                this.SetField(dataRow, ColumnComments, Comments);
                this.SetField(dataRow, ColumnFlagId, FlagId);
                this.SetField(dataRow, ColumnSessionName, SessionName);
                this.SetField(dataRow, ColumnVisitId, VisitId);
                this.SetField(dataRow, ColumnNdaSignedOn, NdaSignedOn);
            }
            catch (Exception x)
            {
                if (x.HandleException())
                    throw;

                // Reached only when HandleException returned false; the row may already carry some
                // of this object's values and not others.
                return false;
            }
            // True means all 38 SetField calls returned without throwing.
            return true;
        }

        // IMapsToTable implementation
        public string GetTableName()
        {
            // Returns "logPerson", the same name that prefixes every FullColumn constant.
            return TableName;
        }
        /// <summary>
        /// The primary key and the identity column are both the ID column, so this method and
        /// GetIdentityColumnName both return "ID".
        /// </summary>
        public string GetPrimaryColumnName()
        {
            return ColumnId;
        }
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// Reflection-like support.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            // Compares ordinally and ignores case, so "actionid" and "ACTIONID" both match
            // ColumnActionId and return ActionId boxed as an object. Checks run top to bottom and
            // the first match wins. An unknown name falls through to null, and so does a null
            // name, because String.Compare ranks null below any string and never equal to one.
            // Callers cannot tell that null from a property that is itself null.
            if (String.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            else if (String.Compare(columnName, ColumnActionId, StringComparison.OrdinalIgnoreCase) == 0)
                return ActionId;
            else if (String.Compare(columnName, ColumnResultId, StringComparison.OrdinalIgnoreCase) == 0)
                return ResultId;
            else if (String.Compare(columnName, ColumnDateOfEvent, StringComparison.OrdinalIgnoreCase) == 0)
                return DateOfEvent;
            else if (String.Compare(columnName, ColumnUserId, StringComparison.OrdinalIgnoreCase) == 0)
                return UserId;
            else if (String.Compare(columnName, ColumnLocationId, StringComparison.OrdinalIgnoreCase) == 0)
                return LocationId;
            else if (String.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardSourceId;
            else if (String.Compare(columnName, ColumnCardHolderId, StringComparison.OrdinalIgnoreCase) == 0)
                return CardHolderId;
            else if (String.Compare(columnName, ColumnHostBorrowerId, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerId;
            else if (String.Compare(columnName, ColumnHostBorrowerLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerLookupField1;
            else if (String.Compare(columnName, ColumnHostBorrowerLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerLookupField2;
            else if (String.Compare(columnName, ColumnHostBorrowerLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerLookupField3;
            else if (String.Compare(columnName, ColumnHostBorrowerLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerLookupField4;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField1, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField1;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField2, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField2;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField3, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField3;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField4, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField4;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField5, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField5;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField6, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField6;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField7, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField7;
            else if (String.Compare(columnName, ColumnHostBorrowerReportField8, StringComparison.OrdinalIgnoreCase) == 0)
                return HostBorrowerReportField8;
            else if (String.Compare(columnName, ColumnLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField1;
            else if (String.Compare(columnName, ColumnLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField2;
            else if (String.Compare(columnName, ColumnLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField3;
            else if (String.Compare(columnName, ColumnLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
                return LookupField4;
            else if (String.Compare(columnName, ColumnReportField1, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField1;
            else if (String.Compare(columnName, ColumnReportField2, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField2;
            else if (String.Compare(columnName, ColumnReportField3, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField3;
            else if (String.Compare(columnName, ColumnReportField4, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField4;
            else if (String.Compare(columnName, ColumnReportField5, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField5;
            else if (String.Compare(columnName, ColumnReportField6, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField6;
            else if (String.Compare(columnName, ColumnReportField7, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField7;
            else if (String.Compare(columnName, ColumnReportField8, StringComparison.OrdinalIgnoreCase) == 0)
                return ReportField8;
            else if (String.Compare(columnName, ColumnComments, StringComparison.OrdinalIgnoreCase) == 0)
                return Comments;
            else if (String.Compare(columnName, ColumnFlagId, StringComparison.OrdinalIgnoreCase) == 0)
                return FlagId;
            else if (String.Compare(columnName, ColumnSessionName, StringComparison.OrdinalIgnoreCase) == 0)
                return SessionName;
            else if (String.Compare(columnName, ColumnVisitId, StringComparison.OrdinalIgnoreCase) == 0)
                return VisitId;
            else if (String.Compare(columnName, ColumnNdaSignedOn, StringComparison.OrdinalIgnoreCase) == 0)
                return NdaSignedOn;
            else
                return null;
        }

        /// <summary>
        /// ReadFromDataRow, WriteToDataRow and GetColumnValue all use these names as the column
        /// keys, so changing one renames that column for all three.
        /// </summary>
        public const string TableName = "logPerson";
        /// <summary>
        /// ID is the key column that both GetPrimaryColumnName and GetIdentityColumnName return.
        /// </summary>
        public const string ColumnId = "ID";
        public const string ColumnActionId = "ActionID";
        public const string ColumnResultId = "ResultID";
        public const string ColumnDateOfEvent = "DateOfEvent";
        public const string ColumnUserId = "UserID";
        public const string ColumnLocationId = "LocationID";
        public const string ColumnCardSourceId = "CardSourceID";
        public const string ColumnCardHolderId = "CardHolderID";
        public const string ColumnHostBorrowerId = "HostBorrowerID";
        public const string ColumnHostBorrowerLookupField1 = "HostBorrowerLookupField1";
        public const string ColumnHostBorrowerLookupField2 = "HostBorrowerLookupField2";
        public const string ColumnHostBorrowerLookupField3 = "HostBorrowerLookupField3";
        public const string ColumnHostBorrowerLookupField4 = "HostBorrowerLookupField4";
        public const string ColumnHostBorrowerReportField1 = "HostBorrowerReportField1";
        public const string ColumnHostBorrowerReportField2 = "HostBorrowerReportField2";
        public const string ColumnHostBorrowerReportField3 = "HostBorrowerReportField3";
        public const string ColumnHostBorrowerReportField4 = "HostBorrowerReportField4";
        public const string ColumnHostBorrowerReportField5 = "HostBorrowerReportField5";
        public const string ColumnHostBorrowerReportField6 = "HostBorrowerReportField6";
        public const string ColumnHostBorrowerReportField7 = "HostBorrowerReportField7";
        public const string ColumnHostBorrowerReportField8 = "HostBorrowerReportField8";
        public const string ColumnLookupField1 = "LookupField1";
        public const string ColumnLookupField2 = "LookupField2";
        public const string ColumnLookupField3 = "LookupField3";
        public const string ColumnLookupField4 = "LookupField4";
        public const string ColumnReportField1 = "ReportField1";
        public const string ColumnReportField2 = "ReportField2";
        public const string ColumnReportField3 = "ReportField3";
        public const string ColumnReportField4 = "ReportField4";
        public const string ColumnReportField5 = "ReportField5";
        public const string ColumnReportField6 = "ReportField6";
        public const string ColumnReportField7 = "ReportField7";
        public const string ColumnReportField8 = "ReportField8";
        public const string ColumnComments = "Comments";
        public const string ColumnFlagId = "FlagID";
        public const string ColumnSessionName = "SessionName";
        public const string ColumnVisitId = "VisitId";
        public const string ColumnNdaSignedOn = "NdaSignedOn";

        /// <summary>
        /// Each qualified name is joined at compile time, so FullColumnId is "logPerson.ID". Being
        /// const, these values are copied into any assembly that uses them, so changing one
        /// requires rebuilding those assemblies too.
        /// </summary>
        public const string FullColumnId = TableName + "." + ColumnId;
        public const string FullColumnActionId = TableName + "." + ColumnActionId;
        public const string FullColumnResultId = TableName + "." + ColumnResultId;
        public const string FullColumnDateOfEvent = TableName + "." + ColumnDateOfEvent;
        public const string FullColumnUserId = TableName + "." + ColumnUserId;
        public const string FullColumnLocationId = TableName + "." + ColumnLocationId;
        public const string FullColumnCardSourceId = TableName + "." + ColumnCardSourceId;
        public const string FullColumnCardHolderId = TableName + "." + ColumnCardHolderId;
        public const string FullColumnLookupField1 = TableName + "." + ColumnLookupField1;
        public const string FullColumnLookupField2 = TableName + "." + ColumnLookupField2;
        public const string FullColumnLookupField3 = TableName + "." + ColumnLookupField3;
        public const string FullColumnLookupField4 = TableName + "." + ColumnLookupField4;
        public const string FullColumnReportField1 = TableName + "." + ColumnReportField1;
        public const string FullColumnReportField2 = TableName + "." + ColumnReportField2;
        public const string FullColumnReportField3 = TableName + "." + ColumnReportField3;
        public const string FullColumnReportField4 = TableName + "." + ColumnReportField4;
        public const string FullColumnReportField5 = TableName + "." + ColumnReportField5;
        public const string FullColumnReportField6 = TableName + "." + ColumnReportField6;
        public const string FullColumnReportField7 = TableName + "." + ColumnReportField7;
        public const string FullColumnReportField8 = TableName + "." + ColumnReportField8;
        public const string FullColumnHostBorrowerId = TableName + "." + ColumnHostBorrowerId;
        public const string FullColumnHostBorrowerLookupField1 = TableName + "." + ColumnHostBorrowerLookupField1;
        public const string FullColumnHostBorrowerLookupField2 = TableName + "." + ColumnHostBorrowerLookupField2;
        public const string FullColumnHostBorrowerLookupField3 = TableName + "." + ColumnHostBorrowerLookupField3;
        public const string FullColumnHostBorrowerLookupField4 = TableName + "." + ColumnHostBorrowerLookupField4;
        public const string FullColumnHostBorrowerReportField1 = TableName + "." + ColumnHostBorrowerReportField1;
        public const string FullColumnHostBorrowerReportField2 = TableName + "." + ColumnHostBorrowerReportField2;
        public const string FullColumnHostBorrowerReportField3 = TableName + "." + ColumnHostBorrowerReportField3;
        public const string FullColumnHostBorrowerReportField4 = TableName + "." + ColumnHostBorrowerReportField4;
        public const string FullColumnHostBorrowerReportField5 = TableName + "." + ColumnHostBorrowerReportField5;
        public const string FullColumnHostBorrowerReportField6 = TableName + "." + ColumnHostBorrowerReportField6;
        public const string FullColumnHostBorrowerReportField7 = TableName + "." + ColumnHostBorrowerReportField7;
        public const string FullColumnHostBorrowerReportField8 = TableName + "." + ColumnHostBorrowerReportField8;
        public const string FullColumnComments = TableName + "." + ColumnComments;
        public const string FullColumnFlagId = TableName + "." + ColumnFlagId;
        public const string FullColumnVisitId = TableName + "." + ColumnVisitId;
        public const string FullColumnNdaSignedOn = TableName + "." + ColumnNdaSignedOn;
        public const string FullColumnSessionName = TableName + "." + ColumnSessionName;

        /// <summary>
        /// Joins all 38 qualified names with ", " and no trailing comma, giving "logPerson.ID,
        /// logPerson.ActionID, ...". Its order differs from the plain column constants. The plain
        /// LookupField and ReportField columns come before HostBorrowerId and its fields, and
        /// SessionName comes last, after VisitId and NdaSignedOn. Code that reads results by
        /// position must follow this order, not the order used in ReadFromDataRow.
        /// </summary>
        public const string AllColumnsCsv = FullColumnId
            + ", " + FullColumnActionId
            + ", " + FullColumnResultId
            + ", " + FullColumnDateOfEvent
            + ", " + FullColumnUserId
            + ", " + FullColumnLocationId
            + ", " + FullColumnCardSourceId
            + ", " + FullColumnCardHolderId
            + ", " + FullColumnLookupField1
            + ", " + FullColumnLookupField2
            + ", " + FullColumnLookupField3
            + ", " + FullColumnLookupField4
            + ", " + FullColumnReportField1
            + ", " + FullColumnReportField2
            + ", " + FullColumnReportField3
            + ", " + FullColumnReportField4
            + ", " + FullColumnReportField5
            + ", " + FullColumnReportField6
            + ", " + FullColumnReportField7
            + ", " + FullColumnReportField8
            + ", " + FullColumnHostBorrowerId
            + ", " + FullColumnHostBorrowerLookupField1
            + ", " + FullColumnHostBorrowerLookupField2
            + ", " + FullColumnHostBorrowerLookupField3
            + ", " + FullColumnHostBorrowerLookupField4
            + ", " + FullColumnHostBorrowerReportField1
            + ", " + FullColumnHostBorrowerReportField2
            + ", " + FullColumnHostBorrowerReportField3
            + ", " + FullColumnHostBorrowerReportField4
            + ", " + FullColumnHostBorrowerReportField5
            + ", " + FullColumnHostBorrowerReportField6
            + ", " + FullColumnHostBorrowerReportField7
            + ", " + FullColumnHostBorrowerReportField8
            + ", " + FullColumnComments
            + ", " + FullColumnFlagId
            + ", " + FullColumnVisitId
            + ", " + FullColumnNdaSignedOn
            + ", " + FullColumnSessionName;
    }
}
