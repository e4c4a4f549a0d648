/*
 * Builds the add-field window in code with foreground, background, OK and Cancel buttons bound by
 * command name. It then creates the AddNewFieldViewModel with this window and keeps it in a public
 * property, so the code that opened the dialog can read the view model after it closes.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Adds a field of its own to the layout; see <see cref="AddNewFieldViewModel"/>.
    /// </summary>
    public class AddNewFieldDialog : Window
    {
        public AddNewFieldViewModel AddNewFieldViewModel { get; private set; }

        public AddNewFieldDialog()
        {
            Title = "Add Field";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Foreground...", "SetForegroundCommand", "Background...", "SetBackgrounCommand", "OK", "OKCommand", "Cancel", "CancelCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
            AddNewFieldViewModel = new AddNewFieldViewModel(this);
            DataContext = AddNewFieldViewModel;
        }
    }
}
