/*
 * Removes one row from a TableLayoutPanel by lowering its row count, dropping that row's style,
 * deleting the controls in that row and moving each control below it up one row.
 */
using System.Windows.Forms;

namespace Dalladex.Encoder.ExtensionMethods
{
    public static class TableLayoutPanelExtensions
    {
        public static void RemoveRow(this TableLayoutPanel tableLayoutPanel, int rowToRemove)
        {
            tableLayoutPanel.RowCount -= 1;
            tableLayoutPanel.RowStyles.RemoveAt(rowToRemove);

            for (var i = 0; i < tableLayoutPanel.Controls.Count; i++)
            {
                var control = tableLayoutPanel.Controls[i];
                var row = tableLayoutPanel.GetRow(control);
                if (row == rowToRemove)
                {
                    tableLayoutPanel.Controls.Remove(control);
                    // Removing a control shifts the later controls down one index, so stepping
                    // back keeps the next control from being skipped.
                    i--;
                }
                else if (row > rowToRemove)
                {
                    // For example, if rowToRemove is 1, a control in row 3 moves to row 2.
                    tableLayoutPanel.SetRow(control, row - 1);
                }
            }
        }
    }
}
