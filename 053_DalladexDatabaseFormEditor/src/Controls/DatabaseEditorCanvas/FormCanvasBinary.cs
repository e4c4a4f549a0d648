/*
 * Shows an image column as a labelled frame. Inside an EditRecordCanvas it also lets the user pick
 * an image file, edit it in ImageEditorDialog and store the result as JPEG bytes. The constructor
 * styles the label and builds the layout through DrawForm. For an existing record it then loads
 * the stored bitmap by id and column name. Browsing opens a file dialog and then the editor
 * dialog; when the editor closes with OK, SetImage shows the image and fills ImageBytes.
 */
namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
    using Dalladex.Database.FormEditor.Models.DataAcess;
    using Dalladex.Database.FormEditor.Views;

    using Xceed.Wpf.Toolkit;
    using WinForms = System.Windows.Forms;

    internal class FormCanvasBinary : FormCanvasBase
    {
        private readonly Canvas _parentCanvas;
        private Rectangle _binaryFieldRecatangle;
        private DropDownButton _changeImageLocationCombobox;
        private ImageEditorDialog _imageEditorDialog;
        private Image _image;

        public FormCanvasBinary(Canvas parentCanvas, ColumnData columnData, string id, bool isNewCanvas)
            : base(columnData)
        {
            ColumnNameTextBlock = new TextBlock();
            _parentCanvas = parentCanvas;

            // The font size of 18 set here does not last, because DrawForm later sets FontSize to
            // 15; only the weight and style chosen here remain. Italic is drawn as Oblique.
            switch (ColumnData.FontStyle)
            {
                case "Bold":
                    ColumnNameTextBlock = new TextBlock {
                        FontSize = 18, 
                        Text = ColumnData.ColumnName, 
                        FontStyle = FontStyles.Normal,
                        FontWeight = FontWeights.Bold
                    };
                    break;
                case "Italic":
                    ColumnNameTextBlock = new TextBlock {
                        FontSize = 18, 
                        Text = ColumnData.ColumnName, 
                        FontStyle = FontStyles.Oblique
                    };
                    break;
                default:
                    ColumnNameTextBlock = new TextBlock {
                        FontSize = 18, 
                        Text = ColumnData.ColumnName,
                        FontStyle = FontStyles.Normal
                    };
                    break;
            }

            DrawForm();

            if (!isNewCanvas)
            {
                BitmapImage bitmapImage = DataAdapter.GetImage(id, ColumnData.ActualColumnName);
                // The bitmap is shown only when its CacheOption is OnLoad; any other bitmap that
                // comes back leaves the image empty.
                if (bitmapImage.CacheOption == BitmapCacheOption.OnLoad)
                {
                    _image.Source = bitmapImage;
                }
            }
        }

        protected void DrawForm()
        {
            ColumnNameTextBlock.Text = ColumnData.ColumnName;
            ColumnNameTextBlock.FontSize = 15;

            if (ColumnData.ColumnNameFontColor != null)
            {
                ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
            }

            SetLeft(ColumnNameTextBlock, 2);
            SetTop(ColumnNameTextBlock, 2);

            // The top 25 units hold the column name, and the frame and image fill the rest. For
            // example, Height 150 gives a 125-tall image placed at top 25 that ends at 150.
            _binaryFieldRecatangle = new Rectangle
            {
                Stroke = Brushes.Black,
                Height = ColumnData.Height - 25,
                Width = ColumnData.Width
            };

            _image = new Image
            {
                Height = ColumnData.Height - 25,
                Width = ColumnData.Width
            };

            BackgroundRectangle = new Rectangle
            {
                Width = ColumnData.Width,
                Height = ColumnData.Height
            };

            if (ColumnData.ColumnNameBackground != null)
            {
                BackgroundRectangle.Fill = new BrushConverter().ConvertFromString(ColumnData.ColumnNameBackground) as SolidColorBrush;
            }

            SetTop(_binaryFieldRecatangle, 25);
            SetTop(_image, 25);
            // Children added later draw above earlier ones, so the background goes first and the
            // image sits over the frame.
            Children.Add(BackgroundRectangle);
            Children.Add(ColumnNameTextBlock);
            Children.Add(_binaryFieldRecatangle);
            Children.Add(_image);

            // Only an EditRecordCanvas parent gets the "..." menu, so on any other canvas the
            // image cannot be changed from this control.
            if (_parentCanvas is EditRecordCanvas)
            {
                _changeImageLocationCombobox = new DropDownButton
                {
                    Width = 16, Height = 20
                };

                // Places the 16-wide button near the right edge, with its right side 4 units
                // inside the column width.
                SetLeft(_changeImageLocationCombobox, ColumnData.Width - 20);

                _changeImageLocationCombobox.DropDown = new ContextMenu();
                _changeImageLocationCombobox.Content = "...";

                var menuBrowse = new MenuItem
                {
                    Header = "Browse..."
                };

                menuBrowse.Click += menuBrowse_Click;
                _changeImageLocationCombobox.DropDown.Items.Add(menuBrowse);
                Children.Add(_changeImageLocationCombobox);
            }
        }

        private void menuBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var fileDialog = new WinForms.OpenFileDialog
                {
                    Filter = "Image Files(*.jpg; *.jpeg; *.gif; *.bmp)|*.jpg; *.jpeg; *.gif; *.bmp"
                };

                if (fileDialog.ShowDialog() == WinForms.DialogResult.OK)
                {
                    // The BitmapImage loads from the chosen path, so a file that fails to load
                    // throws inside the try.
                    _imageEditorDialog = new ImageEditorDialog(new BitmapImage(new Uri(fileDialog.FileName)))
                                         {
                                             ShowInTaskbar = false
                    };

                    _imageEditorDialog.Closed += _imageEditorDialog_Closed;
                    _imageEditorDialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                // Every failure ends up as this ApplicationException, including one raised from
                // the editor's Closed handler while ShowDialog runs. The original exception is not
                // kept as its inner exception.
                throw new ApplicationException("Failed loading image");
            }
        }

        private void _imageEditorDialog_Closed(object sender, EventArgs e)
        {
            // Closing the editor in any other way leaves the current image and ImageBytes
            // unchanged.
            if (_imageEditorDialog.ImageEditorViewModel.IsOkPressed)
            {
                SetImage(_imageEditorDialog.FinalImage);
            }
        }

        public void SetImage(BitmapSource source)
        {
            _image.Source = source;
            // Every format is re-encoded as JPEG, which has no transparency, so a GIF loses its
            // transparent areas. Quality 100 keeps compression loss as low as the encoder allows.
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.QualityLevel = 100;
            // ImageBytes is cleared first, so if encoding throws it stays empty instead of holding
            // the previous image.
            ImageBytes = new byte[0];
            
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                ImageBytes = stream.ToArray();
                stream.Close();
            }
        }
    }
}
