/*
 * Lays out a read-only image path column in the group editor: a text box showing the stored path,
 * an outlined rectangle marking where the image goes and a small combo box at the top right. The
 * constructor stores the path as FormData and calls DrawForm, which hands the text box to the base
 * drawing routine, styles it and then builds the rectangle and combo box. AllowEditControls
 * toggles only the combo box.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas
{
    /// <summary>
    /// A subclass from <see cref="GroupFormCanvasBase"/> that creates a Cavas with two dataRow TextBlocks.
    ///             As well as one of two types of boxes to represent visually what binary files are in the DB.
    /// </summary>
    internal class GroupEditFormImagePath : GroupFormCanvasBase
    {
        #region Instance Variables

        private readonly TextBox _dataTextBox;
        private System.Windows.Shapes.Rectangle _imageRectangle;

        private ComboBox _changeImageLocationCombobox;


        #endregion

        #region Constructor

        public GroupEditFormImagePath(ColumnData columnData, string dataField) : base(columnData)
        {
            ColumnData = columnData;
            FormData = dataField;
            ColumnNameTextBlock = new TextBlock();
            // Read-only throughout; edit mode does not change it.
            _dataTextBox = new TextBox { Text = FormData, IsReadOnly = true };

            DrawForm();
        }

        #endregion
        #region Methods

        /// <summary>
        /// OVERRIDDEN - Enables or disables imagePath controls with a passed in bool
        /// </summary>
        public override void AllowEditControls(bool checkBoxStatus)
        {
            // Relies on DrawImageRectangle having created the combo box, which DrawForm does
            // during construction.
            _changeImageLocationCombobox.IsEnabled = checkBoxStatus;
        }

        protected void DrawForm()
        {
            DrawTextDataControls(_dataTextBox);
            SetDataTextBlock();
            DrawImageRectangle();
        }

        public void SetDataTextBlock()
        {
            _dataTextBox.Height = 25;
            _dataTextBox.FontSize = 15;
            SetFontStyle(_dataTextBox, ColumnData.DataFontStyle);
        }

        /// <summary>
        /// Sets the image rectangle which visually indentifys the imagePath location
        /// </summary>
        public void DrawImageRectangle()
        {
            _imageRectangle = new System.Windows.Shapes.Rectangle()
            {
                Height = ColumnData.Height - 50,
                Stroke = Brushes.Black
            };

            // The position style picks the layout, and the rectangle height is always the column
            // height less 50. "Above" and "Bellow" (spelled as compared) span the full width at
            // top 50 or 25. Any other value leaves 150 pixels on the left, so a 400-wide column
            // gets a 250-wide rectangle from x 150 to 400.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    _imageRectangle.Width = ColumnData.Width;
                    Canvas.SetTop(_imageRectangle, 50);
                    break;
                case "Bellow":
                    _imageRectangle.Width = ColumnData.Width;
                    Canvas.SetTop(_imageRectangle, 25);
                    break;
                default:
                    _imageRectangle.Width = ColumnData.Width - 150;
                    Canvas.SetTop(_imageRectangle, 25);
                    Canvas.SetLeft(_imageRectangle, 150);
                    break;
            }

            Children.Add(_imageRectangle);

            _changeImageLocationCombobox = new ComboBox()
            {
                Width = 18,
                Height = 22
            };

            // Left is width less 20 with no top set, so with its width of 18 it sits at the top
            // edge, ending 2 pixels inside the right side.
            Canvas.SetLeft(_changeImageLocationCombobox, ColumnData.Width - 20);
            Children.Add(_changeImageLocationCombobox);
        }
        #endregion
    }
}
