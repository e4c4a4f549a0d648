using System;
using System.ComponentModel;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;

namespace Dalladex.VeldaVio.MobileVeldaVio
{
    /// <summary>
    /// This data object mirrors the logPerson table used for retrieving data by the PocketDalladex client.
    /// </summary>
    public class LogPersonTable : LogPerson, IMappedTable
    {
        #region Constants

        /// <summary>
        /// The database table name that we're mapped to.
        /// </summary>
        private const string TableName = "logPerson";

        /// <summary>
        /// The primary ID column name.
        /// </summary>
        private const string ColumnNameId = "ID";

        /// <summary>
        /// The logPerson.ActionId column name.
        /// </summary>
        private const string ColumnNameActionId = "ActionID";

        /// <summary>
        /// The logPerson.ResultId column name.
        /// </summary>
        private const string ColumnNameResultId = "ResultID";

        /// <summary>
        /// The logPerson.DateOfEvent column name.
        /// </summary>
        private const string ColumnNameDateOfEvent = "DateOfEvent";

        /// <summary>
        /// The logPerson.UserId column name.
        /// </summary>
        private const string ColumnNameUserId = "UserID";

        /// <summary>
        /// The logPerson.LocationId column name.
        /// </summary>
        private const string ColumnNameLocationId = "LocationID";

        /// <summary>
        /// The logPerson.CardSourceId column name.
        /// </summary>
        private const string ColumnNameCardSourceId = "CardSourceID";

        /// <summary>
        /// The logPerson.FlagId column name.
        /// </summary>
        private const string ColumnNameFlagId = "FlagID";

        /// <summary>
        /// The logPerson.Comments column name.
        /// </summary>
        private const string ColumnNameComments = "Comments";

        /// <summary>
        /// The logPerson.CardHolderId column name.
        /// </summary>
        private const string ColumnNameCardHolderId = "CardHolderID";

        /// <summary>
        /// The name of the logPerson.ReportField# columns without the number at the end.
        /// </summary>
        private const string ColumnNameReportField = "ReportField";

        #endregion

        #region Methods

        /// <summary>
        /// Converts the contents of this instance of LogPersonTable to a logPerson instance of the LINQ-to-SQL
        /// entity data model.
        /// </summary>
        /// <returns>A logPerson instance which contains the same data as this instance.</returns>
        public logPerson ConvertToLogPersonEntity()
        {
            logPerson entity = new logPerson();

            // Convert.ToInt32 turns a null Id into 0, so an unsaved record produces an entity
            // whose ID is 0 rather than failing.
            entity.ID = Convert.ToInt32(Id);
            entity.ActionID = ActionId;
            entity.ResultID = ResultId;
            entity.DateOfEvent = DateOfEvent;
            entity.UserID = UserId;
            entity.LocationID = LocationId;
            entity.CardSourceID = CardSourceId;
            entity.FlagID = FlagId;
            entity.Comments = Comments;
            entity.CardHolderID = CardHolderId;
            // Slot 0 maps to ReportField1, so array index plus one gives the column suffix;
            // reassigning ReportField to a shorter array would throw here.
            entity.ReportField1 = ReportField[0];
            entity.ReportField2 = ReportField[1];
            entity.ReportField3 = ReportField[2];
            entity.ReportField4 = ReportField[3];
            entity.ReportField5 = ReportField[4];
            entity.ReportField6 = ReportField[5];
            entity.ReportField7 = ReportField[6];
            entity.ReportField8 = ReportField[7];

            return entity;
        }

        /// <summary>
        /// Reads the data from the specified DataRow into this data object instance.
        /// </summary>
        /// <param name="dataRow">The database row containing the data to copy.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            // Fields are assigned one by one, so a failure partway leaves this instance partly
            // overwritten.
            try
            {
                // Extract the data from the data row
                Id = Convert.ToInt32(dataRow.GetColumnIntValue(ColumnNameId));
                ActionId = dataRow.GetColumnIntValue(ColumnNameActionId);
                ResultId = dataRow.GetColumnIntValue(ColumnNameResultId);
                UserId = dataRow.GetColumnIntValue(ColumnNameUserId);
                LocationId = dataRow.GetColumnIntValue(ColumnNameLocationId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnNameCardSourceId);
                FlagId = dataRow.GetColumnIntValue(ColumnNameFlagId);
                DateOfEvent = dataRow.GetColumnDateTimeValue(ColumnNameDateOfEvent);
                Comments = dataRow.GetColumnStringValue(ColumnNameComments);
                CardHolderId = dataRow.GetColumnStringValue(ColumnNameCardHolderId);

                // Column names are built as ReportField1 through ReportField8; renaming a column
                // or changing NumReportFields needs matching table columns and entity properties.
                for (int i = 0; i < NumReportFields; i++)
                {
                    // The cast to string throws if the column holds a non-string value; a DBNull
                    // value would also fail the cast unless GetColumnValue maps it to null.
                    ReportField[i] = (string)dataRow.GetColumnValue(ColumnNameReportField + (i + 1));
                }

                return true;
            }
            catch (Exception e)
            {
                // HandleException decides whether the error is rethrown with its original stack
                // trace; otherwise the caller only sees false and the fields read so far keep
                // their new values.
                if (e.HandleException())
                {
                    throw;
                }
                
                return false;
            }
        }

        /// <summary>
        /// Writes the data in this data object to the specified DataRow.
        /// </summary>
        /// <param name="dataRow">The database row in which to write the data.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool WriteToDataRow(DataRow dataRow)
        {
            // A failure partway leaves the row partly written, since earlier columns are already
            // set when the exception occurs.
            try
            {
                // Write the persisted data into the data row
                dataRow[ColumnNameId] = (object)Id ?? DBNull.Value;
                // Null values are written as DBNull.Value, which DataRow accepts for any column
                // type.
                dataRow[ColumnNameActionId] = (object)ActionId ?? DBNull.Value;
                dataRow[ColumnNameResultId] = (object)ResultId ?? DBNull.Value;
                dataRow[ColumnNameUserId] = (object)UserId ?? DBNull.Value;
                dataRow[ColumnNameLocationId] = (object)LocationId ?? DBNull.Value;
                dataRow[ColumnNameCardSourceId] = (object)CardSourceId ?? DBNull.Value;
                dataRow[ColumnNameFlagId] = (object)FlagId ?? DBNull.Value;
                dataRow[ColumnNameDateOfEvent] = (object)DateOfEvent ?? DBNull.Value;
                dataRow[ColumnNameComments] = (object)Comments ?? DBNull.Value;
                dataRow[ColumnNameCardHolderId] = (object)CardHolderId ?? DBNull.Value;

                // Writes columns ReportField1 to ReportField8 from array slots 0 to 7, mirroring
                // ReadFromDataRow.
                for (int i = 0; i < NumReportFields; i++)
                {
                    dataRow[ColumnNameReportField + (i + 1)] = ReportField[i];
                }

                return true;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the name of the database table that our data object instances are mapped to.
        /// </summary>
        /// <returns>The database table name.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetTableName()
        {
            return TableName;
        }

        /// <summary>
        /// Returns the name of the primary key column for the table that our data object instances are mapped to.
        /// </summary>
        /// <returns>The database table's primary key column name.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetPrimaryColumnName()
        {
            return ColumnNameId;
        }

        /// <summary>
        /// Returns the column value for the specified column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <returns>The column value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetColumnValue(string columnName)
        {
            // Names are matched ordinal and case-insensitive, so "id" and "ID" both return Id.
            if (columnName.Equals(ColumnNameId, StringComparison.OrdinalIgnoreCase))
            {
                return Id;
            }
            
            if (columnName.Equals(ColumnNameActionId, StringComparison.OrdinalIgnoreCase))
            {
                return ActionId;
            }

            if (columnName.Equals(ColumnNameResultId, StringComparison.OrdinalIgnoreCase))
            {
                return ResultId;
            }

            if (columnName.Equals(ColumnNameUserId, StringComparison.OrdinalIgnoreCase))
            {
                return UserId;
            }

            if (columnName.Equals(ColumnNameLocationId, StringComparison.OrdinalIgnoreCase))
            {
                return LocationId;
            }

            if (columnName.Equals(ColumnNameCardSourceId, StringComparison.OrdinalIgnoreCase))
            {
                return CardSourceId;
            }

            if (columnName.Equals(ColumnNameFlagId, StringComparison.OrdinalIgnoreCase))
            {
                return FlagId;
            }

            if (columnName.Equals(ColumnNameDateOfEvent, StringComparison.OrdinalIgnoreCase))
            {
                return DateOfEvent;
            }

            if (columnName.Equals(ColumnNameComments, StringComparison.OrdinalIgnoreCase))
            {
                return Comments;
            }

            if (columnName.Equals(ColumnNameCardHolderId, StringComparison.OrdinalIgnoreCase))
            {
                return CardHolderId;
            }

            // Any name starting with ReportField lands here, for example "reportfield3" returns
            // ReportField[2].
            if (columnName.StartsWith(ColumnNameReportField, StringComparison.OrdinalIgnoreCase))
            {
                // The suffix must be a number from 1 to 8; a non-numeric suffix throws
                // FormatException, while 0 or 9 throws IndexOutOfRangeException. A bare
                // "ReportField" gives an empty suffix, which Convert.ToInt32 rejects.
                int index = Convert.ToInt32(columnName.Substring(ColumnNameReportField.Length));
                
                return ReportField[index - 1];
            }

            // Unknown column names give null, which cannot be told apart from a known column whose
            // value is null.
            return null;
        }

        #endregion
    }
}
