/*
 * Copies one Registry entry, a string key and a nullable byte array value, to and from a DataRow,
 * and names the table and key column for code that works through IMapsToTable.
 */
using System;
using System.Data;
using Dalladex.Database;

namespace Dalladex.LocalApplicationData
{
	/// <summary>
	/// Maps the Registries entity to the Registry table of workstation.sqlite, keyed on Key with no
	/// identity column.
	/// </summary>
	public class RegistryTable : Registry, IMapsToTable
	{
		#region MapsToTable

		private const string TableName = "Registry";
		private const string ColumnNameKey = "Key";
		private const string ColumnNameValue = "Value";

		public bool ReadFromDataRow(DataRow dataRow)
		{
			try
			{
				Key = dataRow[ColumnNameKey].ToString();
				// DBNull becomes null; any other value that is not a byte array throws, is caught,
				// and makes the method return false.
				Value = dataRow[ColumnNameValue] == DBNull.Value ? null : (byte[])dataRow[ColumnNameValue];

				return (true);
			}
			catch (Exception)
			{
			}

			return false;
		}

		public bool WriteToDataRow(DataRow dataRow)
		{
			try
			{
				dataRow[ColumnNameKey] = Key;
				dataRow[ColumnNameValue] = Value;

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
			// An empty string tells callers the table has no identity column.
			return (string.Empty);
		}

		public object GetColumnValue(string columnName)
		{
			// Names are matched ignoring case, so "KEY" finds the key; an unknown name gives null.
			if (columnName.Equals(ColumnNameKey, StringComparison.OrdinalIgnoreCase))
			{
				return Key;
			}

			if (columnName.Equals(ColumnNameValue, StringComparison.OrdinalIgnoreCase))
			{
				return Value;
			}

			return null;
		}

		#endregion
	}
}
