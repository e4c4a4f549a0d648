/*
 * Builds the schema window in code with Add, Modify, Rename, Delete and Close buttons bound by
 * command name, and makes a DatabaseSchemaViewModel, given this window, its DataContext.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Lists the database's tables; see <see cref="DatabaseSchemaViewModel"/>.
    /// </summary>
    public class DatabaseShemaDialog : Window
    {
        public DatabaseShemaDialog()
        {
            Title = "Database Schema";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Add...", "AddCommand", "Modify...", "ModifyCommand", "Rename", "RenameCommand", "Delete", "DeleteCommand", "Close", "CloseCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexDatabase);
            this.LocalizeWindow();
            DataContext = new DatabaseSchemaViewModel(this);
        }
    }
}
