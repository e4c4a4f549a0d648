using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Creates new instance of <see cref="ColumnData"/> from another.
        /// </summary>
        /// <param name="columnData"> <see cref="ColumnData"/> instance.</param>
        /// <returns>New <see cref="ColumnData"/> instance.</returns>
        public ColumnData CloneColumndata(ColumnData columnData)
        {
            // A field-by-field copy; reference-type values such as strings, ImageAttributes and
            // PathOptions are shared, and any property left out here keeps the ColumnData default.
            // A new property on ColumnData has to be added here, or clones will lose it.
            return new ColumnData
            {
                AutomaticallySaveImageFormat = columnData.AutomaticallySaveImageFormat,
                BooleanFormatStyle = columnData.BooleanFormatStyle,
                ColumnName = columnData.ColumnName,
                CompressionFormat = columnData.CompressionFormat,
                CurrentFormat = columnData.CurrentFormat,
                DataFontStyle = columnData.DataFontStyle,
                DateStyle = columnData.DateStyle,
                DisplayDeviceSelectionBeforeCapturing =
                    columnData.DisplayDeviceSelectionBeforeCapturing,
                DisplayImageEditorAfterCapturing =
                    columnData.DisplayImageEditorAfterCapturing,
                FontStyle = columnData.FontStyle,
                Height = columnData.Height,
                ImageFormat = columnData.ImageFormat,
                IsDateAvailable = columnData.IsDateAvailable,
                IsReadOnly = columnData.IsReadOnly,
                IsRequiredField = columnData.IsRequiredField,
                IsTimeAvailable = columnData.IsTimeAvailable,
                IsVisible = columnData.IsVisible,
                MaxImageHeight = columnData.MaxImageHeight,
                MaxImageSize = columnData.MaxImageSize,
                MaxImageWidth = columnData.MaxImageWidth,
                NotReduceImage = columnData.NotReduceImage,
                NumericFormatStyle = columnData.NumericFormatStyle,
                PositionStyle = columnData.PositionStyle,
                ReduceDimensions = columnData.ReduceDimensions,
                ReduceFileSize = columnData.ReduceFileSize,
                SaveFormattedData = columnData.SaveFormattedData,
                TextFormatStyle = columnData.TextFormatStyle,
                TimeStyle = columnData.TimeStyle,
                Type = columnData.Type,
                Width = columnData.Width,
                X = columnData.X,
                Y = columnData.Y,
                CaptureDevice = columnData.CaptureDevice,
                AutomaticallySaveImagePath = columnData.AutomaticallySaveImagePath,
                IsAutomalicallySaveImage = columnData.IsAutomalicallySaveImage,
                DefaultValue = columnData.DefaultValue,
                DropDownListName = columnData.DropDownListName,
                GenerateFromColumnValues = columnData.GenerateFromColumnValues,
                ColumnNameBackground = columnData.ColumnNameBackground,
                ColumnNameFontColor = columnData.ColumnNameFontColor,
                DataRowBackground = columnData.DataRowBackground,
                DataRowFontColor = columnData.DataRowFontColor,
                ActualColumnName = columnData.ActualColumnName,
                DecimalPlaces = columnData.DecimalPlaces,
                ColumnType = columnData.ColumnType,
                DateFormat = columnData.DateFormat,
                TimeFormat = columnData.TimeFormat,
                ImageAttributes = columnData.ImageAttributes,
                PathOptions = columnData.PathOptions,
                DataFontFamily = columnData.DataFontFamily,
                DataFontSize = columnData.DataFontSize,
                CaptionFontFamily = columnData.CaptionFontFamily,
                CaptionFontSize = columnData.CaptionFontSize
            };
        }
    }
}
