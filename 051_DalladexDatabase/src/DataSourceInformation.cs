/*
 * Keeps the first row of a GetSchema metadata table and reads named columns from it as text, with
 * empty text whenever the row or the column is absent.
 */
using System.Data;
using System.Data.Common;

namespace Dalladex.Database
{
    /// <summary>
    /// The provider's DataSourceInformation schema row (DbConnection.GetSchema), by column name.
    /// </summary>
    public class DataSourceInformation
    {
        private readonly DataRow _dataSourceInformation;

        public DataSourceInformation(DataTable dataSourceInformation)
        {
            // A null or empty table leaves the row null, so every value read later is an empty
            // string instead of an exception.
            _dataSourceInformation = dataSourceInformation != null && dataSourceInformation.Rows.Count > 0 ? dataSourceInformation.Rows[0] : null;
        }

        public string DataSourceProductName
        {
            get { return GetValue(DbMetaDataColumnNames.DataSourceProductName); }
        }

        private string GetValue(string columnName)
        {
            if (_dataSourceInformation == null || !_dataSourceInformation.Table.Columns.Contains(columnName))
                return string.Empty;
            return _dataSourceInformation[columnName].ToString();
        }
    }
}
