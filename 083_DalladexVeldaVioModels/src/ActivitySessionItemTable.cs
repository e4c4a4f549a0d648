/*
 * Maps an activity session item to and from rows of the ActivitySessionItem table through the
 * IMapsToTable contract. The constructors copy every property, either from the COM-facing item,
 * whose ids and scan time arrive as strings, or from a plain item. ReadFromDataRow and
 * WriteToDataRow move all columns between a DataRow and the properties using the database
 * extension helpers, and GetColumnValue returns the same values looked up by column name. Both row
 * methods pass any exception to HandleException and then either rethrow it or return false.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
	public class ActivitySessionItemTable : ActivitySessionItem, IMapsToTable
	{
		/// <summary>
		/// Returned by GetTableName; each column constant below must match a column of this table,
		/// because the reads, the writes and GetColumnValue all look columns up by these strings.
		/// </summary>
		public const string TableName = "ActivitySessionItem";
		public const string ColumnId = "Id";
		public const string ColumnSessionName = "SessionName";
		public const string ColumnCardSourceId = "CardSourceId";
		public const string ColumnItemPrimaryKey = "ItemPrimaryKey";
		public const string ColumnItemId = "ItemId";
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
		public const string ColumnManualUpdateField1 = "ManualUpdateField1";
		public const string ColumnManualUpdateField2 = "ManualUpdateField2";
		public const string ColumnManualUpdateField3 = "ManualUpdateField3";
		public const string ColumnManualUpdateField4 = "ManualUpdateField4";
		public const string ColumnManualUpdateField1OriginalValue = "ManualUpdateField1OriginalValue";
		public const string ColumnManualUpdateField2OriginalValue = "ManualUpdateField2OriginalValue";
		public const string ColumnManualUpdateField3OriginalValue = "ManualUpdateField3OriginalValue";
		public const string ColumnManualUpdateField4OriginalValue = "ManualUpdateField4OriginalValue";
		public const string ColumnIsUpdated = "IsUpdated";
		public const string ColumnScanDateTime = "ScanDateTime";
		public const string ColumnStatusId = "StatusId";

		/// <summary>
		/// Leaves every property at its default, so ReadFromDataRow can fill the object from a row
		/// afterwards.
		/// </summary>
		public ActivitySessionItemTable()
		{
		}

		/// <summary>
		/// Turns the string-typed COM item into typed properties and copies the remaining strings
		/// and the flag as they are.
		/// </summary>
		public ActivitySessionItemTable(Vb6ActivitySessionItem vb6ActivitySessionItem)
		{
			// A null or empty Id becomes null, so "" gives null and "42" gives 42; text that is
			// not an integer makes Convert.ToInt32 throw a FormatException, which this constructor
			// does not catch.
			Id = !string.IsNullOrEmpty(vb6ActivitySessionItem.Id) ? Convert.ToInt32(vb6ActivitySessionItem.Id) : (int?)null;
			SessionName = vb6ActivitySessionItem.SessionName;
			CardSourceId = !string.IsNullOrEmpty(vb6ActivitySessionItem.CardSourceId) ? Convert.ToInt32(vb6ActivitySessionItem.CardSourceId) : (int?)null;
			ItemPrimaryKey = vb6ActivitySessionItem.ItemPrimaryKey;
			ItemId = vb6ActivitySessionItem.ItemId;
			LookupField1 = vb6ActivitySessionItem.LookupField1;
			LookupField2 = vb6ActivitySessionItem.LookupField2;
			LookupField3 = vb6ActivitySessionItem.LookupField3;
			LookupField4 = vb6ActivitySessionItem.LookupField4;
			ReportField1 = vb6ActivitySessionItem.ReportField1;
			ReportField2 = vb6ActivitySessionItem.ReportField2;
			ReportField3 = vb6ActivitySessionItem.ReportField3;
			ReportField4 = vb6ActivitySessionItem.ReportField4;
			ReportField5 = vb6ActivitySessionItem.ReportField5;
			ReportField6 = vb6ActivitySessionItem.ReportField6;
			ReportField7 = vb6ActivitySessionItem.ReportField7;
			ReportField8 = vb6ActivitySessionItem.ReportField8;
			ManualUpdateField1 = vb6ActivitySessionItem.ManualUpdateField1;
			ManualUpdateField2 = vb6ActivitySessionItem.ManualUpdateField2;
			ManualUpdateField3 = vb6ActivitySessionItem.ManualUpdateField3;
			ManualUpdateField4 = vb6ActivitySessionItem.ManualUpdateField4;
			ManualUpdateField1OriginalValue = vb6ActivitySessionItem.ManualUpdateField1OriginalValue;
			ManualUpdateField2OriginalValue = vb6ActivitySessionItem.ManualUpdateField2OriginalValue;
			ManualUpdateField3OriginalValue = vb6ActivitySessionItem.ManualUpdateField3OriginalValue;
			ManualUpdateField4OriginalValue = vb6ActivitySessionItem.ManualUpdateField4OriginalValue;
			IsUpdated = vb6ActivitySessionItem.IsUpdated;
			// Convert.ToDateTime parses with the current culture's rules, so the same text can
			// yield different dates on machines with different settings; empty text gives null.
			ScanDateTime = !string.IsNullOrEmpty(vb6ActivitySessionItem.ScanDateTime) ? Convert.ToDateTime(vb6ActivitySessionItem.ScanDateTime) : (DateTime?)null;
			// The source status is not nullable, so an item built this way always carries a
			// status, even if it is only the enum's default value.
			StatusId = vb6ActivitySessionItem.StatusId;
		}

		/// <summary>
		/// Copies a plain item field by field into a table object so that it can be written to a
		/// row or queried by column name.
		/// </summary>
		public ActivitySessionItemTable(ActivitySessionItem activitySessionItem)
		{
			Id = activitySessionItem.Id;
			SessionName = activitySessionItem.SessionName;
			CardSourceId = activitySessionItem.CardSourceId;
			ItemPrimaryKey = activitySessionItem.ItemPrimaryKey;
			ItemId = activitySessionItem.ItemId;
			LookupField1 = activitySessionItem.LookupField1;
			LookupField2 = activitySessionItem.LookupField2;
			LookupField3 = activitySessionItem.LookupField3;
			LookupField4 = activitySessionItem.LookupField4;
			ReportField1 = activitySessionItem.ReportField1;
			ReportField2 = activitySessionItem.ReportField2;
			ReportField3 = activitySessionItem.ReportField3;
			ReportField4 = activitySessionItem.ReportField4;
			ReportField5 = activitySessionItem.ReportField5;
			ReportField6 = activitySessionItem.ReportField6;
			ReportField7 = activitySessionItem.ReportField7;
			ReportField8 = activitySessionItem.ReportField8;
			ManualUpdateField1 = activitySessionItem.ManualUpdateField1;
			ManualUpdateField2 = activitySessionItem.ManualUpdateField2;
			ManualUpdateField3 = activitySessionItem.ManualUpdateField3;
			ManualUpdateField4 = activitySessionItem.ManualUpdateField4;
			ManualUpdateField1OriginalValue = activitySessionItem.ManualUpdateField1OriginalValue;
			ManualUpdateField2OriginalValue = activitySessionItem.ManualUpdateField2OriginalValue;
			ManualUpdateField3OriginalValue = activitySessionItem.ManualUpdateField3OriginalValue;
			ManualUpdateField4OriginalValue = activitySessionItem.ManualUpdateField4OriginalValue;
			IsUpdated = activitySessionItem.IsUpdated;
			ScanDateTime = activitySessionItem.ScanDateTime;
			StatusId = activitySessionItem.StatusId;
		}

		#region Mappings

		/// <summary>
		/// Fills every property from the row in column order and returns true, or returns false
		/// when HandleException chooses not to rethrow.
		/// </summary>
		public bool ReadFromDataRow(DataRow dataRow)
		{
			try
			{
				Id = dataRow.GetColumnIntValue(ColumnId);
				SessionName = dataRow.GetColumnStringValue(ColumnSessionName);
				CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
				ItemPrimaryKey = dataRow.GetColumnStringValue(ColumnItemPrimaryKey);
				ItemId = dataRow.GetColumnStringValue(ColumnItemId);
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
				ManualUpdateField1 = dataRow.GetColumnStringValue(ColumnManualUpdateField1);
				ManualUpdateField2 = dataRow.GetColumnStringValue(ColumnManualUpdateField2);
				ManualUpdateField3 = dataRow.GetColumnStringValue(ColumnManualUpdateField3);
				ManualUpdateField4 = dataRow.GetColumnStringValue(ColumnManualUpdateField4);
				ManualUpdateField1OriginalValue = dataRow.GetColumnStringValue(ColumnManualUpdateField1OriginalValue);
				ManualUpdateField2OriginalValue = dataRow.GetColumnStringValue(ColumnManualUpdateField2OriginalValue);
				ManualUpdateField3OriginalValue = dataRow.GetColumnStringValue(ColumnManualUpdateField3OriginalValue);
				ManualUpdateField4OriginalValue = dataRow.GetColumnStringValue(ColumnManualUpdateField4OriginalValue);
				// A null IsUpdated column reads as false rather than null, because the property is
				// a plain bool.
				IsUpdated = dataRow.GetColumnBoolValue(ColumnIsUpdated) ?? false;
				ScanDateTime = dataRow.GetColumnDateTimeValue(ColumnScanDateTime);
				// A null column stays null; the cast does not check the number, so a value the
				// enum does not define is kept as its raw number.
				StatusId = (ActivitySessionItemStatus?)dataRow.GetColumnIntValue(ColumnStatusId);
				return true;
			}
			catch (Exception e)
			{
				// A bare throw rethrows the original exception with its stack trace; either way,
				// properties assigned before the failing column keep their new values.
				if (e.HandleException()) throw;
				return false;
			}
		}

		/// <summary>
		/// Writes every property into its column; ScanDateTime is stored as text in year-month-day,
		/// 24-hour hours:minutes:seconds form, or as null when it has no value.
		/// </summary>
		public bool WriteToDataRow(DataRow dataRow)
		{
			try
			{
				((IMapsToTable)this).SetField(dataRow, ColumnId, Id);
				((IMapsToTable)this).SetField(dataRow, ColumnSessionName, SessionName);
				((IMapsToTable)this).SetField(dataRow, ColumnCardSourceId, CardSourceId);
				((IMapsToTable)this).SetField(dataRow, ColumnItemPrimaryKey, ItemPrimaryKey);
				((IMapsToTable)this).SetField(dataRow, ColumnItemId, ItemId);
				((IMapsToTable)this).SetField(dataRow, ColumnLookupField1, LookupField1);
				((IMapsToTable)this).SetField(dataRow, ColumnLookupField2, LookupField2);
				((IMapsToTable)this).SetField(dataRow, ColumnLookupField3, LookupField3);
				((IMapsToTable)this).SetField(dataRow, ColumnLookupField4, LookupField4);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField1, ReportField1);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField2, ReportField2);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField3, ReportField3);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField4, ReportField4);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField5, ReportField5);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField6, ReportField6);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField7, ReportField7);
				((IMapsToTable)this).SetField(dataRow, ColumnReportField8, ReportField8);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField1, ManualUpdateField1);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField2, ManualUpdateField2);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField3, ManualUpdateField3);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField4, ManualUpdateField4);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField1OriginalValue, ManualUpdateField1OriginalValue);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField2OriginalValue, ManualUpdateField2OriginalValue);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField3OriginalValue, ManualUpdateField3OriginalValue);
				((IMapsToTable)this).SetField(dataRow, ColumnManualUpdateField4OriginalValue, ManualUpdateField4OriginalValue);
				((IMapsToTable)this).SetField(dataRow, ColumnIsUpdated, IsUpdated);
				((IMapsToTable)this).SetField(dataRow, ColumnScanDateTime, ScanDateTime.HasValue ? ScanDateTime.Value.ToString("yyy-MM-dd HH:mm:ss"): null);
				((IMapsToTable)this).SetField(dataRow, ColumnStatusId, StatusId);
				// Reached only after every column has been set.
				return true;
			}
			catch (Exception e)
			{
				// Follows the same policy as ReadFromDataRow: rethrow when HandleException returns
				// true, otherwise report failure with false, leaving the row partly written.
				if (e.HandleException()) throw;
				return false;
			}
		}

		public string GetTableName()
		{
			return TableName;
		}

		/// <summary>
		/// Id is both the primary key and the identity column, so this and GetIdentityColumnName
		/// return the same name.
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
		/// Matches names ordinally and ignores case, so "sessionname" returns SessionName; an
		/// unknown name returns null, just as a known column holding null does, so callers cannot
		/// tell the two cases apart.
		/// </summary>
		public object GetColumnValue(string columnName)
		{
			if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0) return Id;
			if (string.Compare(columnName, ColumnSessionName, StringComparison.OrdinalIgnoreCase) == 0) return SessionName;
			if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0) return CardSourceId;
			if (string.Compare(columnName, ColumnItemId, StringComparison.OrdinalIgnoreCase) == 0) return ItemId;
			if (string.Compare(columnName, ColumnItemPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0) return ItemPrimaryKey;
			if (string.Compare(columnName, ColumnLookupField1, StringComparison.OrdinalIgnoreCase) == 0) return LookupField1;
			if (string.Compare(columnName, ColumnLookupField2, StringComparison.OrdinalIgnoreCase) == 0) return LookupField2;
			if (string.Compare(columnName, ColumnLookupField3, StringComparison.OrdinalIgnoreCase) == 0) return LookupField3;
			if (string.Compare(columnName, ColumnLookupField4, StringComparison.OrdinalIgnoreCase) == 0) return LookupField4;
			if (string.Compare(columnName, ColumnReportField1, StringComparison.OrdinalIgnoreCase) == 0) return ReportField1;
			if (string.Compare(columnName, ColumnReportField2, StringComparison.OrdinalIgnoreCase) == 0) return ReportField2;
			if (string.Compare(columnName, ColumnReportField3, StringComparison.OrdinalIgnoreCase) == 0) return ReportField3;
			if (string.Compare(columnName, ColumnReportField4, StringComparison.OrdinalIgnoreCase) == 0) return ReportField4;
			if (string.Compare(columnName, ColumnReportField5, StringComparison.OrdinalIgnoreCase) == 0) return ReportField5;
			if (string.Compare(columnName, ColumnReportField6, StringComparison.OrdinalIgnoreCase) == 0) return ReportField6;
			if (string.Compare(columnName, ColumnReportField7, StringComparison.OrdinalIgnoreCase) == 0) return ReportField7;
			if (string.Compare(columnName, ColumnReportField8, StringComparison.OrdinalIgnoreCase) == 0) return ReportField8;
			if (string.Compare(columnName, ColumnManualUpdateField1, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField1;
			if (string.Compare(columnName, ColumnManualUpdateField2, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField2;
			if (string.Compare(columnName, ColumnManualUpdateField3, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField3;
			if (string.Compare(columnName, ColumnManualUpdateField4, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField4;
			if (string.Compare(columnName, ColumnManualUpdateField1OriginalValue, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField1OriginalValue;
			if (string.Compare(columnName, ColumnManualUpdateField2OriginalValue, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField2OriginalValue;
			if (string.Compare(columnName, ColumnManualUpdateField3OriginalValue, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField3OriginalValue;
			if (string.Compare(columnName, ColumnManualUpdateField4OriginalValue, StringComparison.OrdinalIgnoreCase) == 0) return ManualUpdateField4OriginalValue;
			if (string.Compare(columnName, ColumnIsUpdated, StringComparison.OrdinalIgnoreCase) == 0) return IsUpdated;
			// Returns the same formatted text that WriteToDataRow stores, not a DateTime.
			if (string.Compare(columnName, ColumnScanDateTime, StringComparison.OrdinalIgnoreCase) == 0) return ScanDateTime.HasValue ? ScanDateTime.Value.ToString("yyy-MM-dd HH:mm:ss") : null;
			// Returns the boxed enum value, or null, and does not convert it to an int.
			if (string.Compare(columnName, ColumnStatusId, StringComparison.OrdinalIgnoreCase) == 0) return StatusId;
			return null;
		}

		#endregion
	}
}
