namespace Dalladex.Database.FilterUi.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Dalladex.Desktop.Wpf;
    using Dalladex.VeldaVio;
    using Dalladex.VeldaVio.Filters;
    using Dalladex.VeldaVio.Transactions;
    using Dalladex.VeldaVio.Ui;
    using Dalladex.UiLocalization;
    using SyneRa.Exceptions;
    using Views;

    /// <summary>
    /// This class provides methods to execute and/or display FilterUi objects without
    /// consumers needing ot know anything about the underlying mechanics or object themselves.
    /// </summary>
    public static class FilterUiController
    {
        /// <summary>
        /// Shows a dialog box used to load filters.
        /// </summary>
        /// <param name="cardSourceId">The cardsource id.</param>
        /// <param name="userId">The user's id.</param>
        /// <param name="canUserModifyFilters">When true, the user can rename and delete filters.</param>
        /// <param name="filterToLoad">Set to the loaded filter when the user click OK.</param>
        /// <param name="listModified">Set to true is modifications were made to the
        /// list of filters.</param>
        /// <returns>True when the user clicks OK, false otherwise.</returns>
        public static bool ShowLoadFilterDialog(int cardSourceId, int userId,
                                                bool canUserModifyFilters,
                                                out RecordFilter filterToLoad,
                                                out bool listModified)
        {
            var form = new LoadFilterWindow(new ViewModels.LoadFilterViewModel(cardSourceId, userId, canUserModifyFilters));
            form.ShowDialog();
            // Read before the cancel check so the caller learns of deletes and renames even when
            // the dialog is cancelled.
            listModified = form.ListModified;

            // A null result counts as OK here, because only an explicit false is treated as
            // cancel.
            if (form.DialogResult == false)
            {
                filterToLoad = null;
                return false;
            }

            filterToLoad = form.FilterToLoad;
            return true;
        }

        /// <summary>
        /// Shows a dialog box to save a filter.
        /// </summary>
        /// <param name="cardSourceId">The cardsource id.</param>
        /// <param name="userId">The user's id.</param>
        /// <param name="currentFilter">The filter to save.</param>
        /// <returns>True when a filter is saved, false otherwise.</returns>
        public static bool ShowSaveFilterDialog(int cardSourceId, int userId, RecordFilter currentFilter)
        {
            Window form = new SaveFilterWindow(new ViewModels.SaveFilterViewModel(cardSourceId, userId, currentFilter));
            form.ShowDialog();

            // A null DialogResult, such as closing the window, counts as not saved.
            return form.DialogResult == true;
        }

        /// <summary>
        /// Returns a list of filter for the specified Cardsource.
        /// </summary>
        /// <param name="cardSourceId">The cardsource id.</param>
        /// <returns>List of RecordFilter for the Cardsource, null if none are found.</returns>
        public static List<RecordFilter> GetAllRecordFiltersForCardSource(int cardSourceId)
        {
            return VeldaVioDataManager.Instance().GetRecordFilterListForCardSource(cardSourceId);
        }

        /// <summary>
        /// Shows a dialog box (and its associated UI) that allows to user to create and
        /// save a new filter.
        /// </summary>
        /// <param name="cardSourceId">The cardsource id.</param>
        /// <param name="userId">The user's id.</param>
        /// <param name="columnList">Th list of available columns from which to have the user
        /// choose columns to display.</param>
        /// <param name="addedFilter">The filter resulting from the edit.</param>
        /// <returns>True if OK was pressed, false otherwise.</returns>
        public static bool AddNewFilter(int cardSourceId, int userId, List<DalladexSchemaColumn> columnList,
                                        out RecordFilter addedFilter)
        {
            // The new filter is not locked because it has no server copy yet; it is sent with
            // AddToServer after OK.
            var form = new FilterWindow(new RecordFilter(), columnList, cardSourceId, userId, false, false, false,
                                        true, false, "");
            form.ShowDialog();

            // As in the load dialog, only an explicit false is treated as cancel.
            if (form.DialogResult == false)
            {
                addedFilter = null;
                return false;
            }

            addedFilter = form.GetRecordFilter();
            
            // Need to update the server with this new filter
            VeldaVioFilter serverFilter = new VeldaVioFilter(addedFilter, cardSourceId);

            // The return value reflects the server add, so a filter the user confirmed can still
            // give false.
            return serverFilter.AddToServer();
        }

        /// <summary>
        /// Shows a dialog box (and its associated UI) to edit the passed in filter.
        /// </summary>
        /// <param name="filter">The filter to be edited.</param>
        /// <param name="cardSourceId">The Cardsource id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="noObjectFound">Set to true if the transaction failed because an
        /// object was not found on the server (Such as from a data lock break).</param>
        /// <param name="columnList">The list of columns the user can choose from.</param>
        /// <returns>True if the filter has been edited, false otherwise.</returns>
        public static bool EditFilter(ref RecordFilter filter, int cardSourceId, int userId,
                                out bool noObjectFound, List<DalladexSchemaColumn> columnList)
        {
            // Need to create a transaction for the server
            var transaction = new ServerTransactions();
            noObjectFound = false;

            try
            {
                if (filter == null)
                {
                    return false;
                }

                // Edits go into a deep copy so the caller's filter stays untouched if the user
                // cancels or the sync fails.
                RecordFilter editedFilter = filter.DeepClone();
                var serverFilter = new VeldaVioFilter(editedFilter, cardSourceId);

                // Setup the transaction handlers to deal with responses from the server.
                transaction.LockExists += TransactionLockExists;
                // This method reacts to an admin lock break, not ResourceNotFound as rename does,
                // so a missing resource shows no message here.
                transaction.DataLockBrokeByAdmin += TransactionLockBroken;

                // Save the filter's id. We will need this value later when re-saving the filter.
                int filterId = filter.Id;

                // The serverUtilities will return False if the user declines to break an existing lock. In this
                // instance we won't do anything and simply return.
                if (!transaction.BeginTransaction(serverFilter, userId, false, out noObjectFound))
                {                    
                    return false;
                }

                // Show the filter form to the user so they can make their changes.
                FilterWindow form = new FilterWindow(editedFilter, columnList, cardSourceId, userId, false, false, false, true, false, "");
                form.ShowDialog();

                // User cancelled, silently exit
                if (form.DialogResult == null || form.DialogResult == false)
                {
                    return false;
                }

                editedFilter = form.GetRecordFilter();

                // Since GetRecordFilter returns a new, and thus non-ID-sync'd, filter, we need to copy the id back over,
                // otherwise a new filter gets created instead of editing the existing one.
                editedFilter.Id = filterId;

                // The server object is pointed at the new filter and its id is reset, since
                // SetFilter alone may not carry the preserved id.
                serverFilter.SetFilter(editedFilter, cardSourceId);
                serverFilter.Id = editedFilter.Id;

                bool success = transaction.SyncWithServer(userId, out noObjectFound);
                // Ended early so the lock is released before the result is checked; the finally
                // block ends it a second time.
                transaction.EndTransaction(userId);

                if (!success || noObjectFound)
                {
                    return false;
                }

                // The caller's reference is replaced only on success, with a copy of what was
                // synced, so later edits do not alter the server object.
                filter = serverFilter.FilterObject.FilterData.DeepClone();

                return true;
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
            finally
            {
                transaction.EndTransaction(userId);
            }
        }

        /// <summary>
        /// Prompts the user to enter a new name for the passed in filter, then updates the
        /// server with the new name. Returns true if the rename was successful, false otherwise.
        /// </summary>
        /// <param name="filter">The filter to be renamed.</param>
        /// <param name="cardSourceId">The Cardsource id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="noObjectFound">Set to true if the rename fails because an transaction
        /// object was not found (Data lock break).</param>
        public static bool RenameFilter(RecordFilter filter, int cardSourceId, int userId, out bool noObjectFound)
        {
            // Need to create a transaction for the server
            var transaction = new ServerTransactions();
            noObjectFound = false;
            
            try
            {
                if (filter == null)
                {
                    return false;
                }

                var serverFilter = new VeldaVioFilter(filter, cardSourceId);

                // Setup the transaction handlers to deal with responses from the server.
                transaction.LockExists += TransactionLockExists;
                // ResourceNotFound is shown as a broken lock in this method, while DeleteFilter
                // shows it as a missing resource.
                transaction.ResourceNotFound += TransactionLockBroken;

                // The serverUtilities will return False if the user declines to break an existing lock. In this instance
                // we won't do anything and simply return.
                if (!transaction.BeginTransaction(serverFilter, userId, false, out noObjectFound))
                {
                    return false;
                }

                string oldFilterName = filter.Name;
                string newFilterName;
                bool okClicked;

                // Prompt the user for a new name. If they didn't click Ok, then just return as nothing
                // happened, otherwise set okClicked to true.
                newFilterName = WpfUtilities.ShowTextPrompt(UiLocalizationUtilities.Translate("Enter New Filter Name"), UiLocalizationUtilities.Translate("Enter a new name for <ST>.", oldFilterName), oldFilterName);
                okClicked = !String.IsNullOrEmpty(newFilterName);
                
                // Check to see if the same filter was given. Also check to ensure a filter with the requested name doesn't already exist.
                if (!String.Equals(oldFilterName, newFilterName))
                {
                    VeldaVioDataManager drawer = VeldaVioDataManager.Instance();

                    // Unlike the view model rename, this asks the server, so names saved by other
                    // users are also caught.
                    if (drawer.DoesFilterNameExist(newFilterName, cardSourceId))
                    {
                        if (transaction.OwnsLock(userId))
                        {
                            MessageBox.Show(UiLocalizationUtilities.Translate("The filter <ST> already exists. Please enter a different name.", newFilterName), "Filter Exists");
                        }

                        okClicked = false;
                    }
                }

                if (okClicked)
                {
                    serverFilter.FilterObject.Name = newFilterName;
                    serverFilter.FilterObject.FilterData.Name = newFilterName;

                    transaction.SyncWithServer(userId, out noObjectFound);
                    
                }

                // True covers cancel and duplicate names too; it signals only that no exception
                // occurred.
                return true;
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
            finally
            {
                transaction.EndTransaction(userId);
            }
        }

        /// <summary>
        /// Prompts the user in order to delete a filter, then does the actual removal
        /// from the server.
        /// </summary>
        /// <param name="filter">The filter to be deleted.</param>
        /// <param name="cardSourceId">The Cardsource id.</param>
        /// <param name="userId">The user's id.</param>
        /// <param name="noObjectFound">If true the serverResources has been modified
        /// (As in a lock break).</param>
        /// <returns>Returns true if the filter is deleted, false otherwise. Note that
        /// no feedback is given is the lock is "broken" by an administrator.</returns>
        public static bool DeleteFilter(RecordFilter filter, int cardSourceId, int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            // No null check is done here, unlike EditFilter and RenameFilter, and the name is read
            // before anything else.
            var serverFilter = new VeldaVioFilter(filter, cardSourceId);

            // Confirmation comes before the transaction so no lock is taken if the user says No.
            if (MessageBox.Show(UiLocalizationUtilities.Translate("Are you sure that you want to permanently delete <ST>?", serverFilter.FilterObject.Name), UiLocalizationUtilities.Translate("Delete Filter"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return false;
            }

            ServerTransactions transaction = new ServerTransactions();

            // Setup the transaction handlers to deal with responses from the VeldaVio.
            transaction.LockExists += TransactionLockExists;
            // Delete subscribes to all three events: missing resource, existing lock, and admin
            // lock break.
            transaction.ResourceNotFound += TransactionResourceNotFound;
            transaction.DataLockBrokeByAdmin += TransactionLockBroken;

            if (!transaction.BeginTransaction(serverFilter, userId, false, out noObjectFound))
            {
                // User declined to break the existing lock.
                return false;
            }

            // The sync result is ignored, so true is returned even when noObjectFound is set;
            // callers must also check noObjectFound.
            transaction.DeleteFromServer(userId, out noObjectFound);
            // This method has no try/finally, so an exception from the server calls skips
            // EndTransaction.
            transaction.EndTransaction(userId);
            return true;
        }

        /// <summary>
        /// Delegate function that displays an error when a cardsource is not found on the Dalladex Server.
        /// </summary>
        static void TransactionResourceNotFound()
        {
            VeldaVioUiServices.ShowServerResourceMissingMessage();
        }

        /// <summary>
        /// Delegate method that informs this instance when a server resource is locked.
        /// </summary>
        /// <param name="existingLock">The IDataLock provided by the server that is locking the resource.</param>
        /// <param name="breakLock">If set to true the caller owns this lock now.</param>
        static void TransactionLockExists(Dalladex.VeldaVio.Models.IDataLock existingLock, out bool breakLock)
        {
            breakLock = VeldaVioUiServices.ShowServerResourcesLockDialog(existingLock);
        }

        /// <summary>
        /// Delegate function that informs this instance that the data lock the user had has been
        /// broken by an administrator.
        /// </summary>
        static void TransactionLockBroken()
        {
            VeldaVioUiServices.ShowDataLockBrokenMessage();
        }        
    }
}
