/*
 * Returns the row container for an item index, forcing a layout pass and scrolling the item into
 * view when virtualization has not created the row yet; the second lookup can still return null.
 */
using System.Windows.Controls;

namespace Dalladex.Desktop.Wpf.Controls.Extensions
{
    public static class DataGridExtension
    {
        public static DataGridRow GetRow(this DataGrid dataGrid, int index)
        {
            var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);

            if (row == null) {
                // May be virtualized, bring into view and try again
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[index]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }
    }
}
