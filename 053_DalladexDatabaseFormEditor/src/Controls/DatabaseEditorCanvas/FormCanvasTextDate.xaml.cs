/*
 * Shows one column value as a read-only text block on a form canvas, formatted by the column's
 * CurrentFormat. The constructor creates the block already holding the raw value, passes the value
 * through ValidateData to SetData, and then DrawForm hands the block to the base drawing routine.
 * SetData applies the data font style and, per format, sends Yes/No text, a number cut or padded
 * to a set count of decimals, or the value itself to SetDataTextBlockStyle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    /// <summary>
    /// A subclass from <see cref="FormCanvasBase"/> that creates a general Canvas with one ColumnName block
    /// and a data block which can hold any of the following data: TextBox, DateTime, DropDownList, Numeric Field.
    /// </summary>
    internal class FormCanvasTextDate : FormCanvasBase
    {
        #region Instance Variables

        /// <summary>
        /// Container for the current TextBlock holding database data.
        /// </summary>
        public TextBlock DataTextBlock { get; set; }
        #endregion

        #region Constructor

        public FormCanvasTextDate(ColumnData columnData, string data) : base(columnData)
        {
            ColumnNameTextBlock = new TextBlock();
            // The raw value is set as the text first, so formats that skip SetDataTextBlockStyle,
            // such as Image Path or an unmatched Boolean, keep it as the block's text.
            DataTextBlock = new TextBlock { Text = data, Height = 25, FontSize = 15, Foreground = (new BrushConverter().ConvertFromString(ColumnData.DataRowFontColor) as SolidColorBrush) };
            SetData(ValidateData(data));
            DrawForm();
        }

        #endregion

        #region Methods

        protected void DrawForm()
        {
            DrawTextDataControls(DataTextBlock);
        }

        /// <summary>
        /// Depending on the column's format a specific TextBlock will be set based on Which database column the data came from.
        /// </summary>
        public void SetData(string data)
        {
            SetFontStyle(DataTextBlock, ColumnData.DataFontStyle);
            switch (ColumnData.CurrentFormat)
            {
                case "Date and time":
                    SetDataTextBlockStyle(DataTextBlock, ColumnData.TextFormatStyle, data);
                    break;

                case "Boolean":
                    // Only the Yes/No style with the exact strings "True" or "False" replaces the
                    // text; every other Boolean value is left as set in the constructor.
                    if (ColumnData.BooleanFormatStyle == "Yes/No")
                    {
                        if (data == "True")
                        {
                            SetDataTextBlockStyle(DataTextBlock, ColumnData.TextFormatStyle, "Yes");
                        }
                        if (data == "False")
                        {
                            SetDataTextBlockStyle(DataTextBlock, ColumnData.TextFormatStyle, "No");
                        }
                    }
                    break;

                case "Numeric":
                    // Runs only when the style is an integer digit count and the value parses as a
                    // double; otherwise the value goes on unchanged.
                    if (int.TryParse(ColumnData.NumericFormatStyle, out var number) && double.TryParse(data, out double dataDecimal))
                    {
                        var decimals = data.Split('.');
                        // A whole number gets ".0" so the split always has a fraction part; for
                        // example "5" splits into "5" and "0".
                        if (decimals.Length <= 1)
                        {
                            data += ".0";
                            decimals = data.Split('.');
                        }
                        // A zero count drops the fraction without rounding, so "7.9" shows "7".
                        if (number == 0)
                        {
                            data = decimals[0];
                        }
                        else
                        {
                            data = decimals[0] + ".";
                            // Extra digits are cut, not rounded: with 2 decimals "3.14159" keeps
                            // "14" and shows "3.14".
                            var leftOut = decimals[1].Length - number;
                            if (leftOut > 0)
                            {
                                data += decimals[1].Remove(decimals[1].Length - leftOut, leftOut);
                            }

                            if (leftOut <= 0)
                            {
                                // Short fractions are padded with zeros: "5" with 3 decimals goes
                                // to "5.0" and then "5.000".
                                for (var i = 0; i < Math.Abs(leftOut); i++)
                                {
                                    decimals[1] += "0";
                                }
                                data += decimals[1];
                            }
                        }
                    }
                    SetDataTextBlockStyle(DataTextBlock, ColumnData.TextFormatStyle, data);
                    break;

                // No styling call here, so the text stays the raw value from the constructor.
                case "Image Path":
                    break;

                default:
                    SetDataTextBlockStyle(DataTextBlock, ColumnData.TextFormatStyle, data);
                    break;
            }
        }

        /// <summary>
        /// Returns the value unchanged; the constructor feeds its result to SetData.
        /// </summary>
        private string ValidateData(string data)
        {
            return data;
        }
        #endregion
    }
}
