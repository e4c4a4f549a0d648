using System.Windows;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// The capture window of the record editor; the capture itself is the host's, reached through
    /// DatabaseEditorViewModel.CaptureImage.
    /// </summary>
    public class CaptureImage : Window
    {
        public CaptureImage()
        {
            Title = "Capture Image";
            SizeToContent = SizeToContent.WidthAndHeight;
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
        }
    }
}
