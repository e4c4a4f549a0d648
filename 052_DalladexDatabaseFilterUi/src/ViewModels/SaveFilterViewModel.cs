/*
 * Saves the filter that is being edited for a card source, either as a new named filter or over an
 * existing one. The constructor loads the card source's filters once. The name check and the
 * overwrite index both refer to that list, which is reloaded only when the server reports an
 * object missing. An overwrite runs a server transaction: begin, which takes the lock, then change
 * the filter data, sync, and end. Lock conflicts raised during the transaction are answered
 * through dialogs.
 */
using System.Collections.Generic;
using System.Windows;
using Dalladex.Database.FilterUi.Controllers;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Filters;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Transactions;
using Dalladex.VeldaVio.Ui;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.ViewModels
{
    public class SaveFilterViewModel
    {
        private List<RecordFilter> _filterList;
        private int _cardSourceId;
        private int _userId;
        private RecordFilter _currentFilter;

        public List<RecordFilter> FilterList { get { return _filterList; } }


        /// <summary>
        /// Determines if the user has permission to modify the filter for this card source.
        /// </summary>
        public bool CanUserModifyFilter { get; internal set; }


        public SaveFilterViewModel(int cardSourceId, int userId, RecordFilter currentFilter)
        {
            _cardSourceId = cardSourceId;
            _userId = userId;
            // A null filter is replaced with an empty one so that the later Name writes have an
            // object.
            _currentFilter = currentFilter ?? new RecordFilter();
            
            _filterList = FilterUiController.GetAllRecordFiltersForCardSource(_cardSourceId);
        }
        

        /// <summary>
        /// Returns true if the filter was saved successfully, false if the user cancelled the save or the save failed all together
        /// </summary>
        public bool SaveNewFilter(string filterName)
        {
            // Checks against the list loaded at construction or at the last reload, using an
            // exact, case-sensitive match.
            if (IsFilterNamePresent(filterName)) {
                MessageBox.Show(UiLocalizationUtilities.Translate("The filter <ST> already exists. Please enter a different name.", filterName), "Filter Exists", MessageBoxButton.OK);
                return false;
            }

            // This writes the name into the RecordFilter instance that was passed to the
            // constructor.
            _currentFilter.Name = filterName;
            return new VeldaVioFilter(_currentFilter, _cardSourceId).AddToServer();
        }


        public bool OverwriteFilter(int index, out bool noObjectFound)
        {
            // The index must be a valid position in FilterList; the List indexer throws otherwise.
            // It is read before the confirmation prompt.
            RecordFilter filterToOverwrite = _filterList[index];
            noObjectFound = false;
            MessageBoxResult result = MessageBox.Show(UiLocalizationUtilities.Translate("Are you sure you want to replace the filter <ST>?", filterToOverwrite.Name), UiLocalizationUtilities.Translate("Save Filter"), MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes) {
                return false;
            }
            
            //The new filter uses the same name as the old filter so we need to set it explicitly
            _currentFilter.Name = filterToOverwrite.Name;

            //override old criteria with the new ones, but keep the original name
            filterToOverwrite.FilterCriteriaList = _currentFilter.FilterCriteriaList;

            VeldaVioFilter dalladexFilter = new VeldaVioFilter(filterToOverwrite, _cardSourceId);


            ServerTransactions transaction = new ServerTransactions();
            // Both handlers are attached before BeginTransaction, so a lock conflict found while
            // beginning can be answered.
            transaction.LockExists += TransactionLockExists;
            transaction.DataLockBrokeByAdmin += TransactionLockBroken;

            // If begin fails, the method returns before the filter data is changed or the
            // transaction is ended.
            if (!transaction.BeginTransaction(dalladexFilter, _userId, false, out noObjectFound)) {
                if (noObjectFound) {
                    _filterList = FilterUiController.GetAllRecordFiltersForCardSource(_cardSourceId);
                }
                return false;
            }

            // Only the option, the custom SQL and the criteria are copied, so the existing filter
            // keeps its name.
            dalladexFilter.FilterObject.FilterData.FilterOption = _currentFilter.FilterOption;
            dalladexFilter.FilterObject.FilterData.CustomSqlFilter = _currentFilter.CustomSqlFilter;
            dalladexFilter.FilterObject.FilterData.FilterCriteriaList = _currentFilter.FilterCriteriaList;

            bool result1 = transaction.SyncWithServer(_userId, out noObjectFound);
            // The transaction is ended whether or not the sync succeeded, and this happens before
            // the result is returned.
            transaction.EndTransaction(_userId);

            // After a reload, callers should read FilterList again before using an index.
            if (noObjectFound) {
                _filterList = FilterUiController.GetAllRecordFiltersForCardSource(_cardSourceId);
            }
            return result1;
        }

        private bool IsFilterNamePresent(string filterName)
        {
            foreach (RecordFilter filter in _filterList) {
                if (string.Equals(filter.Name, filterName)) {
                    return true;
                }
            }
            return false;
        }

        public void TransactionLockExists(IDataLock existingLock, out bool breakLock)
        {
            // The out flag comes from the user's choice in the lock dialog.
            breakLock = VeldaVioUiServices.ShowServerResourcesLockDialog(existingLock);
        }

        public void TransactionLockBroken()
        {
            VeldaVioUiServices.ShowDataLockBrokenMessage();
        }
    }
}
