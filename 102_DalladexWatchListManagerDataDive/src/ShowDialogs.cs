/*
 * Shows this watchlist source's two modal dialogs, one to edit connection settings and one to list
 * matching records and return a result code. Each method creates its dialog, initializes it, shows
 * it modally, reads its result after it closes, then disposes it.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using SyneRa.Exceptions;
using Dalladex.WatchListManager.DataDiver.Views;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    //
    // public methods called by Data Capture when adding a wt button for this vendor
    //
    #region Public Static Methods

    public static class ShowDialogs
    {
        /// <summary>
        /// Returns null unless the dialog closes with OK, so callers must treat null as a cancelled
        /// edit.
        /// </summary>
        public static DataDiverConnectionSettings ShowDataDiverConfigurationDialog(
            DataDiverConnectionSettings connectionSettings)
        {
            var dataDiverConfigurationDialog = new DataDiverConfigurationDialog();
            DataDiverConnectionSettings result = null;

            dataDiverConfigurationDialog.InitializeDialog(connectionSettings);

            bool success = dataDiverConfigurationDialog.ShowDialog() == DialogResult.OK;

            if (success)
            {
                // The settings are read and cloned before Dispose runs on the dialog.
                result = dataDiverConfigurationDialog.GetConnectiongSettings().DeepClone();
            }

            dataDiverConfigurationDialog.Dispose();

            return result;
        }

        public static WatchListResultCodes ShowMatchingRecords(
            XmlDocument watchListResults)
        {
            WatchListResultCodes watchListResultCode;

            var watchListResultsDialog = new WatchListResults();

            try
            {
                watchListResultsDialog.InitializeDataGrid(watchListResults);
                watchListResultsDialog.ShowDialog();

                // Read only after ShowDialog returns, once the user has closed the grid.
                watchListResultCode = watchListResultsDialog.GetWatchListResultCode();
            }
            catch (Exception exception)
            {
                // A failure while loading or showing the grid is reported here and turned into
                // ErrorOccured, so the caller always gets a result code.
                exception.HandleException();
                watchListResultCode = WatchListResultCodes.ErrorOccured;
            }
            finally
            {
                // Runs on both paths, so the dialog is disposed whether the grid loaded or failed.
                watchListResultsDialog.Dispose();
            }

            return watchListResultCode;
        }
    }

    #endregion
}
