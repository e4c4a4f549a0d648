using System.Windows;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// The find window of the record editor; the search itself runs from the editor's search box.
    /// </summary>
    public class FindDialog : Window
    {
        public FindDialog()
        {
            Title = "Find";
            SizeToContent = SizeToContent.WidthAndHeight;
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
        }
    }
}
