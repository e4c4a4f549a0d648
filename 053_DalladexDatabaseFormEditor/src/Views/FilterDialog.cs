using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Builds a record filter; see <see cref="FilterDialogViewModel"/>.
    /// </summary>
    public class FilterDialog : Window
    {
        public FilterDialog()
        {
            Title = "Filter";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Store...", "StroreFilterCommand", "Load...", "LoadFilterCommand", "Clear", "ClearFilterCommand", "OK", "OKCommand", "Cancel", "CancelCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
            DataContext = new FilterDialogViewModel(this);
        }
    }
}
