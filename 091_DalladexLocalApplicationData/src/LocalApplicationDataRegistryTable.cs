/*
 * Maps LocalApplicationDataRegistry onto the Registry table for IMapsToTable readers and writers,
 * with Key as primary column and no identity column.
 */
using System;
using System.Data;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.LocalApplicationData
{
	public class LocalApplicationDataRegistryTable : LocalApplicationDataRegistry, IMapsToTable
	{
		#region MapsToTable

		private const string TableName = "Registry";
		public const string ColumnNameKey = "Key";

		public const string ColumnNameValue = "Value";
		private const string ColumnNameBinaryValue = "BinaryValue";

		public bool ReadFromDataRow(DataRow dataRow)
		{
			try
			{
				Key = dataRow[ColumnNameKey].ToString();
				Value = dataRow[ColumnNameValue].ToString();
				// DBNull becomes null here, while Value goes through ToString, so a DBNull Value
				// turns into an empty string.
				BinaryValue = dataRow[ColumnNameBinaryValue] == DBNull.Value ? null : (byte[])dataRow[ColumnNameBinaryValue];

				return (true);
			}
			catch (Exception)
			{
			}

			// Reached when a column is missing or BinaryValue is not a byte array; properties set
			// before the failure keep their new values.
			return false;
		}

		public bool WriteToDataRow(DataRow dataRow)
		{
			try
			{
				dataRow[ColumnNameKey] = Key;
				// Null properties are written as DBNull.
				dataRow[ColumnNameValue] = (object)Value ?? DBNull.Value;
				dataRow[ColumnNameBinaryValue] = (object)BinaryValue ?? DBNull.Value;

				return (true);
			}
			catch (Exception)
			{ }

			return false;
		}

		public string GetTableName()
		{
			return (TableName);
		}

		public string GetPrimaryColumnName()
		{
			return (ColumnNameKey);
		}

		public string GetIdentityColumnName()
		{
			return (string.Empty);
		}

		/// <summary>
		/// Names match ignoring case, so "value" returns Value; any other name returns null.
		/// </summary>
		public object GetColumnValue(string columnName)
		{
			if (columnName.Equals(ColumnNameKey, StringComparison.OrdinalIgnoreCase))
			{
				return Key;
			}

			if (columnName.Equals(ColumnNameValue, StringComparison.OrdinalIgnoreCase))
			{
				return Value;
			}

			if (columnName.Equals(ColumnNameBinaryValue, StringComparison.OrdinalIgnoreCase))
			{
				return BinaryValue;
			}

			return null;
		}

		#endregion
	}
}
