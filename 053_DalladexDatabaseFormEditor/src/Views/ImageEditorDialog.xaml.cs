using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.Database.FormEditor.Controls.CroppingCanvas;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Interaction logic for ImageEditorDialog.xaml
    /// </summary>
    public partial class ImageEditorDialog
    {
        /// <summary>
        /// declair varibles
        /// </summary> 
        private CroppingAdorner _clp;
        private FrameworkElement _felCur;
        private Brush _brOriginal;

        /// <summary>
        /// Properties
        /// </summary>
        public ImageEditorViewModel ImageEditorViewModel { get; set; }

        public BitmapSource FinalImage { get; set; }

        public BitmapImage OriginalImage { get; set; }

        public ImageEditorDialog(BitmapImage bitmapImage)
        {
            // The view model is created before InitializeComponent so it exists when the Close
            // handler is attached and DataContext is set.
            ImageEditorViewModel = new ImageEditorViewModel(this);
            ImageEditorViewModel.Close += ImageEditorViewModel_Close;
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Application);
            DataContext = ImageEditorViewModel;
            imgChurch.Source = bitmapImage;
            OriginalImage = bitmapImage;
        }

        /// <summary>
        /// Remove crop tool from the current imqge
        /// </summary>
        private void RemoveCropFromCur()
        {
            // Uses the element the adorner was last added to, so this must run before _felCur is
            // replaced.
            var layer = AdornerLayer.GetAdornerLayer(_felCur);
            layer.Remove(_clp);
        }

        /// <summary>
        /// add crop tool on image
        /// </summary>
        /// <param name="fel"></param>
        private void AddCropToElement(FrameworkElement fel)
        {
            // delete the previous crop tool
            if (_felCur != null)
            {
                RemoveCropFromCur();
            }

            // get default location for crop tool
            Rect r = new Rect(0, 0, fel.ActualWidth * .5, fel.ActualHeight);

            // add the crop tool to the new control
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(fel);
            _clp = new CroppingAdorner(fel, r);
            layer.Add(_clp);

            // display cropped image in the viewer
            imgCrop.Source = _clp.BpsCrop();

            // hook up an event handler for when cropping changes
            _clp.CropChanged += CropChanged;

            // save the element to which the adorner was applied
            _felCur = fel;

            // set the clipping color
            SetClipColorGrey();
        }

        /// <summary>
        /// window loaded event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // set crop image as the original image
            imgCrop.Source = OriginalImage;
        }

        /// <summary>
        /// refresh crop image
        /// </summary>
        private void RefreshCropImage()
        {
            // Nothing to refresh until the crop tool has been added.
            if (_clp != null)
            {
                var rect = _clp.ClippingRectangle;
                imgCrop.Source = _clp.BpsCrop();
                ImageEditorViewModel.RefreshValues(rect);
            }
        }

        /// <summary>
        /// cropping changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rea"></param>
        private void CropChanged(object sender, RoutedEventArgs rea)
        {
            RefreshCropImage();
        }

        /// <summary>
        /// sets the clip color to grey
        /// </summary>
        private void SetClipColorGrey()
        {
            if (_clp != null)
            {
                // Colors.Black is a struct, so setting A changes only this copy; 110 of 255 gives
                // a shade of about 43% opacity over the image.
                var brush = Colors.Black;
                brush.A = 110;
                _clp.Fill = new SolidColorBrush(brush);
            }
        }

        /// <summary>
        /// sets the final image
        /// </summary>
        private void SetFinalImage()
        {
            if (ImageEditorViewModel.CropImage)
            {
                // Only valid after cropping was turned on, since _clp stays null until the crop
                // tool is first added.
                FinalImage = _clp.BpsCrop();
            }
            else
            {
                // When cropping is off the untouched source bitmap is returned, so FinalImage can
                // be the same object passed into the constructor.
                FinalImage = OriginalImage;
            }
        }

        /// <summary>
        /// is cropped or not
        /// </summary>
        /// <param name="isCroped"></param>
        public void IsCroped(bool isCroped)
        {
            if (isCroped)
            {
                // Adding the tool shows a crop preview, and the refresh then passes the clip
                // rectangle on to the view model.
                AddCropToElement(imgChurch);
                RefreshCropImage();
            }
            else
            {
                // Assumes a crop tool was added earlier; with no prior crop, _felCur and _clp are
                // still null.
                RemoveCropFromCur();
                imgCrop.Source = OriginalImage;
            }
        }

        /// <summary>
        /// sets the height an width ratio when IsLockRation = true
        /// </summary>
        /// <param name="isLockRatio"></param>
        public void IsLockRationChanged(bool isLockRatio)
        {
            // Width / Height is the ratio held while locked; a zero Height in the view model gives
            // the ratio no finite value. Needs the crop tool to exist first.
            _clp.SetMode(isLockRatio, ImageEditorViewModel.Width / ImageEditorViewModel.Height);
        }

        /// <summary>
        /// close event handler for the view model
        /// </summary>
        private void ImageEditorViewModel_Close()
        {
            // FinalImage is set only when OK was pressed; on cancel it keeps its previous value,
            // null for a fresh dialog.
            if (ImageEditorViewModel.IsOkPressed)
            {
                SetFinalImage();
                Close();
            }
            else
            {
                Close();
            }
        }
    }
}
