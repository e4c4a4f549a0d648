using System;
using System.Linq;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    /// <summary>
    /// Canvas that shows one control per visible column of the current record, positioned at the
    /// column's stored coordinates.
    /// </summary>
    public class DatabaseEditorCanvas : Canvas
    {
        /// <summary>
        /// Always clears first, so a null or empty record id leaves the canvas empty.
        /// </summary>
        public void RefreshCanvas(string currentRecordId)
        {
            Children.Clear();
            if (string.IsNullOrEmpty(currentRecordId)) return;
            var columnDatas = DataAdapter.GetAllColumnsData();
            foreach (ColumnData columnData in columnDatas.Where(item => item.IsVisible))
            {
                switch (columnData.Type)
                {
                    // Binary columns get an image container that reads the data itself, so SetData
                    // is not called for them.
                    case "Binary":
                        var imageContainer = new FormCanvasBinary(this, columnData, currentRecordId, false);
                        // Every control is shifted 5 units right of its stored X; Y is used
                        // unchanged.
                        Canvas.SetLeft(imageContainer, columnData.X + 5);
                        Canvas.SetTop(imageContainer, columnData.Y);
                        Children.Add(imageContainer);
                        break;
                    case "Date":
                        var label = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                        Canvas.SetLeft(label, columnData.X + 5);
                        Canvas.SetTop(label, columnData.Y);
                        Children.Add(label);
                        break;
                    case "IDNumber":
                        var label2 = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                        Canvas.SetLeft(label2, columnData.X + 5);
                        Canvas.SetTop(label2, columnData.Y);
                        Children.Add(label2);
                        break;
                    default:

                        // Outside Binary, Date and IDNumber, only the "Image Path" format gets an
                        // image control; everything else is shown as text.
                        if (columnData.CurrentFormat == "Image Path")
                        {
                            var label3 = new FormCanvasImagePath(columnData, SetData(columnData, currentRecordId));
                            Canvas.SetLeft(label3, columnData.X + 5);
                            Canvas.SetTop(label3, columnData.Y);
                            Children.Add(label3);
                        }
                        else
                        {
                            var label4 = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                            Canvas.SetLeft(label4, columnData.X + 5);
                            Canvas.SetTop(label4, columnData.Y);
                            Children.Add(label4);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Reads a single cell for the record; date columns and "Date and time" formats are passed
        /// through DateHelper before they are shown.
        /// </summary>
        private string SetData(ColumnData columnData, string currentId)
        {
            // A new adapter is created for every column read.
            var dataAdapter = new DataAdapter();
            string data = dataAdapter.ReadRecord(currentId, columnData.ActualColumnName);
            if (columnData.Type == "Date" || columnData.CurrentFormat == "Date and time")
            {
                data = DateHelper.SetValidDateTimeField(data, columnData);
            }
            return data;
        }
    }
}
