using System.Collections.ObjectModel;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the select database field dialog: the layout's fields and the one chosen.
    /// </summary>
    public class SelectDatabaseFieldViewModel : ViewModelBase
    {
        public ObservableCollection<string> DatabaseFields { get; set; }

        public string SelectedDatabaseField { get; set; }

        public SelectDatabaseFieldViewModel()
        {
            DatabaseFields = new ObservableCollection<string>();
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
            {
                DatabaseFields.Add(columnData.ActualColumnName);
            }
        }
    }
}
