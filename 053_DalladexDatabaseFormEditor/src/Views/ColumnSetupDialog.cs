/*
 * Builds the table's column setup window in code with Add, Delete and Close buttons bound by
 * command name, and hands this window to a ColumnSetupViewModel that becomes its DataContext.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Lists and edits the columns of a table; see <see cref="ColumnSetupViewModel"/>.
    /// </summary>
    public class ColumnSetupDialog : Window
    {
        public string TableName { get; private set; }

        public ColumnSetupDialog(string tableName)
        {
            // Assigned before the view model is created, so TableName is already set when the
            // window is passed to it.
            TableName = tableName;
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Add", "AddCommand", "Delete", "DeleteCommand", "Close", "CloseCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexDatabase);
            this.LocalizeWindow();
            var columnSetupViewModel = new ColumnSetupViewModel(this);
            // The title is copied once; a later change to the view model's Title does not reach
            // the window.
            Title = columnSetupViewModel.Title;
            DataContext = columnSetupViewModel;
        }
    }
}
