using System.Collections.ObjectModel;
using System.Linq;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the sort setup dialog: one row per sort field; choosing "And" in a row's
    /// Combine adds the next row, choosing "End" drops the rows after it.
    /// </summary>
    public class SortSetupViewModel : ViewModelBase
    {
        private readonly SortSetupDialog _sortSetupDialog;
        private SortRecordData _selectedSortRecordData;

        public ObservableCollection<SortRecordData> SortRecordDataCollection { get; set; }

        public SortRecordData SelectedSortRecordData
        {
            get { return _selectedSortRecordData; }
            set
            {
                if (_selectedSortRecordData == value) return;
                _selectedSortRecordData = value;
                OnPropertyChanged(() => SelectedSortRecordData);
            }
        }

        public SortSetupViewModel(ObservableCollection<SortRecordData> sortRecordDataCollection, SortSetupDialog sortSetupDialog)
        {
            _sortSetupDialog = sortSetupDialog;
            SortRecordDataCollection = sortRecordDataCollection;
            AddRow(-1);
            SelectedSortRecordData = SortRecordDataCollection[0];
        }

        /// <summary>
        /// Adds an empty row after the given row.
        /// </summary>
        public void AddRow(int currentRowNumber)
        {
            var sortRecordData = new SortRecordData
            {
                RowNumber = currentRowNumber + 1,
                SortOnField = "",
                SortingOrder = "",
                Combine = ""
            };
            sortRecordData.InitializeSortOnFieldList();
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
            {
                sortRecordData.SortOnFieldList.Add(columnData.ActualColumnName);
            }
            SortRecordDataCollection.Add(sortRecordData);
        }

        /// <summary>
        /// Removes every row after the given row.
        /// </summary>
        public void DeleteRows(int currentRowNumber)
        {
            foreach (SortRecordData sortRecordData in SortRecordDataCollection.Where(row => row.RowNumber > currentRowNumber).ToList())
            {
                SortRecordDataCollection.Remove(sortRecordData);
            }
        }
    }
}
