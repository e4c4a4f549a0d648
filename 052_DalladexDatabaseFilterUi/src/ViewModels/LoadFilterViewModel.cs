namespace Dalladex.Database.FilterUi.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Dalladex.Database.FilterUi.Controllers;
    using Dalladex.VeldaVio;
    using Dalladex.VeldaVio.Filters;
    using Dalladex.VeldaVio.Transactions;
    using Dalladex.VeldaVio.Ui;
    using SyneRa.Exceptions;
    using Dalladex.Desktop.Wpf;
    using Dalladex.UiLocalization;
    using System.Windows;

    /// <summary>
    /// Represents the ViewModel portion of the MVVM pattern for the LoadFilter view.
    /// </summary>
    public class LoadFilterViewModel
    {
        /// <summary>
        /// The list of filters that can be loaded.
        /// </summary>
        List<RecordFilter> _filterList;

        /// <summary>
        /// The card source id.
        /// </summary>
        int _cardSourceId;

        /// <summary>
        /// The user id.
        /// </summary>
        int _userId;

        /// <summary>
        /// Gets the _filterList.
        /// </summary>
        public List<RecordFilter> FilterList
        { 
            get { return _filterList; }
        }

        /// <summary>
        /// Gets the CanUserModifyFilters property. This property indicates if the
        /// current user can delete or rename filters.
        /// </summary>
        public bool CanUserModifyFilters { get; internal set; }

        /// <summary>
        /// Creates the controller.
        /// </summary>
        /// <param name="cardSourceId">The Cardsource id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="canUserModifyFilters">Defines if the user can rename or delete filters.</param>
        public LoadFilterViewModel(int cardSourceId, int userId, Boolean canUserModifyFilters)
        {
            // The id pair is kept because every later server transaction in this view model is
            // made against this card source and user.
            _cardSourceId = cardSourceId;
            _userId = userId;
            CanUserModifyFilters = canUserModifyFilters;
            // The list is fetched once here and then only changed locally by delete and rename, so
            // it can drift from the server until a new view model is built.
            _filterList = FilterUiController.GetAllRecordFiltersForCardSource(cardSourceId);
        }

        /// <summary>
        /// Deletes the filter at the specified index of the internal list of filters. This
        /// function returns false when any kind of failure occurs.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="noObjectFound">Returns if the data lock has been broken.</param>
        /// <returns>True if the filter is deleted, false otherwise.</returns>
        public Boolean DeleteFilterAtIndex(int index, out bool noObjectFound)
        {
            // Set before the bounds check so the out value is defined on every early return.
            noObjectFound = false;

            // An index outside the list returns false without asking the user or contacting the
            // server.
            if ((index < 0) || (index >= _filterList.Count))
            {
                return false;
            }

            // DeleteFilter also returns false when the user answers No to the confirmation or
            // declines to break a lock held by someone else.
            if (!FilterUiController.DeleteFilter(_filterList[index], _cardSourceId, _userId, out noObjectFound))
            {
                return false;
            }

            // The server reported the object missing, so the local list is left unchanged rather
            // than dropping an entry that was not deleted.
            if (noObjectFound)
            {
                return false;
            }

            // The local entry is removed only after the server delete, which keeps indexes shown
            // by the view in step with the list.
            _filterList.RemoveAt(index);
            
            return true;
        }

        /// <summary>
        /// Renames the filter at the specified index of the internal list of filters.
        /// This function returns false when any kind of failure occurs.
        /// </summary>
        /// <param name="index">The index of the RecordFilter to rename in the FilterList.</param>
        /// <param name="noObjectFound">Returns if the data lock has been broken.</param>
        /// <returns>True if the filter is renamed, false otherwise.</returns>
        public Boolean RenameFilter(int index, out bool noObjectFound)
        {
            // Need to create a transaction for the server
            var transaction = new ServerTransactions();
            // Assigned before the try so the out value is set even if the transaction setup
            // throws.
            noObjectFound = false;

            try
            {
                // Make sure the index isn't out of bounds.
                if ((index < 0) || (index >= _filterList.Count))
                {
                    return false;
                }

                RecordFilter recordFilter = _filterList[index];

                var serverFilter = new VeldaVioFilter(recordFilter, _cardSourceId);

                // Setup the transaction handlers to deal with responses from the server.
                transaction.LockExists += TransactionLockExists;
                // A missing resource during this rename is reported as a broken lock.
                transaction.ResourceNotFound += TransactionLockBroken;

                // False means a lock exists and the user chose not to break it, so no prompt is
                // shown.
                if (!transaction.BeginTransaction(serverFilter, _userId, false, out noObjectFound))
                {
                    return false;
                }

                string oldFilterName = recordFilter.Name;
                string newFilterName;
                bool okClicked;

                // Prompt the user for a new name. If they didn't click Ok, then just return as nothing
                // happened, otherwise set okClicked to true.
                newFilterName = WpfUtilities.ShowTextPrompt(UiLocalizationUtilities.Translate("Enter New Filter Name"), UiLocalizationUtilities.Translate("Enter a new name for <ST>.", oldFilterName), oldFilterName);
                // An empty or null reply from the prompt is treated as cancel, so a filter can
                // never be renamed to an empty name.
                okClicked = !String.IsNullOrEmpty(newFilterName);

                // Check to see if the same filter was given. Also check to ensure a filter with the requested name doesn't already exist.
                if (!String.Equals(oldFilterName, newFilterName) && IsFilterNamePresent(newFilterName))
                {
                    // The message is shown only while this user still holds the lock; if the lock
                    // was lost the rename is dropped without it.
                    if (transaction.OwnsLock(_userId))
                    {
                        MessageBox.Show(UiLocalizationUtilities.Translate("The filter <ST> already exists. Please enter a different name.", newFilterName), "Filter Exists");
                    }

                    okClicked = false;
                }

                if (okClicked)
                {
                    // Both the server object and its filter data carry the name, and both must
                    // change or the saved filter and its listing disagree.
                    serverFilter.FilterObject.Name = newFilterName;
                    serverFilter.FilterObject.FilterData.Name = newFilterName;

                    transaction.SyncWithServer(_userId, out noObjectFound);
                    // The local name changes even if the sync reports no object found, so the list
                    // can show a name the server did not store.
                    _filterList[index].Name = newFilterName;
                }

                // True is returned on cancel and on a duplicate name as well; it only means no
                // error occurred.
                return true;
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
            finally
            {
                // Runs on every path, including early returns, so the lock taken by
                // BeginTransaction is always released.
                transaction.EndTransaction(_userId);
            }
        }

        /// <summary>
        /// Determines if a filter name is present in the local filter list.
        /// </summary>
        /// <param name="filterName">Name of the filter.</param>
        /// <returns>True if the filter exists, false otherwise.</returns>
        Boolean IsFilterNamePresent(string filterName)
        {
            foreach (RecordFilter filter in _filterList)
            {
                if (String.Equals(filter.Name, filterName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delegate method that informs this instance when a server resource is locked.
        /// </summary>
        /// <param name="existingLock">The IDataLock provided by the server that is locking the resource.</param>
        /// <param name="breakLock">If set to true the caller owns this lock now.</param>
        public void TransactionLockExists(Dalladex.VeldaVio.Models.IDataLock existingLock, out bool breakLock)
        {
            breakLock = VeldaVioUiServices.ShowServerResourcesLockDialog(existingLock);
        }

        /// <summary>
        /// Delegate function that informs this instance that the data lock the user had has been
        /// broken by an administrator.
        /// </summary>
        public void TransactionLockBroken()
        {
            VeldaVioUiServices.ShowDataLockBrokenMessage();
        }
    }
}
