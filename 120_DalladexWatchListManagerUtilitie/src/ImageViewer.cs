using System.Drawing;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    /// shows image in watchlist mini-viewer
    /// </summary>
    public partial class ImageViewer : Form
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ImageViewer()
        {
            InitializeComponent();

            // Localization runs after InitializeComponent, because the controls it translates must
            // already exist.
            UiLocalizationUtilities.LocalizeForm(this);

            this.Icon = DalladexResources.GetIcon(DalladexResources.Icons.DalladexSoftwareLogo);
        }

        /// <summary>
        /// sets the image
        /// </summary>
        /// <param name="image"></param>
        public void SetImage(Image image)
        {
            // The picture box uses Zoom, so the image is scaled to fit and keeps its aspect ratio.
            picImage.Image = image;
        }
    }
}
