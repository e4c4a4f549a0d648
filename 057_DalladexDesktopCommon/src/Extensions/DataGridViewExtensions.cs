using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.Desktop.Common.Extensions
{
    public static class DataGridViewExtensions
    {
        private const string TextDelimiter = "\"";

        /// <summary>
        /// Moves to the next row, after the current one and round to the start, whose cell in the
        /// column holds the text (ignoring case); a cell that is the whole text is taken before one
        /// that only contains it. False when no row has it.
        /// </summary>
        public static bool FindNext(this DataGridView dataGridView, string searchText, string columnName)
        {
            return Find(dataGridView, searchText, columnName, 1);
        }

        /// <summary>
        /// As FindNext, going up from the current row.
        /// </summary>
        public static bool FindPrevious(this DataGridView dataGridView, string searchText, string columnName)
        {
            return Find(dataGridView, searchText, columnName, -1);
        }

        /// <summary>
        /// Writes the grid's visible columns to a CSV file the user chooses: their names, then one line a row,
        /// each value in quotes with its quotes doubled.
        /// </summary>
        public static void ExportToCsv(this DataGridView dataGridView, string dialogTitle)
        {
            var extension = Localization.CsvFileExtension;
            bool cancelled;
            var fileName = CommonDialogHelpers.ShowSaveFileDialog(dialogTitle, CommonDialogHelpers.CommonDialogUsage.ExportFileDialog, null, null, ref extension, out cancelled);
            if (cancelled || string.IsNullOrEmpty(fileName))
            {
                return;
            }

            var columns = dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.Index).ToList();
            using (var writer = new StreamWriter(fileName, false, Encoding.Default))
            {
                writer.WriteLine(string.Join(",", columns.Select(c => Quote(c.Name))));
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (row.IsNewRow)
                    {
                        continue;
                    }
                    writer.WriteLine(string.Join(",", columns.Select(c => Quote(Convert.ToString(row.Cells[c.Index].Value)))));
                }
            }
        }

        private static string Quote(string value)
        {
            return TextDelimiter + (value ?? string.Empty).Replace(TextDelimiter, TextDelimiter + TextDelimiter) + TextDelimiter;
        }

        private static bool Find(DataGridView dataGridView, string searchText, string columnName, int step)
        {
            if (string.IsNullOrEmpty(searchText) || !dataGridView.Columns.Contains(columnName))
            {
                return false;
            }

            var rowCount = dataGridView.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
            if (rowCount == 0)
            {
                return false;
            }

            var start = dataGridView.CurrentCell != null ? dataGridView.CurrentCell.RowIndex : (step > 0 ? -1 : rowCount);
            foreach (var wholeText in new[] { true, false })
            {
                for (var n = 1; n <= rowCount; n++)
                {
                    var rowIndex = ((start + step * n) % rowCount + rowCount) % rowCount;
                    var cell = dataGridView.Rows[rowIndex].Cells[columnName];
                    var text = Convert.ToString(cell.Value);
                    if (wholeText ? string.Equals(text, searchText, StringComparison.CurrentCultureIgnoreCase)
                                  : text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        dataGridView.CurrentCell = cell;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
