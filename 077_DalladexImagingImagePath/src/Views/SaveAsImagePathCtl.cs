/*
 * Lets the user pick an image format, a compression level and a stored path, and maps localized
 * display names to enum values through two dictionaries. WriteValuesToUi loads an ImagePathOptions
 * into the controls, and ReadValuesFromUi builds a new one from them, with Tiff and Normal as
 * fallbacks for unmatched text. The compression controls are shown only while JPEG is selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Dalladex.UiLocalization;

namespace Dalladex.Imaging.ImagePath.Views
{
    public partial class SaveAsImagePathCtl : UserControl
    {
        /// <summary>
        /// Keys are the display strings shown in the combo boxes; values are the enums they stand
        /// for.
        /// </summary>
        private Dictionary<string, ImageSaveFormat> _imageFormatValues;
        private Dictionary<string, ImageSaveQuality> _imageQualityValues;
        
        public SaveAsImagePathCtl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it fills the combo boxes that method
            // creates.
            InitializeUi();
            UiLocalizationUtilities.LocalizeControl(this);
        }

        public void SetDatabaseColumns(IEnumerable<string> dbColumns)
        {
            imagePathSelector1.SetDbColumns(dbColumns);
        }

        public void WriteValuesToUi(ImagePathOptions imagePathOptions)
        {
            if (imagePathOptions == null) 
                return;

            // Values missing from the dictionaries leave the current selection unchanged.
            WriteValuesToImageFormat(imagePathOptions.FileType);
            WriteValuesToImageQuality(imagePathOptions.CompressionMethod);
            imagePathSelector1.SelectedPath = imagePathOptions.StoredPath;
        }

        /// <summary>
        /// Compression is read even while its combo box is hidden, so options for formats other
        /// than JPEG may carry any listed quality. Unknown or empty text becomes Normal.
        /// </summary>
        public ImagePathOptions ReadValuesFromUi()
        {
            return new ImagePathOptions
            {
                StoredPath = imagePathSelector1.SelectedPath,
                FileType = ReadImageSaveFormat(),
                CompressionMethod =
                    !string.IsNullOrEmpty(cbCompression.Text) && _imageQualityValues.ContainsKey(cbCompression.Text)
                    ? _imageQualityValues[cbCompression.Text]
                    : ImageSaveQuality.Normal
            };
        }
        
        private void InitializeUi()
        {
            // The format dictionary must be set before SelectedIndex changes below. That change
            // fires ImageFormatSelectedIndexChanged, which looks up the selected text here and
            // sets the initial visibility of the compression controls.
            _imageFormatValues = Dalladex.Imaging.Localization.GetImageSaveFormatsDictionary();

            cbImgFormat.Items.AddRange(_imageFormatValues.Keys.ToArray());
            if (cbImgFormat.Items.Count > 0)
                cbImgFormat.SelectedIndex = 0;

            _imageQualityValues = Dalladex.Imaging.Localization.GetImageSaveQualitiesDictionary();

            cbCompression.Items.AddRange(_imageQualityValues.Keys.ToArray());
            if (cbCompression.Items.Count > 0)
                cbCompression.SelectedIndex = 0;
        }
        
        private void WriteValuesToImageFormat(ImageSaveFormat format)
        {
            if (!_imageFormatValues.ContainsValue(format))
                return;

            // If several display names map to the same value, the first one in dictionary
            // enumeration order is selected.
            cbImgFormat.SelectedItem = _imageFormatValues.First(f => f.Value == format).Key;
        }

        private void WriteValuesToImageQuality(ImageSaveQuality quality)
        {
            if (!_imageQualityValues.ContainsValue(quality))
                return;

            cbCompression.SelectedItem = _imageQualityValues.First(f => f.Value == quality).Key;
        }
        
        private ImageSaveFormat ReadImageSaveFormat()
        {
            if (!string.IsNullOrEmpty(cbImgFormat.Text) && _imageFormatValues.ContainsKey(cbImgFormat.Text))
                return _imageFormatValues[cbImgFormat.Text];
            
            return ImageSaveFormat.Tiff;
        }

        private void ImageFormatSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var imageSaveFormat = ReadImageSaveFormat();
            
            // Matches GetVerifiedCompressionMethod, which ignores compression for formats other
            // than JPEG.
            if (imageSaveFormat == ImageSaveFormat.Jpeg)
            {
                lblCompression.Visible = true;
                cbCompression.Visible = true;
            }
            else
            {
                lblCompression.Visible = false;
                cbCompression.Visible = false;
            }
        }
    }
}
