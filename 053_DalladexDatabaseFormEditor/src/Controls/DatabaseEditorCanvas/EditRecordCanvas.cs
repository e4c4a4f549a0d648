/*
 * Builds one edit control per visible column, in column order, at the column's stored position. A
 * new record, or one with no id, is filled from each column's default value; otherwise each field
 * is read from the record. GetRecord then collects every control's value by actual column name,
 * skipping columns of type IDNumber.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas
{
    /// <summary>
    /// Canvas that edits one record (or a new one): one edit control per visible column, at the
    /// column's stored position. GetRecord reads the controls back.
    /// </summary>
    public class EditRecordCanvas : Canvas
    {
        public void RefreshCanvas(string currentRecordId, bool isNewRecord)
        {
            Children.Clear();
            var dataAdapter = new DataAdapter();
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(item => item.IsVisible))
            {
                // A null DefaultValue becomes an empty string, so the controls never receive null
                // text.
                string data = isNewRecord || string.IsNullOrEmpty(currentRecordId)
                    ? (columnData.DefaultValue ?? string.Empty)
                    : dataAdapter.ReadRecord(currentRecordId, columnData.ActualColumnName);
                FormCanvasBase form;
                if (columnData.Type == "Binary")
                {
                    // The binary control gets the canvas, record id and new-record flag instead of
                    // the text read above.
                    form = new FormCanvasBinary(this, columnData, currentRecordId, isNewRecord);
                }
                else if (columnData.Type == "Date" || columnData.CurrentFormat == "Date and time")
                {
                    var dateForm = new EditRecordFormDate(columnData, isNewRecord);
                    System.DateTime dateTime;
                    // Text that does not parse leaves the control's own date, and RefreshDate runs
                    // either way.
                    if (System.DateTime.TryParse(data, out dateTime))
                    {
                        dateForm.CurrentDateTime = dateTime;
                    }
                    dateForm.RefreshDate();
                    form = dateForm;
                }
                else if (columnData.CurrentFormat == "Boolean")
                {
                    form = new EditRecordFormBoolean(columnData, data);
                }
                else if (columnData.CurrentFormat == "Drop-Down List")
                {
                    form = new EditRecordFormDropDown(columnData, data);
                }
                else
                {
                    form = new EditRecordFormText(columnData, data);
                }

                // The same 5-unit X offset as the group editor, so both canvases lay fields out
                // alike.
                SetLeft(form, columnData.X + 5);
                SetTop(form, columnData.Y);
                Children.Add(form);
            }
        }

        /// <summary>
        /// The edited values by column name; ID number columns are left to the database.
        /// </summary>
        public Dictionary<string, object> GetRecord()
        {
            var record = new Dictionary<string, object>();
            // Only FormCanvasBase children are read; IDNumber columns are skipped.
            foreach (FormCanvasBase form in Children.OfType<FormCanvasBase>().Where(item => item.ColumnData.Type != "IDNumber"))
            {
                // Date controls give GetDateTime and the others give GetData. A repeated column
                // name keeps the last value.
                record[form.ColumnData.ActualColumnName] = form is EditRecordFormDate ? form.GetDateTime() : form.GetData();
            }
            return record;
        }
    }
}
