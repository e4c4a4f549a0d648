/*
 * Lists the layout's field names for the insert field dialog and holds the one the user picks.
 * SelectedDbField raises PropertyChanged only when its value changes.
 */
using System.Collections.ObjectModel;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the insert database field dialog: the layout's fields and the one chosen.
    /// </summary>
    public class InsertDbFieldViewModel : ViewModelBase
    {
        private string _selectedDbField;

        public ObservableCollection<string> DbFields { get; set; }

        public string SelectedDbField
        {
            get { return _selectedDbField; }
            set
            {
                if (_selectedDbField == value) return;
                _selectedDbField = value;
                OnPropertyChanged(() => SelectedDbField);
            }
        }

        public InsertDbFieldViewModel()
        {
            DbFields = new ObservableCollection<string>();
            // The list is filled once, with each column's ActualColumnName, in the order the
            // columns are returned. Columns added later appear only in a new view model.
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
            {
                DbFields.Add(columnData.ActualColumnName);
            }
        }
    }
}
