/*
 * Builds one column's edit form on a WPF canvas from a ColumnData description: a background
 * rectangle, a column-name label, one data control or a date/time group, and an "allow edit" check
 * box. The constructor sets up the rectangle and check box. A caller then runs one Draw method to
 * lay out the label and controls for the column's PositionStyle ("Above", "Left", "Bellow" or
 * anything else). Toggling the check box calls the subclass's AllowEditControls. Each Draw method
 * adds AllowEditCheckBox to Children, and WPF rejects adding an element that already has a parent,
 * so only one Draw method can run per instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Xceed.Wpf.Toolkit;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base
{
    /// <summary>
    /// Subclasses supply AllowEditControls and may override GetData and GetDateTime. The
    /// positioning methods called without a prefix (SetLeft, SetTop, SetRight, GetLeft, GetTop) are
    /// Canvas's static attached-property helpers, inherited by this class.
    /// </summary>
    internal abstract class GroupFormCanvasBase : Canvas
    {
        /// <summary>
        /// Fills the whole column area and is the first child added, so every later child is drawn
        /// on top of it.
        /// </summary>
        protected Rectangle BackgroundRectangle;
        protected DatabaseGroupEditorCanvas GroupEditorCanavas;
        /// <summary>
        /// Called with true when the check box is checked and false when it is unchecked, so
        /// subclasses can enable or disable their data controls.
        /// </summary>
        public abstract void AllowEditControls(bool checkBoxStatus);

        /// <summary>
        /// Supplies the layout sizes, colour strings, position and format styles that every drawing
        /// method reads, so it must be set before any of them runs.
        /// </summary>
        public ColumnData ColumnData { get; set; }
        /// <summary>
        /// Holds the column's current value as text. The Yes/No boolean drop-down rewrites it, and
        /// the base GetData returns it as stored.
        /// </summary>
        public string FormData { get; set; }
        /// <summary>
        /// Replaced by a new TextBlock each time DrawColumnNameTextBlock runs, so any reference
        /// taken before that call points to the old block.
        /// </summary>
        public TextBlock ColumnNameTextBlock { get; set; }
        public CheckBox AllowEditCheckBox { get; set; }

        /// <summary>
        /// Sizes the background to the column's Width and Height. A ColumnNameBackground string is
        /// parsed with BrushConverter, for example "#FFEEEEEE" or "LightGray".
        /// </summary>
        protected GroupFormCanvasBase(ColumnData columnData)
        {
            ColumnData = columnData;
            BackgroundRectangle = new Rectangle
            {
                Width = ColumnData.Width,
                Height = ColumnData.Height
            };

            // With no colour string the Fill stays unset, so the rectangle draws nothing and the
            // canvas behind it shows through.
            if (ColumnData.ColumnNameBackground != null)
            {
                BackgroundRectangle.Fill = new BrushConverter().ConvertFromString(ColumnData.ColumnNameBackground) as SolidColorBrush;
            }
            Children.Add(BackgroundRectangle);

            // The check box is created and wired here but placed only by a Draw method, which puts
            // it 13 units left of the data control.
            AllowEditCheckBox = new CheckBox();

            AllowEditCheckBox.Checked += AllowEditCheckBox_Checked;
            AllowEditCheckBox.Unchecked += AllowEditCheckBox_Unchecked;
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
        /// Returns FormData as stored, including a "Yes"/"No" value written by the boolean
        /// drop-down.
        /// </summary>
        public virtual string GetData()
        {
            return FormData;
        }

        /// <summary>
        /// Returns the default DateTime value (DateTime.MinValue) unless a subclass overrides it.
        /// </summary>
        public virtual DateTime GetDateTime()
        {
            return new DateTime();
        }

        /// <summary>
        /// A null data string leaves the text block's existing Text unchanged. Style names must
        /// match exactly, and "Capitalize" or any unknown style shows the data as given.
        /// </summary>
        protected void SetDataTextBlockStyle(TextBlock textBlock, string textFormatStyle, string data)
        {
            if (data != null)
            {
                switch (textFormatStyle)
                {
                    case "Capitalize":
                        textBlock.Text = data;
                        break;
                    case "All Uppercase":
                        textBlock.Text = data.ToUpper();
                        break;
                    case "All Lowercase":
                        textBlock.Text = data.ToLower();
                        break;
                    // Trims the value and then emits one asterisk per remaining character, so "
                    // abc " becomes "***" and the masked length matches the trimmed value.
                    case "Masked":
                        textBlock.Text = data.Trim()
                            .Aggregate("", (current, item) => current + ("*"));

                        break;
                    default:
                        textBlock.Text = data;
                        break;
                }
            }
        }

        /// <summary>
        /// Only one style is applied per call. "Bold" sets FontWeight and leaves FontStyle alone.
        /// Any other value resets FontStyle to Normal but leaves an earlier Bold weight in place.
        /// </summary>
        protected void SetFontStyle(TextBlock textBlock, string fontStyle)
        {
            switch (fontStyle)
            {
                case "Bold":
                    textBlock.FontWeight = FontWeights.Bold;
                    break;
                case "Italic":
                    textBlock.FontStyle = FontStyles.Italic;
                    break;
                default:
                    textBlock.FontStyle = FontStyles.Normal;
                    break;
            }
        }

        /// <summary>
        /// The same style switch as the TextBlock overload, but it first sets the text colour from
        /// DataRowFontColor on every call.
        /// </summary>
        protected void SetFontStyle(TextBox textBox, string fontStyle)
        {
            textBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;
            switch (fontStyle)
            {
                case "Bold":
                    textBox.FontWeight = FontWeights.Bold;
                    break;
                case "Italic":
                    textBox.FontStyle = FontStyles.Italic;
                    break;
                default:
                    textBox.FontStyle = FontStyles.Normal;
                    break;
            }
        }

        /// <summary>
        /// Applies one style name to both a text box and a combo box so the two parts of a paired
        /// control look the same.
        /// </summary>
        protected void SetFontStyle(TextBox textBox, ComboBox comboBox, string fontStyle)
        {
            switch (fontStyle)
            {
                case "Bold":
                    textBox.FontWeight = FontWeights.Bold;
                    comboBox.FontWeight = FontWeights.Bold;
                    break;
                case "Italic":
                    textBox.FontStyle = FontStyles.Italic;
                    comboBox.FontStyle = FontStyles.Italic;
                    break;
                default:
                    textBox.FontStyle = FontStyles.Normal;
                    comboBox.FontStyle = FontStyles.Normal;
                    break;
            }
        }

        /// <summary>
        /// Creates a fresh label at font size 18 rather than reusing the existing one. The Draw
        /// methods call it after setting Text and FontSize 15 on the previous block, so the new
        /// block keeps size 18.
        /// </summary>
        public void DrawColumnNameTextBlock()
        {
            ColumnNameTextBlock = new TextBlock
            {
                FontSize = 18,
                Text = ColumnData.ColumnName,
            };
            // Without a ColumnNameFontColor the label keeps the default foreground.
            if (ColumnData.ColumnNameFontColor != null)
            {
                ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
            }

            SetFontStyle(ColumnNameTextBlock, ColumnData.FontStyle);
        }

        /// <summary>
        /// Lays out a single text box under the label rules. "Above" and "Bellow" indent the box to
        /// x=13 and make it Width-13 wide. "Left" and the default put it at x=163 and make it
        /// Width-163 wide, so a 400-wide column gives 237.
        /// </summary>
        public void DrawTextDataControls(TextBox dataTextBox)
        {
            // Reads ColumnNameTextBlock before DrawColumnNameTextBlock replaces it, so a label
            // must already exist when this runs.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    // These positions land on the block that DrawColumnNameTextBlock then
                    // replaces, so the new block is added without them.
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();

                    dataTextBox.Width = ColumnData.Width - 13;
                    Children.Add(ColumnNameTextBlock);

                    // Top 25 leaves room for the label row drawn above the box.
                    SetLeft(dataTextBox, 13);
                    SetTop(dataTextBox, 25);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();

                    // Positions set after DrawColumnNameTextBlock apply to the new label, which
                    // sits at (2,2). The box gets no Top, so it stays at the canvas top beside the
                    // label.
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);

                    dataTextBox.Width = ColumnData.Width - 163;
                    SetLeft(dataTextBox, 163);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    dataTextBox.Width = ColumnData.Width - 13;
                    // For an "Image Path" column the label moves to 30 units above the bottom
                    // edge. Otherwise it sits at y=25 and the box stays at the top, so the label
                    // sits below the box.
                    if (ColumnData.CurrentFormat != "Image Path")
                    {
                        SetTop(ColumnNameTextBlock, 25);
                    }
                    else
                    {
                        SetTop(ColumnNameTextBlock, ColumnData.Height - 30);
                    }
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    SetLeft(dataTextBox, 13);
                    Children.Add(dataTextBox);

                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    // Right -140 puts the label's right edge 140 units beyond the canvas's right
                    // edge. No Left is set, so Right decides its horizontal position.
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);

                    dataTextBox.Width = ColumnData.Width - 163;
                    SetLeft(dataTextBox, 163);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
            }

            // The check box sits 13 units left of the data box: x=0 for boxes at 13 and x=150 for
            // boxes at 163. Where the box has no Top set, GetTop returns NaN, which Canvas treats
            // as unset, so the check box goes to the top.
            SetLeft(AllowEditCheckBox, GetLeft(dataTextBox) - 13);
            SetTop(AllowEditCheckBox, GetTop(dataTextBox));
            Children.Add(AllowEditCheckBox);
        }

        /// <summary>
        /// Fills a drop-down, either from a named list or with boolean choices, and then lays it
        /// out with the same label positions and widths as the text-box overload.
        /// </summary>
        public void DrawTextDataControls(ComboBox dropDownComboBox, bool isBoolean)
        {
            List<string> strings = new List<string>();
            ObservableCollection<DropDownListData> list = new ObservableCollection<DropDownListData>();
            foreach (DropDownListData dropDownListData in list)
            {
                if (dropDownListData.ListName == ColumnData.DropDownListName)
                {
                    strings = dropDownListData.Items;
                    if (dropDownListData.AllowNonListEntries)
                    {
                        dropDownComboBox.IsEditable = true;
                    }
                }
            }

            // Non-boolean columns take their items from the list gathered above and select the
            // entry equal to FormData.
            if (!isBoolean)
            {
                dropDownComboBox.ItemsSource = strings;

                // The loop does not stop at the first match, so if FormData appears twice the
                // later index is the one left selected. With no match, SelectedIndex is not
                // changed.
                for (int i = 0; i < strings.Count; i++)
                {
                    if (strings[i] == FormData)
                    {
                        dropDownComboBox.SelectedIndex = i;
                    }
                }
            }
            else
            {
                // Each boolean list starts with an empty item for "no value". In Yes/No mode a
                // stored "True" or "False" is converted and written back to FormData, so the base
                // GetData afterwards returns "Yes" or "No".
                if (ColumnData.BooleanFormatStyle == "Yes/No")
                {
                    dropDownComboBox.ItemsSource = new List<string>() { "", "Yes", "No" };
                    if (FormData == "True")
                    {
                        FormData = "Yes";
                    }
                    if (FormData == "False")
                    {
                        FormData = "No";
                    }
                    dropDownComboBox.SelectedItem = FormData;
                }
                else
                {
                    // Any BooleanFormatStyle other than exactly "Yes/No" uses True/False items,
                    // and FormData is matched as stored.
                    dropDownComboBox.ItemsSource = new List<string>() { "", "True", "False" };

                    dropDownComboBox.SelectedItem = FormData;
                }
            }

            // Same label placement and widths as the text-box overload, but the drop-down gets no
            // background colour here.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    dropDownComboBox.Width = ColumnData.Width - 13;
                    SetLeft(dropDownComboBox, 13);
                    SetTop(dropDownComboBox, 25);
                    Children.Add(dropDownComboBox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);

                    dropDownComboBox.Width = ColumnData.Width - 163;
                    SetLeft(dropDownComboBox, 163);
                    Children.Add(dropDownComboBox);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    if (ColumnData.CurrentFormat != "Image Path")
                    {
                        SetTop(ColumnNameTextBlock, 25);
                    }
                    else
                    {
                        SetTop(ColumnNameTextBlock, ColumnData.Height - 30);
                    }
                    dropDownComboBox.Width = ColumnData.Width - 13;
                    SetLeft(dropDownComboBox, 13);
                    Children.Add(dropDownComboBox);

                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);

                    dropDownComboBox.Width = ColumnData.Width - 163;
                    SetLeft(dropDownComboBox, 163);
                    Children.Add(dropDownComboBox);
                    break;
            }

            // Places the check box 13 units left of the drop-down, using the same rules as for the
            // single text box.
            SetLeft(AllowEditCheckBox, GetLeft(dropDownComboBox) - 13);
            SetTop(AllowEditCheckBox, GetTop(dropDownComboBox));
            Children.Add(AllowEditCheckBox);
        }

        /// <summary>
        /// Colours the text box and combo box from the data-row colour strings, then picks one
        /// date/time layout. Both or neither of IsDateAvailable and IsTimeAvailable gives the full
        /// text box, button and combo box. Date only gives the text box and button. Time only gives
        /// the combo box alone. Exactly one of the three branches matches, so the check box is
        /// added once.
        /// </summary>
        public void DrawTextDataControls(TextBox dataTextBox, ComboBox dataComboBox, Button button)
        {
            dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
            dataTextBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;

            dataComboBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
            dataComboBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;

            if ((ColumnData.IsTimeAvailable && ColumnData.IsDateAvailable) || (!ColumnData.IsTimeAvailable && !ColumnData.IsDateAvailable))
            {
                DrawDateTimeForm(dataTextBox, dataComboBox, button);
            }

            if (ColumnData.IsDateAvailable && !ColumnData.IsTimeAvailable)
            {
                DrawDateTimeForm(dataTextBox, button);
            }

            if (!ColumnData.IsDateAvailable && ColumnData.IsTimeAvailable)
            {
                DrawDateTimeForm(dataComboBox);
            }
        }

        /// <summary>
        /// Widths subtract the button's and combo box's Width, so both need explicit widths. An
        /// unset WPF Width is NaN, which would make the text box width NaN as well.
        /// </summary>
        public void DrawDateTimeForm(TextBox dataTextBox, ComboBox datacombobox, Button button)
        {
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    // With Width 400, a combo box of 80 and a button of 30, the text box is
                    // 400-80-30-13 = 277 wide at x=13. The button goes at x=277 and the combo box
                    // at x=307, all at half the column height.
                    dataTextBox.Width = ColumnData.Width - datacombobox.Width - button.Width - 13;
                    SetTop(dataTextBox, ColumnData.Height / 2);
                    SetLeft(dataTextBox, 13);
                    Children.Add(dataTextBox);

                    SetTop(button, ColumnData.Height / 2);
                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);

                    SetLeft(datacombobox, (dataTextBox.Width + button.Width));
                    SetTop(datacombobox, ColumnData.Height / 2);
                    Children.Add(datacombobox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);

                    // Columns 230 wide or narrower show only the text box, and the button and
                    // combo box are never added to the canvas.
                    if (ColumnData.Width > 230)
                    {
                        // Equal to Width-163-combo-button. With Width 500, combo 80 and button 30
                        // the box is 227 wide at x=163, the button at x=377 and the combo box at
                        // x=407.
                        dataTextBox.Width = ColumnData.Width - 150 - datacombobox.Width - button.Width - 13;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);

                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);

                        SetLeft(datacombobox, (dataTextBox.Width + button.Width + 150));
                        Children.Add(datacombobox);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);
                    }
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    // In "Bellow" the label drops to half the column height, while the text box,
                    // button and combo box get no Top and stay at the canvas top.
                    dataTextBox.Width = ColumnData.Width - datacombobox.Width - button.Width - 13;
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
                    SetLeft(dataTextBox, 13);
                    Children.Add(dataTextBox);

                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);

                    SetLeft(datacombobox, (dataTextBox.Width + button.Width));
                    Children.Add(datacombobox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);

                    // Same widths and offsets as the "Left" case, with the label pinned from the
                    // right at -140.
                    if (ColumnData.Width > 230)
                    {
                        dataTextBox.Width = ColumnData.Width - 150 - datacombobox.Width - button.Width - 13;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);

                        SetLeft(datacombobox, (dataTextBox.Width + button.Width + 150));
                        Children.Add(datacombobox);

                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);
                    }

                    break;
            }

            // Anchors the check box to the text box, which is added in every branch, so it has a
            // position even when the button and combo box are left out.
            SetLeft(AllowEditCheckBox, GetLeft(dataTextBox) - 13);
            SetTop(AllowEditCheckBox, GetTop(dataTextBox));
            Children.Add(AllowEditCheckBox);
        }

        /// <summary>
        /// Date-only layout. Same rules as the full form, but only the button's width is
        /// subtracted, for example Width 400 with a 30-wide button gives a 357-wide box at x=13 in
        /// "Above".
        /// </summary>
        public void DrawDateTimeForm(TextBox dataTextBox, Button button)
        {
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    dataTextBox.Width = ColumnData.Width - button.Width - 13;
                    SetTop(dataTextBox, ColumnData.Height / 2);
                    SetLeft(dataTextBox, 13);
                    Children.Add(dataTextBox);

                    SetTop(button, ColumnData.Height / 2);
                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);

                    // Wide columns give the box Width-button-163, so with Width 500 and a 30-wide
                    // button it is 307 wide at x=163 and the button sits at x=457. Narrow columns
                    // drop the button.
                    if (ColumnData.Width > 230)
                    {
                        dataTextBox.Width = ColumnData.Width - button.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);

                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);
                    }
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);

                    // The label moves to half the column height while the box and button stay at
                    // the top.
                    dataTextBox.Width = ColumnData.Width - button.Width - 13;
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
                    SetLeft(dataTextBox, 13);
                    Children.Add(dataTextBox);

                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);

                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);

                    if (ColumnData.Width > 230)
                    {
                        dataTextBox.Width = ColumnData.Width - button.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);

                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 163;
                        SetLeft(dataTextBox, 163);
                        Children.Add(dataTextBox);
                    }

                    break;
            }

            // The check box follows the text box, which every branch adds.
            SetLeft(AllowEditCheckBox, GetLeft(dataTextBox) - 13);
            SetTop(AllowEditCheckBox, GetTop(dataTextBox));
            Children.Add(AllowEditCheckBox);
        }

        /// <summary>
        /// Time-only layout. The combo box keeps its own width, and only its position changes with
        /// PositionStyle.
        /// </summary>
        public void DrawDateTimeForm(ComboBox dataComboBox)
        {
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // "Above" puts the combo box at x=13, half the column height down.
                    SetTop(dataComboBox, ColumnData.Height / 2);
                    SetLeft(dataComboBox, 13);
                    Children.Add(dataComboBox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);
                    // "Left" and the default put the combo box at x=163 with no Top, so it sits at
                    // the top beside the label.
                    SetLeft(dataComboBox, 163);
                    Children.Add(dataComboBox);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // Set after the new label is created, so "Bellow" moves the label to half the
                    // column height while the combo box stays at the top.
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
                    SetLeft(dataComboBox, 13);
                    Children.Add(dataComboBox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);

                    SetLeft(dataComboBox, 163);
                    Children.Add(dataComboBox);
                    break;
            }

            // The check box goes 13 units left of the combo box, at x=0 or x=150 depending on the
            // branch.
            SetLeft(AllowEditCheckBox, GetLeft(dataComboBox) - 13);
            SetTop(AllowEditCheckBox, GetTop(dataComboBox));
            Children.Add(AllowEditCheckBox);
        }
    }
}
