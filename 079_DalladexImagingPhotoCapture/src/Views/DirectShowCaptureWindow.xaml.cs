/*
 * Dialog that hosts the capture control. InitializeDialog must run before ShowDialog so the
 * control gets its file and camera. Save stays disabled until a frame is captured, and Save or
 * Cancel sets DialogResult and hides the window.
 */
using System.Windows;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging.PhotoCapture.Views
{
    public partial class DirectShowCaptureWindow
    {

        public DirectShowCaptureWindow()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeWindow(this);

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Dalladex);
        }

        public void InitializeDialog(string imageTempFile, string cameraIndex)
        {
            DirectShowCaptureControl1.InitializeControl(imageTempFile, cameraIndex);
            ButtonSave.IsEnabled = false;

            // Removing before adding keeps a single subscription if InitializeDialog runs more
            // than once.
            DirectShowCaptureControl1.ImageCaptured -= OnImageCaptured;
            DirectShowCaptureControl1.ImageCaptured +=OnImageCaptured;
        }

        private void OnImageCaptured()
        {
            // The capture event may arrive on another thread, so the handler re-enters on the UI
            // thread before it changes the buttons.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new VoidNoValueDelegate(OnImageCaptured));
                return;
            }

            ButtonSave.IsEnabled = true;
            ButtonSave.IsDefault = true;
        }

        private void ButtonSaveClick(object sender, RoutedEventArgs e)
        {
            DirectShowCaptureControl1.SaveImage();

            DialogResult = true;
            
            Hide();
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Hide();
        }


    }
}
