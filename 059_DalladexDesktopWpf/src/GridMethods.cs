/*
 * Lets a mouse button event on a DataGrid cell toggle the selection of the row that holds it,
 * finding that row by walking up the visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dalladex.Desktop.Wpf
{
    public static class GridMethods
    {
        /// <summary>
        /// Checks the element itself first, then each visual parent, and returns null if no T turns
        /// up before the root or before a parent that is not a UIElement.
        /// </summary>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Does nothing for a sender that is not a DataGridCell or that has no row above it;
        /// otherwise it flips IsSelected, so a second press deselects the row.
        /// </summary>
        public static void CheckRowSelection(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell == null)
                return;

            var dataGridRow = FindVisualParent<DataGridRow>(cell);

            if (dataGridRow != null)
            {
                dataGridRow.IsSelected = !dataGridRow.IsSelected;
            }
        }
    }
}
