/*
 * Keeps one presentation object per column name of a data set's first table.
 * SynchronizeWithDataSet keeps existing entries, adds defaults for new columns and drops entries
 * for columns that are gone. GetFieldPresentation should only be called after a sync, because it
 * reads the dictionary directly and throws for an unknown name.
 */
using System.Collections.Generic;
using System.Data;

namespace Dalladex.Database
{
    public class TableRowPresentation
    {
        readonly Dictionary<string, DalladexTableColumnPresentation> _fieldPresentation;

        public TableRowPresentation()
        {
            _fieldPresentation = new Dictionary<string, DalladexTableColumnPresentation>();
        }

        public DalladexTableColumnPresentation GetFieldPresentation(string fieldName)
        {
            return _fieldPresentation[fieldName];
        }

        public void SynchronizeWithDataSet(DataSet dataSet)
        {
            DataColumnCollection dataColumns = dataSet.Tables[0].Columns;

            foreach (DataColumn dataColumn in dataColumns)
            {
                if(!_fieldPresentation.ContainsKey(dataColumn.ColumnName))
                {
                    _fieldPresentation.Add(dataColumn.ColumnName, new DalladexTableColumnPresentation());
                }
            }

            // The entries are copied to a list first, because removing from a dictionary while
            // enumerating it throws.
            foreach (KeyValuePair<string, DalladexTableColumnPresentation> pair in new List<KeyValuePair<string, DalladexTableColumnPresentation>>(_fieldPresentation))
            {
                if(!dataColumns.Contains(pair.Key))
                {
                    _fieldPresentation.Remove(pair.Key);
                }
            }
        }
    }
}
