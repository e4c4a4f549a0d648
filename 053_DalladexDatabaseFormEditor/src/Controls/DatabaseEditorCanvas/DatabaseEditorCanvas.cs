/*
 * Rebuilds the canvas for one record by clearing its children, reading the column descriptions
 * from DataAdapter, and adding one editor control for each visible column at that column's stored
 * X and Y. The column's Type string picks the control, and for the default case so does its
 * CurrentFormat string. Binary columns get a FormCanvasBinary that receives the canvas and the
 * record id. Every other control is built from the value that SetData reads for the record, and
 * SetData reformats date values through DateHelper first.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    public class DatabaseEditorCanvas : Canvas
    {
        /// <summary>
        /// Children are cleared before the id check, so a null or empty record id leaves the canvas
        /// empty instead of showing controls from the previous record.
        /// </summary>
        public void RefreshCanvas(string currentRecordId)
        {
            Children.Clear();
            if (string.IsNullOrEmpty(currentRecordId)) return;
            var columnDatas = DataAdapter.GetAllColumnsData();
            // Hidden columns get no control at all, so they take no space on the canvas.
            foreach (ColumnData columnData in columnDatas.Where(item => item.IsVisible))
            {
                switch (columnData.Type)
                {
                    case "Binary":
                        // Unlike the other branches, no value is read through SetData here; the
                        // control gets the record id and this canvas instead.
                        var imageContainer = new FormCanvasBinary(this, columnData, currentRecordId, false);
                        // Every control is shifted 5 units right of the column's X, e.g. a column
                        // with X 100 is placed at left 105; Y is used unchanged.
                        Canvas.SetLeft(imageContainer, columnData.X + 5);
                        Canvas.SetTop(imageContainer, columnData.Y);
                        Children.Add(imageContainer);
                        break;
                    case "Date":
                        var dateForm = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                        Canvas.SetLeft(dateForm, columnData.X + 5);
                        Canvas.SetTop(dateForm, columnData.Y);
                        Children.Add(dateForm);
                        break;
                    case "IDNumber":
                        var idNumberForm = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                        Canvas.SetLeft(idNumberForm, columnData.X + 5);
                        Canvas.SetTop(idNumberForm, columnData.Y);
                        Children.Add(idNumberForm);
                        break;
                    default:

                        // Reached for any Type other than Binary, Date or IDNumber; only an exact
                        // "Image Path" format gets the image-path control.
                        if (columnData.CurrentFormat == "Image Path")
                        {
                            var imagePathForm = new FormCanvasImagePath(columnData, SetData(columnData, currentRecordId));
                            Canvas.SetLeft(imagePathForm, columnData.X + 5);
                            Canvas.SetTop(imagePathForm, columnData.Y);
                            Children.Add(imagePathForm);
                        }
                        else
                        {
                            var textForm = new FormCanvasTextDate(columnData, SetData(columnData, currentRecordId));
                            Canvas.SetLeft(textForm, columnData.X + 5);
                            Canvas.SetTop(textForm, columnData.Y);
                            Children.Add(textForm);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Creates a new DataAdapter on each call and reads the column by its ActualColumnName. A
        /// value is converted when the column's Type is "Date" or its format is "Date and time", so
        /// a text column formatted as date and time is converted too.
        /// </summary>
        private string SetData(ColumnData columnData, string currentId)
        {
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
