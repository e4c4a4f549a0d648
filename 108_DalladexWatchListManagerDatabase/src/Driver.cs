#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.WatchListManager.Database.Views;
using Dalladex.WatchListManager.Utilities;

#endregion

namespace Dalladex.WatchListManager.Database
{
   /// <summary>
   /// Implementation of a specific watch list, which encapsulates all functionality
   /// for a specific data source.
   /// </summary>
   public class Driver : WatchListDriver<DbWatchListConnectionSettings, DbWatchListSearchData, DbWatchListSetup>
   {
      #region Methods

      /// <summary>
      /// Performs the watch list check by comparing the parameters in the Database Watch List settings
      /// against the database.
      /// </summary>
      public override WatchListResultCodes PerformWatchListCheck(
         DbWatchListSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
      {
         using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name)) {
            try {
               DatabaseConnectionInfo connectionInfo = settings.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo;
               // A Veldavio cannot reach the watch list database itself, so the linked group
               // tables connection is used instead.
               if (connectionInfo.IsVeldaVio) {
                  // Veldavio doesn't have direct access to the database so get the connection info from linked-dalladex-tables
                  connectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
               }
               TableSource tableSource = new TableSource(connectionInfo.CreateDatabase(),
                  settings.ConnectionSettings.WatchListDatabaseSettings.TableInfo.TableName,
                  settings.ConnectionSettings.WatchListDatabaseSettings.TableInfo.PrimaryKey);

               //we will perform a query for each or criteria and then merge the datatables into one returned in merge;
               //othwerwise if just one criteria queries just that one
               DataTable matchingRecords1 = GetWatchListMatchForCriteria(settings.SearchData.SearchCriteria1, tableSource);
               // An empty criteria set yields null rather than an empty table, which is how the
               // checks below tell an unused set from one with no hits.
               DataTable matchingRecords2 = GetWatchListMatchForCriteria(settings.SearchData.SearchCriteria2, tableSource);

               // With no usable criteria in either set nothing was searched, and the check passes.
               if (matchingRecords1 == null && matchingRecords2 == null) {
                  //no matching records, no merge
                  return WatchListResultCodes.PersonNotOnWatchList;
               }

               //get a table with all matching records for bot critieria(merged)
               DataTable matchingRecords;
               if (matchingRecords1 != null && matchingRecords2 != null) {
                  // Merge folds the second set's rows into the first table; the two sets act as
                  // alternatives, so a record matching either counts.
                  matchingRecords1.Merge(matchingRecords2);
                  matchingRecords = matchingRecords1;
               } else if ((matchingRecords1 == null) && (matchingRecords2 != null)) {
                  matchingRecords = matchingRecords2;
               } else {
                  matchingRecords = matchingRecords1;
               }

               // Filters ran but found no rows, so the person is not on the list.
               if (matchingRecords.Rows.Count < 1) {
                  return WatchListResultCodes.PersonNotOnWatchList;
               }

               if (showMatchingRecords) {
                  return ShowMatchingRecords(matchingRecords);
               }
               // Without the dialog any match is a failure; with it the operator's choice decides
               // the result.
               return WatchListResultCodes.PersonOnWatchListDenied;
            } catch (Exception ex) {
               // HandleException decides whether to rethrow; the message is kept in ErrorMessage
               // either way.
               bool rethrow = ex.HandleException();
               ErrorMessage = ex.Message;
               if (rethrow) {
                  throw;
               }
               return WatchListResultCodes.ErrorOccured;
            }
         }
      }

      /// <summary>
      /// Retrieves the field names of the watch list database table.
      /// </summary>
      /// <param name="connectionSettings">A reference to the DbWatchListConnectionSettings.</param>
      /// <returns>A list of database field names</returns>
      public static List<string> GetDatabaseFieldNames(DbWatchListConnectionSettings connectionSettings)
      {
         // Unconfigured or missing settings give an empty list, so auto-mapping finds nothing
         // instead of failing.
         if (connectionSettings == null || !connectionSettings.WatchListDatabaseSettings.IsConfigured()) {
            return new List<string>();
         }

         try {
            DatabaseConnectionInfo connectionInfo = connectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo;
            if (connectionInfo.IsVeldaVio) {
               connectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            }
            var columns = connectionInfo.CreateDatabase().ReadSchemaColumns(
               connectionInfo.DatabaseType, connectionSettings.WatchListDatabaseSettings.TableInfo.TableName, connectionInfo.DatabaseName);

            List<string> fields = new List<string>();
            // Field names come from the schema column keys; on a handled error an empty list is
            // returned.
            fields.AddRange(columns.Keys);
            return fields;
         } catch (Exception ex) {
            if (ex.HandleException()) {
               throw;
            }
            return new List<string>();
         }
      }

      /// <summary>
      /// Show the matching records.
      /// </summary>
      /// <param name="matchingRecords"></param>
      /// <returns></returns>
      private static WatchListResultCodes ShowMatchingRecords(DataTable matchingRecords)
      {
         // A null table gives an error result without opening the dialog.
         if (matchingRecords == null) {
            return WatchListResultCodes.ErrorOccured;
         }
         WatchListResultCodes resultCode;
         using (WatchListResultsDialog watchListResultsDialog = new WatchListResultsDialog()) {
            try {
               watchListResultsDialog.InitializeDataGrid(matchingRecords);
               watchListResultsDialog.ShowDialog();
               // The result code is read after the modal dialog closes, while it is still
               // undisposed.
               resultCode = watchListResultsDialog.GetResultCode();
            } catch (Exception ex) {
               if (ex.HandleException()) {
                  throw;
               }
               resultCode = WatchListResultCodes.ErrorOccured;
            }
         }
         return resultCode;
      }

      /// <summary>
      /// Get the matching records for the associated criteria.
      /// </summary>
      /// <param name="searchCriteria"></param>
      /// <param name="tableSource"></param>
      /// <returns></returns>
      private static DataTable GetWatchListMatchForCriteria(
         List<DalladexKeyValuePair<string, string>> searchCriteria, TableSource tableSource)
      {
         //Build the filter based on the pairs we've mapped for the query...
         var filterList = BuildFilterListForSearchCriteria(searchCriteria);
         // Null signals that this criteria set has no usable pairs and must be skipped, not read
         // as an unfiltered query.
         if (filterList.Count < 1) {
            return null;
         }

         //Fetch the matching records from the database...
         TableRows tableRows = new TableRows(tableSource);
         // Reads only rows that match every filter in the list.
         tableRows.Read(false, filterList, null);
         return tableRows.Table;
      }

      /// <summary>
      /// Iterate over the mapped field criteria (key/value pairs) and construct a filter list.
      /// </summary>
      /// <param name="searchCriteria"></param>
      /// <returns></returns>
      private static List<FilterCriteria> BuildFilterListForSearchCriteria(
         List<DalladexKeyValuePair<string, string>> searchCriteria)
      {
         List<FilterCriteria> filterList = new List<FilterCriteria>();
         foreach (DalladexKeyValuePair<string, string> pair in searchCriteria) {
            string dbFieldName = pair.Key;
            string cardFieldName = pair.Value;

            //Make sure the database field of the pair is set...
            if (!string.IsNullOrEmpty(dbFieldName)) {
               // Each pair compares the database field with Like against the card field name given
               // as the value.
               FilterCriteria criteria = new FilterCriteria(
                  dbFieldName, DalladexCompareMethod.Like, cardFieldName);

               // Duplicate pairs give one filter, so repeated mappings add no extra conditions.
               if (!filterList.Contains(criteria)) {
                  filterList.Add(criteria);
               }
            }
         }
         return filterList;
      }

      #endregion
   }
}
