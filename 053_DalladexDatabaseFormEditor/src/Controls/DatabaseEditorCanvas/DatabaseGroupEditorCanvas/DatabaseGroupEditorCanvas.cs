/*
 * Rebuilds its children from the column list on each refresh. For every visible column it picks a
 * group edit control by the column's type and format, fills it from the given record, and places
 * it at the column's stored position. GetEditData then reads back only the controls whose
 * AllowEditCheckBox is ticked, keyed by the actual column name, so unticked fields are left out of
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas
{
    /// <summary>
    /// Canvas that edits several records at once: one group edit control per visible column, at
    /// the column's stored position, filled from the first selected record. Only the fields whose
    /// edit box is ticked are written.
    /// </summary>
    public class DatabaseGroupEditorCanvas : Canvas
    {
        public void RefreshCanvas(string recordId)
        {
            // Clearing first keeps repeated refreshes from stacking controls on top of each other.
            Children.Clear();
            var dataAdapter = new DataAdapter();
            // The column list comes from a static call; the instance is used only for ReadRecord.
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(item => item.IsVisible))
            {
                // With no record id every field starts empty and no read is made.
                string data = string.IsNullOrEmpty(recordId) ? string.Empty : dataAdapter.ReadRecord(recordId, columnData.ActualColumnName);
                GroupFormCanvasBase form;
                // The tests run in order, so a Binary column never reaches the date check. The
                // date control takes either a Date type or the "Date and time" format.
                if (columnData.Type == "Binary")
                {
                    form = new GroupEditFormBinary(columnData);
                }
                else if (columnData.Type == "Date" || columnData.CurrentFormat == "Date and time")
                {
                    var dateForm = new GroupEditFormDate(columnData, false);
                    DateTime dateTime;
                    // Empty or unparseable text leaves the control's own date in place, and
                    // RefreshDate still runs.
                    if (DateTime.TryParse(data, out dateTime))
                    {
                        dateForm.CurrentDateTime = dateTime;
                    }
                    dateForm.RefreshDate();
                    form = dateForm;
                }
                else if (columnData.CurrentFormat == "Image Path")
                {
                    form = new GroupEditFormImagePath(columnData, data);
                }
                else
                {
                    form = new GroupEditFormText(columnData, data);
                }

                // Controls sit 5 units right of the column's stored X; Y is used as is.
                SetLeft(form, columnData.X + 5);
                SetTop(form, columnData.Y);
                Children.Add(form);
            }
        }

        /// <summary>
        /// The values of the ticked fields by column name.
        /// </summary>
        public Dictionary<string, object> GetEditData()
        {
            var editData = new Dictionary<string, object>();
            foreach (GroupFormCanvasBase form in Children.OfType<GroupFormCanvasBase>()
                .Where(item => item.AllowEditCheckBox.IsChecked == true))
            {
                // Date controls give their DateTime, all others their GetData value. Two controls
                // with the same column name keep the later one's value.
                editData[form.ColumnData.ActualColumnName] = form is GroupEditFormDate ? (object)form.GetDateTime() : form.GetData();
            }
            return editData;
        }
    }
}
