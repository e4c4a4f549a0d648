using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Dalladex.WatchListManager.AmberRoad.Views;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// Helper class for showing the dialogs of the connector
    /// </summary>
    public static class ShowDialogs
    {
        /// <summary>
        /// Called when the util is requested to show the custom configuration dialog
        /// </summary>
        /// <param name="connectionSettings">Provides the settings that are configured for each connection to the utility</param>
        /// <param name="cardFields">Provides the list of fields that are on the batch card being configured</param>
        /// <returns>Status of whether or not the user dismissed the dialog with an OK button</returns>
        public static bool ShowAmberRoadConfigurationDialog(AmberRoadConnectionSettings connectionSettings, List<string> cardFields)
        {
            AmberRoadConfigurationDialog dlg = new AmberRoadConfigurationDialog();

            // Init the dialog and show it to the user
            dlg.InitializeDialog(connectionSettings, cardFields);
            // Only OK counts as acceptance; Cancel or closing the window leaves connectionSettings
            // as it was.
            bool result = (dlg.ShowDialog() == DialogResult.OK);

            // The settings are written into the caller's connectionSettings object through Assign,
            // so no new settings instance is returned.
            if (result)
            {
                // Save the current settings when the user dismissed the dialog with an OK
                connectionSettings.Assign(dlg.GetConnectionSettings());
            }

            // Clean up after the form
            dlg.Dispose();

            return result;
        }


        /// <summary>
        /// Called when the user has requested to see the matching records after running the check
        /// </summary>
        /// <param name="searchResults">Provides the dataset of the entries that matched the specified criteria</param>
        /// <returns>The result the user has selected for handling matched records</returns>
        public static WatchListResultCodes ShowMatchingRecords(DataSet searchResults)
        {
            WatchListResultCodes result;

            // A null dataset is reported as ErrorOccured without showing any dialog.
            if (searchResults == null)
            {
                return WatchListResultCodes.ErrorOccured; 
            }

            WatchListResults resultsDlg = new WatchListResults();
            // Any failure while filling the grid, showing the dialog or reading the choice is
            // turned into the ErrorOccured code instead of reaching the caller.
            try
            {
                // Init the results to be shown in the datagrid
                resultsDlg.InitializeDataGrid(searchResults);
                // Show the dialog
                resultsDlg.ShowDialog();
                // Now retrieve the action specified by the user
                result = resultsDlg.GetResultCode();
            }
            catch (Exception)
            {
                result = WatchListResultCodes.ErrorOccured;
            }
            // The code comes from the dialog itself; the value ShowDialog returns is not checked.
            return result;
        }

    }
}
