namespace Dalladex.VeldaVio.Models
{
    using System;
    using System.Data;

    using SyneRa;
    using SyneRa.Exceptions;
    using SyneRa.Extensions;
    using Dalladex.Database;
    using Dalladex.Database.Extensions;

    /// <summary>
    /// The Visit table model.
    /// </summary>
    public class VisitTable : Visit, IMapsToTable
    {
        #region Public Fields

        /// <summary>
        /// The name of the table.
        /// </summary>
        public const string TableName = "Visit";

        /// <summary>
        /// The id column.
        /// </summary>
        public const string ColumnId = "ID";

        /// <summary>
        /// The location ID column.
        /// </summary>
        public const string ColumnLocationId = "LocationId";

        /// <summary>
        /// The card source id column.
        /// </summary>
        public const string ColumnCardSourceId = "CardSourceId";

        /// <summary>
        /// The visitor primary key column.
        /// </summary>
        public const string ColumnVisitorPrimaryKey = "VisitorPrimaryKey";

        /// <summary>
        /// The visitor lookup field 1 column.
        /// </summary>
        public const string ColumnVisitorLookupField1 = "VisitorLookupField1";

        /// <summary>
        /// The visitor lookup field 2 column.
        /// </summary>
        public const string ColumnVisitorLookupField2 = "VisitorLookupField2";

        /// <summary>
        /// The visitor lookup field 3 column.
        /// </summary>
        public const string ColumnVisitorLookupField3 = "VisitorLookupField3";

        /// <summary>
        /// The visitor lookup field 4 column.
        /// </summary>
        public const string ColumnVisitorLookupField4 = "VisitorLookupField4";

        /// <summary>
        /// The visitor report field 1 column.
        /// </summary>
        public const string ColumnVisitorReportField1 = "VisitorReportField1";

        /// <summary>
        /// The visitor report field 2 column.
        /// </summary>
        public const string ColumnVisitorReportField2 = "VisitorReportField2";

        /// <summary>
        /// The visitor report field 3 column.
        /// </summary>
        public const string ColumnVisitorReportField3 = "VisitorReportField3";

        /// <summary>
        /// The visitor report field 4 column.
        /// </summary>
        public const string ColumnVisitorReportField4 = "VisitorReportField4";

        /// <summary>
        /// The visitor report field 5 column.
        /// </summary>
        public const string ColumnVisitorReportField5 = "VisitorReportField5";

        /// <summary>
        /// The visitor report field 6 column.
        /// </summary>
        public const string ColumnVisitorReportField6 = "VisitorReportField6";

        /// <summary>
        /// The visitor report field 7 column.
        /// </summary>
        public const string ColumnVisitorReportField7 = "VisitorReportField7";

        /// <summary>
        /// The visitor report field 8 column.
        /// </summary>
        public const string ColumnVisitorReportField8 = "VisitorReportField8";

        /// <summary>
        /// The host employee primary key column.
        /// </summary>
        public const string ColumnHostPrimaryKey = "HostPrimaryKey";

        /// <summary>
        /// The host employee lookup field 1 column.
        /// </summary>
        public const string ColumnHostLookupField1 = "HostLookupField1";

        /// <summary>
        /// The host employee lookup field 2 column.
        /// </summary>
        public const string ColumnHostLookupField2 = "HostLookupField2";

        /// <summary>
        /// The host employee lookup field 3 column.
        /// </summary>
        public const string ColumnHostLookupField3 = "HostLookupField3";

        /// <summary>
        /// The host employee lookup field 4 column.
        /// </summary>
        public const string ColumnHostLookupField4 = "HostLookupField4";

        /// <summary>
        /// The host employee report field 1 column.
        /// </summary>
        public const string ColumnHostReportField1 = "HostReportField1";

        /// <summary>
        /// The host employee report field 2 column.
        /// </summary>
        public const string ColumnHostReportField2 = "HostReportField2";

        /// <summary>
        /// The host employee report field 3 column.
        /// </summary>
        public const string ColumnHostReportField3 = "HostReportField3";

        /// <summary>
        /// The host employee report field 4 column.
        /// </summary>
        public const string ColumnHostReportField4 = "HostReportField4";

        /// <summary>
        /// The host employee report field 5 column.
        /// </summary>
        public const string ColumnHostReportField5 = "HostReportField5";

        /// <summary>
        /// The host employee report field 6 column.
        /// </summary>
        public const string ColumnHostReportField6 = "HostReportField6";

        /// <summary>
        /// The host employee report field 7 column.
        /// </summary>
        public const string ColumnHostReportField7 = "HostReportField7";

        /// <summary>
        /// The host employee report field 8 column.
        /// </summary>
        public const string ColumnHostReportField8 = "HostReportField8";

        /// <summary>
        /// The arrival date column.
        /// </summary>
        public const string ColumnArrivalDate = "ArrivalDate";

        /// <summary>
        /// The departure date column.
        /// </summary>
        public const string ColumnDepartureDate = "DepartureDate";

        /// <summary>
        /// The notes column.
        /// </summary>
        public const string ColumnNotes = "Notes";

        /// <summary>
        /// The arrival status column.
        /// </summary>
        public const string ColumnArrivalStatus = "ArrivalStatus";

        /// <summary>
        /// The actual arrival date.
        /// </summary>
        public const string ColumnActualArrivalDate = "ActualArrivalDate";

        /// <summary>
        /// The actual departure date.
        /// </summary>
        public const string ColumnActualDepartureDate = "ActualDepartureDate";

        /// <summary>
        /// The group id.
        /// </summary>
        public const string ColumnGroupId = "GroupId";

        /// <summary>
        /// The pre-registered code column.
        /// </summary>
        public const string ColumnPreRegCode = "PreRegCode";

        /// <summary>
        /// The full id column.
        /// </summary>
        public const string FullColumnId = TableName + "." + ColumnId;

        /// <summary>
        /// The full location ID column.
        /// </summary>
        public const string FullColumnLocationId = TableName + "." + ColumnLocationId;

        /// <summary>
        /// The full card source ID column.
        /// </summary>
        public const string FullColumnCardSourceId = TableName + "." + ColumnCardSourceId;

        /// <summary>
        /// The full visitor primary key column.
        /// </summary>
        public const string FullColumnVisitorPrimaryKey = TableName + "." + ColumnVisitorPrimaryKey;

        /// <summary>
        /// The full visitor lookup field 1 column.
        /// </summary>
        public const string FullColumnVisitorLookupField1 = TableName + "." + ColumnVisitorLookupField1;

        /// <summary>
        /// The full visitor lookup field 2 column.
        /// </summary>
        public const string FullColumnVisitorLookupField2 = TableName + "." + ColumnVisitorLookupField2;

        /// <summary>
        /// The full visitor lookup field 3 column.
        /// </summary>
        public const string FullColumnVisitorLookupField3 = TableName + "." + ColumnVisitorLookupField3;

        /// <summary>
        /// The full visitor lookup field 4 column.
        /// </summary>
        public const string FullColumnVisitorLookupField4 = TableName + "." + ColumnVisitorLookupField4;

        /// <summary>
        /// The full visitor report field 1 column.
        /// </summary>
        public const string FullColumnVisitorReportField1 = TableName + "." + ColumnVisitorReportField1;

        /// <summary>
        /// The full visitor report field 2 column.
        /// </summary>
        public const string FullColumnVisitorReportField2 = TableName + "." + ColumnVisitorReportField2;

        /// <summary>
        /// The full visitor report field 3 column.
        /// </summary>
        public const string FullColumnVisitorReportField3 = TableName + "." + ColumnVisitorReportField3;

        /// <summary>
        /// The full visitor report field 4 column.
        /// </summary>
        public const string FullColumnVisitorReportField4 = TableName + "." + ColumnVisitorReportField4;

        /// <summary>
        /// The full visitor report field 5 column.
        /// </summary>
        public const string FullColumnVisitorReportField5 = TableName + "." + ColumnVisitorReportField5;

        /// <summary>
        /// The full visitor report field 6 column.
        /// </summary>
        public const string FullColumnVisitorReportField6 = TableName + "." + ColumnVisitorReportField6;

        /// <summary>
        /// The full visitor report field 7 column.
        /// </summary>
        public const string FullColumnVisitorReportField7 = TableName + "." + ColumnVisitorReportField7;

        /// <summary>
        /// The full visitor report field 8 column.
        /// </summary>
        public const string FullColumnVisitorReportField8 = TableName + "." + ColumnVisitorReportField8;

        /// <summary>
        /// The full host employee primary key column.
        /// </summary>
        public const string FullColumnHostPrimaryKey = TableName + "." + ColumnHostPrimaryKey;

        /// <summary>
        /// The full host employee lookup field 1 column.
        /// </summary>
        public const string FullColumnHostLookupField1 = TableName + "." + ColumnHostLookupField1;

        /// <summary>
        /// The full host employee lookup field 2 column.
        /// </summary>
        public const string FullColumnHostLookupField2 = TableName + "." + ColumnHostLookupField2;

        /// <summary>
        /// The full host employee lookup field 3 column.
        /// </summary>
        public const string FullColumnHostLookupField3 = TableName + "." + ColumnHostLookupField3;

        /// <summary>
        /// The full host employee lookup field 4 column.
        /// </summary>
        public const string FullColumnHostLookupField4 = TableName + "." + ColumnHostLookupField4;

        /// <summary>
        /// The full host employee report field 1 column.
        /// </summary>
        public const string FullColumnHostReportField1 = TableName + "." + ColumnHostReportField1;

        /// <summary>
        /// The full host employee report field 2 column.
        /// </summary>
        public const string FullColumnHostReportField2 = TableName + "." + ColumnHostReportField2;

        /// <summary>
        /// The full host employee report field 3 column.
        /// </summary>
        public const string FullColumnHostReportField3 = TableName + "." + ColumnHostReportField3;

        /// <summary>
        /// The full host employee report field 4 column.
        /// </summary>
        public const string FullColumnHostReportField4 = TableName + "." + ColumnHostReportField4;

        /// <summary>
        /// The full host employee report field 5 column.
        /// </summary>
        public const string FullColumnHostReportField5 = TableName + "." + ColumnHostReportField5;

        /// <summary>
        /// The full host employee report field 6 column.
        /// </summary>
        public const string FullColumnHostReportField6 = TableName + "." + ColumnHostReportField6;

        /// <summary>
        /// The full host employee report field 7 column.
        /// </summary>
        public const string FullColumnHostReportField7 = TableName + "." + ColumnHostReportField7;

        /// <summary>
        /// The full host employee report field 8 column.
        /// </summary>
        public const string FullColumnHostReportField8 = TableName + "." + ColumnHostReportField8;

        /// <summary>
        /// The full arrival date column.
        /// </summary>
        public const string FullColumnArrivalDate = TableName + "." + ColumnArrivalDate;

        /// <summary>
        /// The full departure date column.
        /// </summary>
        public const string FullColumnDepartureDate = TableName + "." + ColumnDepartureDate;

        /// <summary>
        /// The full notes column.
        /// </summary>
        public const string FullColumnNotes = TableName + "." + ColumnNotes;

        /// <summary>
        /// The full column arrival status column.
        /// </summary>
        public const string FullColumnArrivalStatus = TableName + "." + ColumnArrivalStatus;

        /// <summary>
        /// The full actual arrival date column.
        /// </summary>
        public const string FullColumnActualArrivalDate = TableName + "." + ColumnActualArrivalDate;

        /// <summary>
        /// The full actual departure date column.
        /// </summary>
        public const string FullColumnActualDepartureDate = TableName + "." + ColumnActualDepartureDate;

        /// <summary>
        /// The full group id column.
        /// </summary>
        public const string FullColumnGroupId = TableName + "." + ColumnGroupId;

        /// <summary>
        /// The full pre-registered code column.
        /// </summary>
        public const string FullColumnPreRegCode = TableName + "." + ColumnPreRegCode;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitTable"/> class.
        /// </summary>
        public VisitTable()
        {
            // A new visit starts as NotArrived. The VB6 constructor does not set this default and
            // takes the status from its source instead.
            ArrivalStatus = VisitArrivalStatuses.NotArrived;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitTable"/> class.
        /// </summary>
        /// <param name="vb6Visit">The VB6 visit object.</param>
        public VisitTable(Vb6Visit vb6Visit)
        {
            // An empty or null string becomes null. Any other text must be a valid integer, or
            // Convert.ToInt32 throws FormatException or OverflowException out of the constructor.
            // There is no try/catch here, unlike the row methods.
            Id = string.IsNullOrEmpty(vb6Visit.Id) ? (int?)null : Convert.ToInt32(vb6Visit.Id);
            LocationId = string.IsNullOrEmpty(vb6Visit.LocationId) ? (int?)null : Convert.ToInt32(vb6Visit.LocationId);
            CardSourceId = string.IsNullOrEmpty(vb6Visit.CardSourceId) ? (int?)null : Convert.ToInt32(vb6Visit.CardSourceId);

            // String fields are copied as they are. Null and empty values pass through unchanged,
            // unlike the numeric and date fields above.
            VisitorPrimaryKey = vb6Visit.VisitorPrimaryKey;
            VisitorLookupField1 = vb6Visit.VisitorLookupField1;
            VisitorLookupField2 = vb6Visit.VisitorLookupField2;
            VisitorLookupField3 = vb6Visit.VisitorLookupField3;
            VisitorLookupField4 = vb6Visit.VisitorLookupField4;
            VisitorReportField1 = vb6Visit.VisitorReportField1;
            VisitorReportField2 = vb6Visit.VisitorReportField2;
            VisitorReportField3 = vb6Visit.VisitorReportField3;
            VisitorReportField4 = vb6Visit.VisitorReportField4;
            VisitorReportField5 = vb6Visit.VisitorReportField5;
            VisitorReportField6 = vb6Visit.VisitorReportField6;
            VisitorReportField7 = vb6Visit.VisitorReportField7;
            VisitorReportField8 = vb6Visit.VisitorReportField8;
            HostPrimaryKey = vb6Visit.HostPrimaryKey;
            HostLookupField1 = vb6Visit.HostLookupField1;
            HostLookupField2 = vb6Visit.HostLookupField2;
            HostLookupField3 = vb6Visit.HostLookupField3;
            HostLookupField4 = vb6Visit.HostLookupField4;
            HostReportField1 = vb6Visit.HostReportField1;
            HostReportField2 = vb6Visit.HostReportField2;
            HostReportField3 = vb6Visit.HostReportField3;
            HostReportField4 = vb6Visit.HostReportField4;
            HostReportField5 = vb6Visit.HostReportField5;
            HostReportField6 = vb6Visit.HostReportField6;
            HostReportField7 = vb6Visit.HostReportField7;
            HostReportField8 = vb6Visit.HostReportField8;

            // Convert.ToDateTime parses using the current thread culture, the one Vb6Visit writes
            // with. Text that cannot be parsed throws FormatException.
            ArrivalDate = ToVisitDate(vb6Visit.ArrivalDate);
            DepartureDate = ToVisitDate(vb6Visit.DepartureDate);
            Notes = vb6Visit.Notes;
            PreRegCode = vb6Visit.PreRegCode;
            // The status is assigned directly from the VB6 object. This replaces the NotArrived
            // default set by the parameterless constructor.
            ArrivalStatus = vb6Visit.ArrivalStatus;
            ActualArrivalDate = ToVisitDate(vb6Visit.ActualArrivalDate);
            ActualDepartureDate = ToVisitDate(vb6Visit.ActualDepartureDate);
            // GroupId stays a string here and in the table. It is not converted like the other id
            // values.
            GroupId = vb6Visit.GroupId;
        }

        /// <summary>
        /// An empty text, or the DateTime.MinValue that Vb6Visit gives for a missing date, is no
        /// date.
        /// </summary>
        private static DateTime? ToVisitDate(string value)
        {
            DateTime? date = string.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            return date == DateTime.MinValue ? null : date;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Read the Visit object from a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <returns>True if it succeeds.</returns>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            // This has the same contract as WriteToDataRow: true on success, false or a rethrow on
            // failure. A failure part way through leaves the properties set before it already
            // changed, so the object can mix old and new values.
            try
            {
                // The Get*Value extension methods handle both the column lookup and DBNull. Each
                // column named here must be present in the row's table for this read to succeed.
                Id = dataRow.GetColumnIntValue(ColumnId);
                LocationId = dataRow.GetColumnIntValue(ColumnLocationId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);

                VisitorPrimaryKey = dataRow.GetColumnStringValue(ColumnVisitorPrimaryKey);
                VisitorLookupField1 = dataRow.GetColumnStringValue(ColumnVisitorLookupField1);
                VisitorLookupField2 = dataRow.GetColumnStringValue(ColumnVisitorLookupField2);
                VisitorLookupField3 = dataRow.GetColumnStringValue(ColumnVisitorLookupField3);
                VisitorLookupField4 = dataRow.GetColumnStringValue(ColumnVisitorLookupField4);
                VisitorReportField1 = dataRow.GetColumnStringValue(ColumnVisitorReportField1);
                VisitorReportField2 = dataRow.GetColumnStringValue(ColumnVisitorReportField2);
                VisitorReportField3 = dataRow.GetColumnStringValue(ColumnVisitorReportField3);
                VisitorReportField4 = dataRow.GetColumnStringValue(ColumnVisitorReportField4);
                VisitorReportField5 = dataRow.GetColumnStringValue(ColumnVisitorReportField5);
                VisitorReportField6 = dataRow.GetColumnStringValue(ColumnVisitorReportField6);
                VisitorReportField7 = dataRow.GetColumnStringValue(ColumnVisitorReportField7);
                VisitorReportField8 = dataRow.GetColumnStringValue(ColumnVisitorReportField8);

                HostPrimaryKey = dataRow.GetColumnStringValue(ColumnHostPrimaryKey);
                HostLookupField1 = dataRow.GetColumnStringValue(ColumnHostLookupField1);
                HostLookupField2 = dataRow.GetColumnStringValue(ColumnHostLookupField2);
                HostLookupField3 = dataRow.GetColumnStringValue(ColumnHostLookupField3);
                HostLookupField4 = dataRow.GetColumnStringValue(ColumnHostLookupField4);
                HostReportField1 = dataRow.GetColumnStringValue(ColumnHostReportField1);
                HostReportField2 = dataRow.GetColumnStringValue(ColumnHostReportField2);
                HostReportField3 = dataRow.GetColumnStringValue(ColumnHostReportField3);
                HostReportField4 = dataRow.GetColumnStringValue(ColumnHostReportField4);
                HostReportField5 = dataRow.GetColumnStringValue(ColumnHostReportField5);
                HostReportField6 = dataRow.GetColumnStringValue(ColumnHostReportField6);
                HostReportField7 = dataRow.GetColumnStringValue(ColumnHostReportField7);
                HostReportField8 = dataRow.GetColumnStringValue(ColumnHostReportField8);

                ArrivalDate = dataRow.GetColumnDateTimeValue(ColumnArrivalDate);
                DepartureDate = dataRow.GetColumnDateTimeValue(ColumnDepartureDate);
                Notes = dataRow.GetColumnStringValue(ColumnNotes);

                // The column is read as a nullable int and then cast to the enum. Any integer,
                // including one with no named member, is accepted without a check.
                var arrivalStatus = dataRow.GetColumnIntValue(ColumnArrivalStatus);
                // A DBNull column gives a null status here. WriteToDataRow saves a null status as
                // zero, so a null status does not survive a save and reload.
                ArrivalStatus = arrivalStatus == null ? (VisitArrivalStatuses?)null : (VisitArrivalStatuses)arrivalStatus;

                PreRegCode = dataRow.GetColumnStringValue(ColumnPreRegCode);
                ActualArrivalDate = dataRow.GetColumnDateTimeValue(ColumnActualArrivalDate);
                ActualDepartureDate = dataRow.GetColumnDateTimeValue(ColumnActualDepartureDate);

                GroupId = dataRow.GetColumnStringValue(ColumnGroupId);
                
                return true;
            }
            catch (Exception e)
            {
                // A true result from HandleException means rethrow. A false result means the
                // caller only gets false back, with no exception.
                if (e.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Write the Visit object to a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <returns>True if it succeeds.</returns>
        public bool WriteToDataRow(DataRow dataRow)
        {
            // The return contract is: true when every column was set; false when HandleException
            // returns false and the exception is swallowed. When it returns true, the exception is
            // rethrown with its original stack.
            try
            {
                // Id is written even though it is also the identity column. Whether the database
                // accepts or ignores it depends on the caller's insert or update handling.
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnLocationId, LocationId);
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);

                this.SetField(dataRow, ColumnVisitorPrimaryKey, VisitorPrimaryKey);
                this.SetField(dataRow, ColumnVisitorLookupField1, VisitorLookupField1);
                this.SetField(dataRow, ColumnVisitorLookupField2, VisitorLookupField2);
                this.SetField(dataRow, ColumnVisitorLookupField3, VisitorLookupField3);
                this.SetField(dataRow, ColumnVisitorLookupField4, VisitorLookupField4);
                this.SetField(dataRow, ColumnVisitorReportField1, VisitorReportField1);
                this.SetField(dataRow, ColumnVisitorReportField2, VisitorReportField2);
                this.SetField(dataRow, ColumnVisitorReportField3, VisitorReportField3);
                this.SetField(dataRow, ColumnVisitorReportField4, VisitorReportField4);
                this.SetField(dataRow, ColumnVisitorReportField5, VisitorReportField5);
                this.SetField(dataRow, ColumnVisitorReportField6, VisitorReportField6);
                this.SetField(dataRow, ColumnVisitorReportField7, VisitorReportField7);
                this.SetField(dataRow, ColumnVisitorReportField8, VisitorReportField8);

                this.SetField(dataRow, ColumnHostPrimaryKey, HostPrimaryKey);
                this.SetField(dataRow, ColumnHostLookupField1, HostLookupField1);
                this.SetField(dataRow, ColumnHostLookupField2, HostLookupField2);
                this.SetField(dataRow, ColumnHostLookupField3, HostLookupField3);
                this.SetField(dataRow, ColumnHostLookupField4, HostLookupField4);
                this.SetField(dataRow, ColumnHostReportField1, HostReportField1);
                this.SetField(dataRow, ColumnHostReportField2, HostReportField2);
                this.SetField(dataRow, ColumnHostReportField3, HostReportField3);
                this.SetField(dataRow, ColumnHostReportField4, HostReportField4);
                this.SetField(dataRow, ColumnHostReportField5, HostReportField5);
                this.SetField(dataRow, ColumnHostReportField6, HostReportField6);
                this.SetField(dataRow, ColumnHostReportField7, HostReportField7);
                this.SetField(dataRow, ColumnHostReportField8, HostReportField8);

                // Milliseconds are removed before storing. A value read back will then differ from
                // the in-memory value by up to 999 ms, so don't compare timestamps before and
                // after a save for exact equality. The same applies to the other three date
                // columns.
                this.SetField(dataRow, ColumnArrivalDate, ArrivalDate?.RemoveMilliseconds());
                this.SetField(dataRow, ColumnDepartureDate, DepartureDate?.RemoveMilliseconds());
                this.SetField(dataRow, ColumnNotes, Notes);
                // A null status is saved as zero rather than as DBNull, so reading the row back
                // gives the enum value zero, not null. The read side only returns null when the
                // column itself is DBNull.
                this.SetField(dataRow, ColumnArrivalStatus, ArrivalStatus ?? 0);
                
                // This must run before the PreRegCode column is set at the end of the method. If
                // the write fails on a later column, this instance may already hold a new code
                // that never reached the row.
                if (string.IsNullOrEmpty(PreRegCode) || PreRegCode.Equals("0"))
                {
                    // The generated code is stored back on this object, not only in the row, so
                    // the caller sees it after a successful write. A value of "0" counts as no
                    // code, just like null or empty. The code is eight alphanumeric characters
                    // from UniqueIdGenerator.
                    PreRegCode = UniqueIdGenerator.GetUniqueAlphanumericKey(8);
                }

                this.SetField(dataRow, ColumnActualArrivalDate, ActualArrivalDate?.RemoveMilliseconds());
                this.SetField(dataRow, ColumnActualDepartureDate, ActualDepartureDate?.RemoveMilliseconds());
                this.SetField(dataRow, ColumnGroupId, GroupId);

                // This comes last on purpose: it writes the code that was just assigned, so every
                // saved visit gets a non-empty PreRegCode.
                this.SetField(dataRow, ColumnPreRegCode, PreRegCode);

                return true;
            }
            catch (Exception e)
            {
                // A true result means the exception must reach the caller. A false result turns
                // the failure into a false return value, and the row may be partly written.
                if (e.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the table that this object maps to.
        /// </summary>
        /// <returns>The table name.</returns>
        public string GetTableName()
        {
            // This returns the unqualified name. Use the FullColumn* constants when a query needs
            // a table-qualified column.
            return TableName;
        }

        /// <summary>
        /// Get the name of the "Primary key" field in the backend table.
        /// </summary>
        /// <returns>The name of the field.</returns>
        public string GetPrimaryColumnName()
        {
            // The same column serves as both the primary key and the identity column.
            return ColumnId;
        }

        /// <summary>
        /// Get the name of the "Identity/Auto-increment" field in the backend table (if the table isn't using an Identity Spec this should return null).
        /// </summary>
        /// <returns>The name of the field.</returns>
        public string GetIdentityColumnName()
        {
            // Returning a non-null name tells callers that ID is generated by the database. Code
            // that inserts rows may rely on this to skip or read back the Id.
            return ColumnId;
        }

        /// <summary>
        /// Gets the value for the requested column name.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>The value of the field.</returns>
        public object GetColumnValue(string columnName)
        {
            // Column names match case-insensitively, so "id" and "ID" both return Id.
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Id;
            }

            if (string.Compare(columnName, ColumnLocationId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocationId;
            }

            if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return CardSourceId;
            }

            if (string.Compare(columnName, ColumnVisitorPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorPrimaryKey;
            }

            if (string.Compare(columnName, ColumnVisitorLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorLookupField1;
            }

            if (string.Compare(columnName, ColumnVisitorLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorLookupField2;
            }

            if (string.Compare(columnName, ColumnVisitorLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorLookupField3;
            }

            if (string.Compare(columnName, ColumnVisitorLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorLookupField4;
            }

            if (string.Compare(columnName, ColumnVisitorReportField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField1;
            }

            if (string.Compare(columnName, ColumnVisitorReportField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField2;
            }

            if (string.Compare(columnName, ColumnVisitorReportField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField3;
            }

            if (string.Compare(columnName, ColumnVisitorReportField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField4;
            }

            if (string.Compare(columnName, ColumnVisitorReportField5, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField5;
            }

            if (string.Compare(columnName, ColumnVisitorReportField6, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField6;
            }

            if (string.Compare(columnName, ColumnVisitorReportField7, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField7;
            }

            if (string.Compare(columnName, ColumnVisitorReportField8, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return VisitorReportField8;
            }

            if (string.Compare(columnName, ColumnHostPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostPrimaryKey;
            }

            if (string.Compare(columnName, ColumnHostLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostLookupField1;
            }

            if (string.Compare(columnName, ColumnHostLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostLookupField2;
            }

            if (string.Compare(columnName, ColumnHostLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostLookupField3;
            }

            if (string.Compare(columnName, ColumnHostLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostLookupField4;
            }

            if (string.Compare(columnName, ColumnHostReportField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField1;
            }

            if (string.Compare(columnName, ColumnHostReportField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField2;
            }

            if (string.Compare(columnName, ColumnHostReportField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField3;
            }

            if (string.Compare(columnName, ColumnHostReportField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField4;
            }

            if (string.Compare(columnName, ColumnHostReportField5, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField5;
            }

            if (string.Compare(columnName, ColumnHostReportField6, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField6;
            }

            if (string.Compare(columnName, ColumnHostReportField7, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField7;
            }

            if (string.Compare(columnName, ColumnHostReportField8, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return HostReportField8;
            }

            if (string.Compare(columnName, ColumnArrivalDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ArrivalDate;
            }

            if (string.Compare(columnName, ColumnDepartureDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return DepartureDate;
            }

            if (string.Compare(columnName, ColumnNotes, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Notes;
            }

            if (string.Compare(columnName, ColumnArrivalStatus, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // This returns the nullable enum, not the integer stored in the table. Callers
                // that need the stored value must convert it themselves, and a null here is saved
                // as zero.
                return ArrivalStatus;
            }

            if (string.Compare(columnName, ColumnPreRegCode, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return PreRegCode;
            }

            if (string.Compare(columnName, ColumnActualArrivalDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ActualArrivalDate;
            }

            if (string.Compare(columnName, ColumnActualDepartureDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ActualDepartureDate;
            }

            if (string.Compare(columnName, ColumnGroupId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return GroupId;
            }

            // An unknown column name returns null, which looks the same as a known column whose
            // value is null. Callers cannot tell the two cases apart from the result alone.
            return null;
        }

        #endregion
    }
}
