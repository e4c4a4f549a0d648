/*
 * Builds a fixed-layout canvas for a binary column in the group editor. It holds a background
 * rectangle sized to the column, the column name at the top left, an outlined field rectangle
 * below it and a small combo box just past its right edge. The constructor picks the name block's
 * font style, then DrawForm lays everything out. DrawForm also adds an edit checkbox whose Checked
 * and Unchecked events route to AllowEditControls, which enables or disables the combo box; the
 * combo box starts disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas
{
    /// <summary>
    /// A subclass from <see cref="GroupFormCanvasBase"/> that creates a Cavas with a rectangle representing a binary field.
    /// </summary>
    internal class GroupEditFormBinary : GroupFormCanvasBase
    {
        #region Instance Variables
        /// <summary>
        /// Outlined box standing in for the binary value; its top position is also reused for the
        /// edit checkbox.
        /// </summary>
        private System.Windows.Shapes.Rectangle _binaryFieldRecatangle;

        /// <summary>
        /// Must exist before AllowEditControls is called, which DrawForm ensures by creating it
        /// before that call.
        /// </summary>
        private ComboBox _changeImageLocationCombobox;
        #endregion
        #region Constructor

        public GroupEditFormBinary(ColumnData columnData) : base(columnData)
        {
            ColumnNameTextBlock = new TextBlock();
            // Only the exact strings "Bold" and "Italic" change the look: Bold sets a bold weight
            // and Italic an oblique style, while any other value, null included, gives a normal
            // block. The size of 18 set here is replaced by 15 in DrawForm.
            switch (ColumnData.FontStyle)
            {
                case "Bold":
                    ColumnNameTextBlock = new TextBlock { FontSize = 18, Text = ColumnData.ColumnName, FontStyle = FontStyles.Normal, FontWeight = FontWeights.Bold };

                    break;
                case "Italic":
                    ColumnNameTextBlock = new TextBlock { FontSize = 18, Text = ColumnData.ColumnName, FontStyle = FontStyles.Oblique };

                    break;
                default:
                    ColumnNameTextBlock = new TextBlock { FontSize = 18, Text = ColumnData.ColumnName, FontStyle = FontStyles.Normal };

                    break;
            }

            DrawForm();
        }

        #endregion

        #region Methods

        protected void DrawForm()
        {
            ColumnNameTextBlock.Text = ColumnData.ColumnName;
            ColumnNameTextBlock.FontSize = 15;
            if (ColumnData.ColumnNameFontColor != null)
            {
                ColumnNameTextBlock.Foreground = (new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush);
            }


            Canvas.SetLeft(ColumnNameTextBlock, 2);
            Canvas.SetTop(ColumnNameTextBlock, 2);


            // The field sits 13 pixels in and 25 down, and shrinking it by those amounts makes it
            // end exactly at the column's width and height; a 200 by 100 column gives a 187 by 75
            // field spanning x 13 to 200 and y 25 to 100.
            _binaryFieldRecatangle = new System.Windows.Shapes.Rectangle()
            {
                Stroke = Brushes.Black,
                Height = ColumnData.Height - 25,
                Width = ColumnData.Width - 13
            };



            BackgroundRectangle = new System.Windows.Shapes.Rectangle()
            {
                Width = ColumnData.Width,
                Height = ColumnData.Height
            };
            Canvas.SetLeft(_binaryFieldRecatangle, 13);
            if (ColumnData.ColumnNameBackground != null)
            {
                BackgroundRectangle.Fill = (new BrushConverter().ConvertFromString(ColumnData.ColumnNameBackground) as SolidColorBrush);
            }

            Canvas.SetTop(_binaryFieldRecatangle, 25);



            // The background is added first so it is drawn beneath the name and the field.
            Children.Add(BackgroundRectangle);
            Children.Add(ColumnNameTextBlock);
            Children.Add(_binaryFieldRecatangle);

            _changeImageLocationCombobox = new ComboBox()
            {
                Width = 18,
                Height = 20
            };

            // Placed 2 pixels past the column's right edge, level with the field's top.
            Canvas.SetLeft(_changeImageLocationCombobox, ColumnData.Width + 2);
            Canvas.SetTop(_changeImageLocationCombobox, 25);
            Children.Add(_changeImageLocationCombobox);
            //Method call to allow the checkbox to control the entry boxes

            AllowEditControls(false);

            AllowEditCheckBox = new CheckBox();
            AllowEditCheckBox.Checked += AllowEditCheckBox_Checked;
            AllowEditCheckBox.Unchecked += AllowEditCheckBox_Unchecked;
            // No left is set, so the checkbox sits at the canvas's left edge in the 13-pixel
            // margin beside the field, at the field's top of 25.
            Canvas.SetTop(AllowEditCheckBox, Canvas.GetTop(_binaryFieldRecatangle));

            Children.Add(AllowEditCheckBox);
        }

        private void AllowEditCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            AllowEditControls(false);
        }

        private void AllowEditCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            AllowEditControls(true);
        }

        /// <summary>
        /// OVERRIDDEN - Can be used to control the comboBox which holds the image locations
        /// </summary>
        /// <param name="checkBoxStatus"></param>
        public sealed override void AllowEditControls(bool checkBoxStatus)
        {
            _changeImageLocationCombobox.IsEnabled = checkBoxStatus;
        }
        #endregion
    }
}
