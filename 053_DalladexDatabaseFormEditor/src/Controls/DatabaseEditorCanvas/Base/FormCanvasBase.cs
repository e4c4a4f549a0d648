/*
 * Builds the WPF layout for one database column on a Canvas, driven entirely by the settings in
 * ColumnData. The constructor stores ColumnData and adds a background rectangle. A subclass then
 * calls one of the DrawTextDataControls or DrawDateTimeForm overloads to place a caption block and
 * the data controls. Each overload picks coordinates from ColumnData.PositionStyle ("Above",
 * "Left", "Bellow", or anything else), mostly around a fixed 150-pixel caption column. GetData
 * hands back either the FormData text or the ImageBytes array, and some draw paths rewrite
 * FormData on the way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base
{
    /// <summary>
    /// Base class for all form canvases.
    /// </summary>
    internal abstract class FormCanvasBase : Canvas
    {
        /// <summary>
        /// Column settings read by every draw method; the constructor dereferences it at once, so a
        /// null argument fails construction.
        /// </summary>
        public ColumnData ColumnData { get; set; }
        /// <summary>
        /// The form data
        /// </summary>
        public string FormData { get; set; }
        /// <summary>
        /// The column name text block
        /// </summary>
        public TextBlock ColumnNameTextBlock { get; set; }
        /// <summary>
        /// Image data in bytes
        /// </summary>
        public byte[] ImageBytes { get; set; }
        /// <summary>
        /// Background rectangle
        /// </summary>
        protected Rectangle BackgroundRectangle;

        // constructor
        protected FormCanvasBase(ColumnData columnData)
        {
            // Stored first because the rectangle sizing and fill below read from ColumnData.
            ColumnData = columnData;

            // The rectangle covers the full column area given by ColumnData.Width by
            // ColumnData.Height.
            BackgroundRectangle = new Rectangle()
            {
                Width = ColumnData.Width,
                Height = ColumnData.Height,
            };

            // With no background colour configured, the rectangle keeps no Fill and the converter
            // is never called.
            if (ColumnData.ColumnNameBackground != null)
            {
                BackgroundRectangle.Fill = new BrushConverter().ConvertFromString(ColumnData.ColumnNameBackground) as SolidColorBrush;
            }
            // Added as the first child, so every control the draw methods add later renders on top
            // of it.
            Children.Add(BackgroundRectangle);
        }

        /// <summary>
        /// A base form data record.
        /// </summary>
        /// <returns>the data</returns>
        public virtual object GetData()
        {
            // Any Type other than the exact string "Binary", null included, returns the FormData
            // text; only "Binary" returns ImageBytes, which may itself be null.
            if (ColumnData.Type != "Binary")
            {
                return FormData;
            }

            return ImageBytes;
        }

        /// <summary>
        /// Get date time.
        /// </summary>
        /// <returns>Data time.</returns>
        public virtual DateTime GetDateTime()
        {
            // Returns the default DateTime value (DateTime.MinValue) for canvases that do not
            // override this.
            return new DateTime();
        }

        /// <summary>
        /// Set text block style
        /// </summary>
        /// <param name="textBlock">Textblock control</param>
        /// <param name="textFormatStyle">Style</param>
        /// <param name="data">Data to be set</param>
        protected void SetDataTextBlockStyle(TextBlock textBlock, string textFormatStyle, string data)
        {
            // A null data string leaves the text block's current Text untouched.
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
                    case "Masked":
                        // Trims the value, then emits one asterisk per remaining character, so "
                        // abcd " becomes "****" and only the length shows.
                        textBlock.Text = data.Trim().Aggregate("", (current, item) => current + "*");
                        break;
                    default:
                        textBlock.Text = data;
                        break;
                }
            }
        }

        /// <summary>
        /// Set font style.
        /// </summary>
        /// <param name="textBlock">Text block</param>
        /// <param name="fontStyle">Font style</param>
        protected void SetFontStyle(TextBlock textBlock, string fontStyle)
        {
            // A null or unrecognised style goes to the default branch, which sets the font style
            // to Normal and does not touch FontWeight.
            switch (fontStyle)
            {
                case "Bold":
                    {
                        textBlock.FontWeight = FontWeights.Bold;
                        break;
                    }
                case "Italic":
                    {
                        textBlock.FontStyle = FontStyles.Italic;
                        break;
                    }
                default:
                    {
                        textBlock.FontStyle = FontStyles.Normal;
                        break;
                    }
            }
        }

        /// <summary>
        /// Set font style
        /// </summary>
        /// <param name="textBox">Text box</param>
        /// <param name="fontStyle">Font style</param>
        protected void SetFontStyle(TextBox textBox, string fontStyle)
        {
            // The data row colour is applied before the style switch, so each style branch keeps
            // that foreground.
            textBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;
            switch (fontStyle)
            {
                case "Bold":
                    {
                        textBox.FontWeight = FontWeights.Bold;
                        break;
                    }
                case "Italic":
                    {
                        textBox.FontStyle = FontStyles.Italic;
                        break;
                    }
                default:
                    {
                        textBox.FontStyle = FontStyles.Normal;
                        break;
                    }
            }
        }

        /// <summary>
        /// Set font style
        /// </summary>
        /// <param name="textBox">Text box</param>
        /// <param name="comboBox">Combo box</param>
        /// <param name="fontStyle">Font style</param>
        protected void SetFontStyle(TextBox textBox, ComboBox comboBox, string fontStyle)
        {
            // Applies the same weight or style to the text box and the combo box so the two halves
            // of the input stay consistent.
            switch (fontStyle)
            {
                case "Bold":
                    {
                        textBox.FontWeight = FontWeights.Bold;
                        comboBox.FontWeight = FontWeights.Bold;
                        break;
                    }
                case "Italic":
                    {
                        textBox.FontStyle = FontStyles.Italic;
                        comboBox.FontStyle = FontStyles.Italic;
                        break;
                    }
                default:
                    {
                        textBox.FontStyle = FontStyles.Normal;
                        comboBox.FontStyle = FontStyles.Normal;
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws text caption control.
        /// </summary>
        public void DrawColumnNameTextBlock()
        {
            // Each call builds a fresh TextBlock and replaces ColumnNameTextBlock, so anything set
            // on the previous instance is not carried over; settings meant for the block that gets
            // added must come after this call.
            ColumnNameTextBlock = new TextBlock
            {
                FontSize = ColumnData.CaptionFontSize > 0 ? ColumnData.CaptionFontSize : 16,
                FontFamily = string.IsNullOrEmpty(ColumnData.CaptionFontFamily) ? new FontFamily("Segoe UI") : new FontFamily(ColumnData.CaptionFontFamily),
                Text = ColumnData.ColumnName,
            };
            // Colour is applied only when ColumnNameFontColor is non-null; the font style comes
            // from the shared ColumnData.FontStyle.
            SetTextBlockColor(ColumnNameTextBlock, ColumnData.ColumnNameFontColor);
            SetFontStyle(ColumnNameTextBlock, ColumnData.FontStyle);
        }

        /// <summary>
        /// Method used to correctly draw text block controls.
        /// </summary>
        /// <param name="dataTextBlock">Data text block.</param>
        public void DrawTextDataControls(TextBlock dataTextBlock)
        {
            // A data font size of zero or less falls back to 16, and an empty or null family falls
            // back to Segoe UI, matching the caption defaults.
            dataTextBlock.FontSize = ColumnData.DataFontSize > 0 ? ColumnData.DataFontSize : 16;
            dataTextBlock.FontFamily = string.IsNullOrEmpty(ColumnData.DataFontFamily) ? new FontFamily("Segoe UI") : new FontFamily(ColumnData.DataFontFamily);
            // PositionStyle decides where the caption sits relative to the data; the unmatched
            // default puts the caption in a right-aligned 150-pixel column on the left.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    DrawColumnNameTextBlock();
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    if (ColumnData.ColumnNameFontColor != null)
                    {
                        ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
                    }
                    // The caption sits at (2,2) and the data block at y = 25, so the caption row
                    // is given 25 pixels of height.
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    ColumnNameTextBlock.Width = ColumnData.Width;
                    dataTextBlock.Width = ColumnData.Width;
                    SetTop(dataTextBlock, 25);
                    if (ColumnData.DataRowBackground != null)
                    {
                        dataTextBlock.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;

                    }
                    Children.Add(ColumnNameTextBlock);
                    Children.Add(dataTextBlock);
                    break;
                // Neither Left nor Top is set on the caption here, so it renders at the canvas
                // origin with the data block starting 150 pixels to its right.
                case "Left":
                    DrawColumnNameTextBlock();
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    if (ColumnData.ColumnNameFontColor != null)
                    {
                        ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
                    }
                    // This assumes a column at least 150 wide; for example, Width 400 gives a
                    // 250-wide data block at x = 150.
                    dataTextBlock.Width = ColumnData.Width - 150;
                    SetLeft(dataTextBlock, 150);
                    if (ColumnData.DataRowBackground != null)
                    {
                        dataTextBlock.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;

                    }
                    Children.Add(ColumnNameTextBlock);
                    Children.Add(dataTextBlock);
                    break;
                // The data block gets no Top and stays at y = 0, so the caption is pushed down
                // beneath it.
                case "Bellow":

                    DrawColumnNameTextBlock();
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    if (ColumnData.ColumnNameFontColor != null)
                    {
                        ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
                    }
                    SetLeft(ColumnNameTextBlock, 2);
                    ColumnNameTextBlock.Width = ColumnData.Width;
                    dataTextBlock.Width = ColumnData.Width;
                    // For image-path columns the caption goes 30 pixels above the bottom edge,
                    // e.g. Height 200 puts it at y = 170; otherwise it goes at y = 25, just under
                    // a text line.
                    if (ColumnData.CurrentFormat != null && ColumnData.CurrentFormat == "Image Path")
                    {
                        SetTop(ColumnNameTextBlock, ColumnData.Height - 30);
                    }
                    else
                    {
                        SetTop(ColumnNameTextBlock, 25);
                    }
                    if (ColumnData.DataRowBackground != null)
                    {
                        dataTextBlock.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    }
                    Children.Add(ColumnNameTextBlock);
                    Children.Add(dataTextBlock);
                    break;
                default:
                    DrawColumnNameTextBlock();
                    // The trailing space keeps the right-aligned caption from touching the data
                    // block that starts at x = 150.
                    ColumnNameTextBlock.Text = ColumnData.ColumnName + " ";
                    if (ColumnData.ColumnNameFontColor != null)
                    {
                        ColumnNameTextBlock.Foreground = new BrushConverter().ConvertFromString(ColumnData.ColumnNameFontColor) as SolidColorBrush;
                    }
                    // Fixing the caption width at 150 matches the data block's left offset, so
                    // TextAlignment.Right makes the caption end exactly where the data begins.
                    ColumnNameTextBlock.Width = 150;
                    dataTextBlock.Width = ColumnData.Width - 150;
                    SetLeft(dataTextBlock, 150);
                    if (ColumnData.DataRowBackground != null)
                    {
                        dataTextBlock.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    }
                    ColumnNameTextBlock.TextAlignment = TextAlignment.Right;
                    Children.Add(ColumnNameTextBlock);
                    Children.Add(dataTextBlock);
                    break;
            }
        }

        /// <summary>
        /// TextBox variant of the caption and data layout; unlike the TextBlock version, it applies
        /// DataRowBackground without checking it for null.
        /// </summary>
        public void DrawTextDataControls(TextBox dataTextBox)
        {
            dataTextBox.FontSize = ColumnData.DataFontSize > 0 ? ColumnData.DataFontSize : 16;
            dataTextBox.FontFamily = string.IsNullOrEmpty(ColumnData.DataFontFamily) ? new FontFamily("Segoe UI") : new FontFamily(ColumnData.DataFontFamily);
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // Above: the text box spans the full column width and starts at y = 25, below
                    // the caption row.
                    dataTextBox.Width = ColumnData.Width;
                    SetTop(dataTextBox, 25);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    Children.Add(ColumnNameTextBlock);
                    // Left: the text box fills whatever remains after the 150-pixel caption
                    // column, e.g. Width 350 gives 200.
                    dataTextBox.Width = ColumnData.Width - 150;
                    SetLeft(dataTextBox, 150);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    dataTextBox.Width = ColumnData.Width;
                    // Any format other than "Image Path", including null, puts the caption at y =
                    // 25; "Image Path" puts it at Height - 30.
                    if (ColumnData.CurrentFormat != "Image Path")
                    {
                        SetTop(ColumnNameTextBlock, 25);
                    }
                    else
                    {
                        SetTop(ColumnNameTextBlock, ColumnData.Height - 30);
                    }
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    DrawColumnNameTextBlock();
                    // Canvas.Right is honoured only because the freshly created caption has no
                    // Left set; -140 places its right edge 140 pixels past the canvas's right
                    // edge.
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);
                    dataTextBox.Width = ColumnData.Width - 150;
                    SetLeft(dataTextBox, 150);
                    dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
                    Children.Add(dataTextBox);
                    break;
            }
        }

        /// <summary>
        /// Colours both the text box and the combo box, then hands the layout to one
        /// DrawDateTimeForm overload chosen from the date and time flags.
        /// </summary>
        public void DrawTextDataControls(TextBox dataTextBox, ComboBox dataComboBox, Button button)
        {
            dataTextBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
            dataTextBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;
            dataComboBox.Background = new BrushConverter().ConvertFromString(ColumnData.DataRowBackground) as SolidColorBrush;
            dataComboBox.Foreground = new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush;
            // When both flags are set or both are cleared, the full text box, button and combo box
            // layout is used.
            if ((ColumnData.IsTimeAvailable && ColumnData.IsDateAvailable) || (!ColumnData.IsTimeAvailable && !ColumnData.IsDateAvailable))
            {
                DrawDateTimeForm(dataTextBox, dataComboBox, button);
            }
            // Date only: a text box and button, with no combo box.
            if (ColumnData.IsDateAvailable && !ColumnData.IsTimeAvailable)
            {
                DrawDateTimeForm(dataTextBox, button);
            }
            // Time only: the combo box alone; together, the three conditions cover all four flag
            // combinations, so exactly one layout runs.
            if (!ColumnData.IsDateAvailable && ColumnData.IsTimeAvailable)
            {
                DrawDateTimeForm(dataComboBox);
            }
        }

        /// <summary>
        /// Used to correctly draw drop down combo box controls.
        /// </summary>
        /// <param name="dropDownComboBox">Drop down combo box.</param>
        /// <param name="isBoolean">Is the input of boolean format.</param>
        public void DrawTextDataControls(ComboBox dropDownComboBox, bool isBoolean)
        {
            // Starts empty, so a non-boolean column with no matching list ends up with an empty
            // ItemsSource.
            var items = new List<string>();
            if (!isBoolean)
            {
                foreach (var itemData in new ObservableCollection<DropDownListData>())
                {
                    if (itemData.ListName == ColumnData.DropDownListName)
                    {
                        items = itemData.Items;
                        if (itemData.AllowNonListEntries)
                        {
                            dropDownComboBox.IsEditable = true;
                        }
                    }
                }
            }
            else
            {
                // Boolean columns get a leading empty entry so the value can be left unset;
                // "Yes/No" shows Yes and No, and every other style shows True and False.
                switch (ColumnData.BooleanFormatStyle)
                {
                    case "Yes/No":
                        items = new List<string> { "", "Yes", "No" };
                        break;
                    default:
                        items = new List<string> { "", "True", "False" };
                        break;
                }
            }

            dropDownComboBox.ItemsSource = items;
            // This check runs for any column whose BooleanFormatStyle is "Yes/No" and rewrites
            // FormData itself, so GetData afterwards returns "Yes" or "No" rather than "True" or
            // "False".
            if (ColumnData.BooleanFormatStyle == "Yes/No")
            {
                if (FormData == "True")
                {
                    FormData = "Yes";
                }
                if (FormData == "False")
                {
                    FormData = "No";
                }
            }
            // Selection needs an exact, case-sensitive match; e.g. FormData "No" with the Yes/No
            // items selects index 2, a duplicate entry makes the last match win, and no match
            // leaves SelectedIndex untouched.
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i] == FormData)
                {
                    dropDownComboBox.SelectedIndex = i;
                }
            }
            // The same four-way position switch as the text overloads, but every branch sets the
            // caption size to 15.
            switch (ColumnData.PositionStyle)
            {
                case "Above":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    // Above: the combo box spans the full width at y = 25.
                    dropDownComboBox.Width = ColumnData.Width;
                    Children.Add(ColumnNameTextBlock);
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
                    // Left: the combo box starts at x = 150 and fills the rest of the column
                    // width.
                    dropDownComboBox.Width = ColumnData.Width - 150;
                    SetLeft(dropDownComboBox, 150);
                    Children.Add(dropDownComboBox);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    dropDownComboBox.Width = ColumnData.Width;
                    // Below the caption placement repeats the text box rule: Height - 30 for
                    // "Image Path", y = 25 otherwise; the combo box itself stays at y = 0.
                    if (ColumnData.CurrentFormat != "Image Path")
                    {
                        SetTop(ColumnNameTextBlock, 25);
                    }
                    else
                    {
                        SetTop(ColumnNameTextBlock, ColumnData.Height - 30);
                    }

                    Children.Add(dropDownComboBox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    // The caption is positioned from the canvas's right edge while the combo box
                    // fills the area from x = 150.
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);
                    dropDownComboBox.Width = ColumnData.Width - 150;
                    SetLeft(dropDownComboBox, 150);
                    Children.Add(dropDownComboBox);
                    break;
            }
        }

        /// <summary>
        /// A null colour leaves the control's existing Foreground in place.
        /// </summary>
        public void SetTextBlockColor(TextBlock control, string fontColor)
        {
            if (fontColor != null)
            {
                control.Foreground = new BrushConverter().ConvertFromString(fontColor) as SolidColorBrush;
            }
        }

        /// <summary>
        /// Lays out the date text box, picker button and time combo box side by side, in that order
        /// from left to right.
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
                    // The text box takes what the combo box and button leave; e.g. Width 300,
                    // combo box 80 and button 30 give 190, so the button sits at x = 190 and the
                    // combo box at x = 220.
                    dataTextBox.Width = ColumnData.Width - datacombobox.Width - button.Width;
                    // All three controls sit at half the column height, leaving the top half for
                    // the caption at y = 2.
                    SetTop(dataTextBox, ColumnData.Height / 2);
                    Children.Add(dataTextBox);
                    SetTop(button, ColumnData.Height / 2);
                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);
                    SetLeft(datacombobox, dataTextBox.Width + button.Width);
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
                    // Only columns wider than 230 get the button and combo box beside the text
                    // box; narrower ones get the text box alone, width Width - 150.
                    if (ColumnData.Width > 230)
                    {
                        // For example, Width 400 with combo box 80 and button 30 gives a 140-wide
                        // text box at x = 150, the button at x = 290 and the combo box at x = 320.
                        dataTextBox.Width = ColumnData.Width - 150 - datacombobox.Width - button.Width;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                        SetLeft(datacombobox, dataTextBox.Width + button.Width + 150);
                        Children.Add(datacombobox);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                    }
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // The controls keep y = 0 and the caption moves to half the height, so the
                    // inputs sit above their label.
                    dataTextBox.Width = ColumnData.Width - datacombobox.Width - button.Width;
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
                    Children.Add(dataTextBox);
                    SetLeft(button, dataTextBox.Width);
                    Children.Add(button);
                    SetLeft(datacombobox, dataTextBox.Width + button.Width);
                    Children.Add(datacombobox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetRight(ColumnNameTextBlock, -140);
                    Children.Add(ColumnNameTextBlock);
                    // Uses the same width threshold and arithmetic as the Left branch; adding the
                    // combo box before the button changes only their stacking order, not their
                    // positions.
                    if (ColumnData.Width > 230)
                    {
                        dataTextBox.Width = ColumnData.Width - 150 - datacombobox.Width - button.Width;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                        SetLeft(datacombobox, dataTextBox.Width + button.Width + 150);
                        Children.Add(datacombobox);
                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                    }
                    break;
            }
        }

        /// <summary>
        /// Date-only layout: a text box followed by the picker button, with no time combo box.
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
                    // The text box width is the column width minus the button, and the button sits
                    // right after it; e.g. Width 300 and button 30 put the button at x = 270.
                    dataTextBox.Width = ColumnData.Width - button.Width;
                    SetTop(dataTextBox, ColumnData.Height / 2);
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
                    if (ColumnData.Width > 230)
                    {
                        // For example, Width 400 with a 30-wide button gives a 220-wide text box
                        // at x = 150 and the button at x = 370; at 230 or less, the button is not
                        // added.
                        dataTextBox.Width = ColumnData.Width - button.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                    }
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // The inputs stay at y = 0 and the caption goes to half the height, below
                    // them.
                    dataTextBox.Width = ColumnData.Width - button.Width;
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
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
                        dataTextBox.Width = ColumnData.Width - button.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                        SetLeft(button, dataTextBox.Width + 150);
                        Children.Add(button);
                    }
                    else
                    {
                        dataTextBox.Width = ColumnData.Width - 150;
                        SetLeft(dataTextBox, 150);
                        Children.Add(dataTextBox);
                    }
                    break;
            }
        }

        /// <summary>
        /// Time-only layout: only the combo box is placed, at its own width, next to or under the
        /// caption.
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
                    // Above: the combo box sits at half the column height, below the caption at
                    // (2,2).
                    SetTop(dataComboBox, ColumnData.Height / 2);
                    Children.Add(dataComboBox);
                    break;
                case "Left":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    SetLeft(ColumnNameTextBlock, 2);
                    SetTop(ColumnNameTextBlock, 2);
                    // Left: the combo box starts at x = 150 and is added before the caption, so
                    // the caption draws on top where they overlap.
                    SetLeft(dataComboBox, 150);
                    Children.Add(dataComboBox);
                    Children.Add(ColumnNameTextBlock);
                    break;
                case "Bellow":
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    SetLeft(ColumnNameTextBlock, 2);
                    DrawColumnNameTextBlock();
                    Children.Add(ColumnNameTextBlock);
                    // Below: the caption moves to half the height while the combo box stays at the
                    // canvas origin.
                    SetTop(ColumnNameTextBlock, ColumnData.Height / 2);
                    Children.Add(dataComboBox);
                    break;
                default:
                    ColumnNameTextBlock.Text = ColumnData.ColumnName;
                    ColumnNameTextBlock.FontSize = 15;
                    DrawColumnNameTextBlock();
                    // The caption is placed from the right edge and the combo box at x = 150, with
                    // the combo box added first, as in the Left branch.
                    SetRight(ColumnNameTextBlock, -140);
                    SetLeft(dataComboBox, 150);
                    Children.Add(dataComboBox);
                    Children.Add(ColumnNameTextBlock);
                    break;
            }
        }
    }
}
