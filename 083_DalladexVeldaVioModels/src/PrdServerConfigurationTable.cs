/*
 * Maps PrdServerConfiguration to the prdServerConfiguration table. The Vb6PrdServerConfiguration
 * constructor converts the string Id, ReadFromDataRow and WriteToDataRow move Id and the
 * Configuration bytes through a DataRow, and GetColumnValue returns one of them by
 * case-insensitive name.
 */
using System;
using System.Data;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;

namespace Dalladex.VeldaVio.Models
{
    public class PrdServerConfigurationTable : PrdServerConfiguration, IMapsToTable
    {
        public const string TableName = "prdServerConfiguration";
        public const string ColumnId = "ID";
        public const string ColumnConfiguration = "Configuration";

        public const string FullColumnId = TableName + "." + ColumnId;
        public const string FullColumnConfiguration = TableName + "." + ColumnConfiguration;

        public PrdServerConfigurationTable()
        {
        }

        /// <summary>
        /// An empty or null Id becomes null, and other text is parsed by Convert.ToInt32, so "2"
        /// becomes 2. The Configuration array is assigned by reference, so both objects share it.
        /// </summary>
        public PrdServerConfigurationTable(Vb6PrdServerConfiguration vb6PrdServerConfiguration)
        {
            Id = !string.IsNullOrEmpty(vb6PrdServerConfiguration.Id)
                ? Convert.ToInt32(vb6PrdServerConfiguration.Id)
                : (int?) null;
            Configuration = vb6PrdServerConfiguration.Configuration;
        }


        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                Configuration = dataRow.GetColumnByteArray(ColumnConfiguration);

                return true;
            }
            catch (Exception ex)
            {
                // Whatever HandleException returns, the exception is swallowed and false is
                // returned, with Id possibly already overwritten.
                ex.HandleException();
                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnConfiguration, Configuration);

                return true;
            }
            catch (Exception ex)
            {
                // The same rule applies, so the row may hold only the Id after a failure.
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
        /// Configuration is returned as the array itself, not a copy, and an unknown name returns
        /// null.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
                return Id;
            if (string.Compare(columnName, ColumnConfiguration, StringComparison.OrdinalIgnoreCase) == 0)
                return Configuration;

            return null;
        }
    }
}
