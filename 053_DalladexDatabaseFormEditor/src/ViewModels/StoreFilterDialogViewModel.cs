/*
 * Lets the user rename a filter. The name is edited in FilterName, a separate string, and only OK
 * writes it back onto the FilterData passed in, which is the same object the caller holds. Cancel
 * just closes the window and leaves the old name in place.
 */
using System.Windows.Input;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the store filter dialog: names the filter that is being stored.
    /// </summary>
    public class StoreFilterDialogViewModel : ViewModelBase
    {
        private readonly StoreFilterDialog _storeFilterDialog;

        public FilterData FilterData { get; private set; }

        public string FilterName { get; set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public StoreFilterDialogViewModel(FilterData filterData, StoreFilterDialog storeFilterDialog)
        {
            FilterData = filterData;
            FilterName = filterData.FilterName;
            _storeFilterDialog = storeFilterDialog;
            OkCommand = new RelayCommand(OkCommandExecute);
            CancelCommand = new RelayCommand(obj => _storeFilterDialog.Close());
        }

        private void OkCommandExecute(object obj)
        {
            // The name is written before Close, so it is on the caller's object once the dialog
            // returns.
            FilterData.FilterName = FilterName;
            _storeFilterDialog.Close();
        }
    }
}
