/*
 * Builds the add-column window in code: an OK and a Cancel button bound by name to OKCommand and
 * CancelCommand, then, last, an AddColumnViewModel given this window and the isIdColumn flag as
 * its DataContext.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Adds a column to a table; see <see cref="AddColumnViewModel"/>.
    /// </summary>
    public class AddColumnDialog : Window
    {
        /// <summary>
        /// Starts false; nothing in this class sets it.
        /// </summary>
        public bool IsOkPressed { get; set; }

        public AddColumnDialog(bool isIdColumn)
        {
            Title = "Add Column";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("OK", "OKCommand", "Cancel", "CancelCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.dalladex);
            this.LocalizeWindow();
            DataContext = new AddColumnViewModel(this, isIdColumn);
        }
    }
}
