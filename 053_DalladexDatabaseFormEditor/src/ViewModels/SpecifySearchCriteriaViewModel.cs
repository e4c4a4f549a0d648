/*
 * Backs the search criteria dialog. The constructor fills the field list from the data adapter's
 * columns and preloads the field, match and case choices from a SearchCriteriaData. OK or Cancel
 * records in IsOkPressed which button ended the dialog, then closes the window. No reference to
 * the SearchCriteriaData is kept, so the choices live only in this object's properties, which the
 * caller reads after the window closes.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the search criteria dialog: the field to search (blank for all), how the
    /// text matches and whether case counts.
    /// </summary>
    public class SpecifySearchCriteriaViewModel : ViewModelBase
    {
        private readonly SpecifySearchCriteria _specifySearchCriteria;

        public ObservableCollection<string> DatabaseFields { get; set; }

        public ObservableCollection<string> Matches { get; set; }

        public string SelectedDatabaseField { get; set; }

        public string SelectedMatche { get; set; }

        public bool MatchCase { get; set; }

        public bool IsOkPressed { get; set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public SpecifySearchCriteriaViewModel(SpecifySearchCriteria specifySearchCriteria, SearchCriteriaData searchCriteriaData)
        {
            _specifySearchCriteria = specifySearchCriteria;
            // The blank entry is always first, so the list has one item even when the adapter
            // returns no columns; column names follow in the adapter's order.
            DatabaseFields = new ObservableCollection<string> { "" };
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
            {
                DatabaseFields.Add(columnData.ActualColumnName);
            }
            Matches = new ObservableCollection<string> { "Any Part of Field", "Whole Field", "Start of Field" };
            SelectedDatabaseField = searchCriteriaData.DatabaseField;
            SelectedMatche = searchCriteriaData.Match;
            MatchCase = searchCriteriaData.MatchCase;
            OkCommand = new RelayCommand(OkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        private void OkCommandExecute(object obj)
        {
            // Set before Close, so the flag is already final when control returns to the code that
            // showed the dialog.
            IsOkPressed = true;
            _specifySearchCriteria.Close();
        }

        private void CancelCommandExecute(object obj)
        {
            IsOkPressed = false;
            _specifySearchCriteria.Close();
        }
    }
}
