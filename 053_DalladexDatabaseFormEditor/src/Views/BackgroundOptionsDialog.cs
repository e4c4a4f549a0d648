/*
 * Builds the background options window in code with OK and Cancel buttons bound by command name.
 * It creates a BackgroundOptionsViewModel that receives this window and exposes it publicly, so
 * the code that showed the dialog can read the view model afterwards.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Chooses the form background; see <see cref="BackgroundOptionsViewModel"/>.
    /// </summary>
    public class BackgroundOptionsDialog : Window
    {
        public BackgroundOptionsViewModel BackgroundOptionsViewModel { get; private set; }

        public BackgroundOptionsDialog()
        {
            Title = "Background Options";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("OK", "OkCommand", "Cancel", "CancelCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
            BackgroundOptionsViewModel = new BackgroundOptionsViewModel(this);
            DataContext = BackgroundOptionsViewModel;
        }
    }
}
