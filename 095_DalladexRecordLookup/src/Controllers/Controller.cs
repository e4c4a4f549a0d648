using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.SettingsWindows;
namespace Dalladex.RecordLookup.Controllers
{
    public static class Controller
    {
        public static bool ShowHostRecordLookupSettingsForm(ref HostLookupSettings hostLookupSettings)
        {
            // HostLookupSettings is used through its RecordLookupSettings base; the object the
            // dialog returns is copied back, so the caller's reference gets the accepted edits.
            RecordLookupSettings recordLookupSettings = hostLookupSettings;
            var result = ShowRecordLookupSettingsForm(ref recordLookupSettings, RecordLookupSettings.UsageOptions.HostLookup);
            hostLookupSettings = (HostLookupSettings)recordLookupSettings;
            return result;
        }

        /// <summary>
        /// Displays the Record Lookup settings form using the settings passed in as a reference.  Any changes accepted by the user will be saved in the same reference.
        /// </summary>
        /// <param name="recordLookupSettings">Reference to the Record Lookup settings to use and store the changes to.</param>
        /// <param name="usage">The type of record that we're looking for.  The configurable list of fields to search and log changes based on this.  Also, helps determine which methods to call back to when needing data for the fields.</param>
        /// <returns>True when the user chooses OK, False otherwise.</returns>
        public static bool ShowRecordLookupSettingsForm(ref RecordLookupSettings recordLookupSettings, RecordLookupSettings.UsageOptions usage)
        {
            var recordLookupSettingsWindow = new SettingsWindow();

            // VeldaVio connections are replaced with the linked group tables connection
            // before the dialog shows, and the replacement stays in the caller's settings even
            // when the dialog is cancelled.
            if (recordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.IsVeldaVio)
            {
                recordLookupSettings.DatabaseSettings.DatabaseConnectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            }

            recordLookupSettingsWindow.GetColumns += SettingsWindowGetColumns;
            recordLookupSettingsWindow.GetVeldaVioConnectionSettings += SettingsWindowGetVeldaVioConnectionSettings;

            recordLookupSettingsWindow.WriteValuesToUi(recordLookupSettings, usage);

            bool? showDialog = recordLookupSettingsWindow.ShowDialog();

            // Only OK replaces the caller's settings; Cancel or closing the window leaves them as
            // they were.
            if (showDialog == true)
            {
                recordLookupSettings = recordLookupSettingsWindow.ReadValuesFromUi();
                return true;
            }

            // Both null and false end here, so the lines after this one are never reached.
            if (showDialog != true)
            {
                return false;
            }

            return showDialog.HasValue;
        }

        /// <summary>
        /// The search fields reference is replaced only when the user accepts; otherwise it keeps
        /// its old value.
        /// </summary>
        public static void ShowRecordLookupSearchFieldsForm(Dictionary<string, string> recordLookupFields, ref RecordLookupFieldCollection searchFields, RecordLookupSettings.DataSourceOptions hostDataSourceOption, RecordLookupSettings.UsageOptions usage)
        {
            var win = new RecordLookupSearchFieldsWindow();
            win.WriteValuesToUi(recordLookupFields, searchFields, hostDataSourceOption, usage);
            var showDialog = win.ShowDialog();

            if (showDialog == true)
            {
                searchFields = win.ReadValuesFromUi();
            }
        }

        public static void ShowRecordLookupLogFieldsForm(Dictionary<string, string> recordLookupFields, ref RecordLookupFieldCollection logFields, RecordLookupSettings.DataSourceOptions hostDataSourceOption)
        {
            var win = new RecordLookupLogFieldsWindow();
            win.WriteValuesToUi(recordLookupFields, logFields, hostDataSourceOption);
            var showDialog = win.ShowDialog();

            if (showDialog == true)
            {
                logFields = win.ReadValuesFromUi();
            }
        }

        public static void ShowImportFieldMappingsForm(ref List<RecordLookupField> importLookupFields, Dictionary<string, string> sourceDatabaseTextFields, Dictionary<string, string> sourceDatabaseBinaryFields, bool isSourceLdap)
        {
            var win = new ImportFieldMappingsWindow(importLookupFields, sourceDatabaseTextFields, sourceDatabaseBinaryFields, isSourceLdap);
            var showDialog = win.ShowDialog();

            if (showDialog == true)
            {
                importLookupFields = win.GetFieldMappings();
            }
        }

        #region Card Source Key Fields

        /// <summary>
        /// This method should be called from the summary screen after someone has
        /// selected Next at the end of the wizard.
        /// </summary>
        internal static void MatchCardSourceLookupFieldsToImportFieldMappings(PgKeyFields keyFields, ImportLookupSettings importSettings)
        {
            // Fills SearchFields in key field order with each key field that has a matching import
            // mapping, compared without case, and stops once every search field slot is used.
            if ((importSettings == null) || (keyFields == null))
            {
                return;
            }

            int index = 0;

            // A key field named by more than one mapping fills one slot per matching mapping.
            foreach (string keyField in keyFields.LookupField)
            {
                if (string.IsNullOrEmpty(keyField))
                {
                    continue;
                }

                foreach (var importField in importSettings.ImportFieldMappings)
                {
                    if (importField == null || string.IsNullOrEmpty(importField.FieldName))
                    {
                        continue;
                    }

                    if (!string.Equals(importField.FieldName, keyField, StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    // Slots past the last match keep their old FieldName.
                    importSettings.SearchFields[index].FieldName = keyField;
                    index++;

                    if (index >= importSettings.SearchFields.Count)
                    {
                        return;
                    }
                }
            }

            return;
        }

        #endregion
        
        /// <summary>
        /// Used by Import Center to automatically create mappings between records in a Lookup DB
        /// and the available database column names.
        /// </summary>
        /// <param name="lookupFields">Lookup fields being mapped.</param>
        /// <param name="fieldsToMap">Column names/Database fields to map to.</param>
        public static void AutoMapFields(ref List<RecordLookupField> lookupFields, List<string> fieldsToMap)
        {
            // Any failure is handled and swallowed, so fields mapped before the failure keep their
            // new captions and the rest stay as they were.
            try
            {
                foreach (var lookupField in lookupFields)
                {
                    lookupField.Caption = AutoMapper.AutoMapItem(lookupField.FieldName, fieldsToMap);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// A VeldaVio connection is swapped for the linked group tables connection, and the
        /// swap goes back to the caller through ref.
        /// </summary>
        private static List<string> GetLookupDatabaseColumns(ref DatabaseConnectionInfo connectionInfo, string tableName, bool retrieveBinaryColumns)
        {
            if (connectionInfo.IsVeldaVio)
            {
                connectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            }

            if (retrieveBinaryColumns)
            {
                return DalladexDatabaseFactory.GetSchemaBinaryColumnNames(connectionInfo, tableName);
            }

            return DalladexDatabaseFactory.GetSchemaTextColumnNames(connectionInfo, tableName);
        }

        /// <summary>
        /// Used by various classes to retrieve the database columns associated with a table in the 
        /// lookup database.
        /// </summary>
        /// <param name="connectionInfo">Lookup's <see cref="DatabaseConnectionInfo"/>.</param>
        /// <param name="tableName">Table/View name of the table being retrieved.</param>
        /// <returns><see cref="List{T}"/> containing the textual fields in the table.</returns>
        public static List<string> GetLookupDatabaseColumns(ref DatabaseConnectionInfo connectionInfo, string tableName)
        {
            return GetLookupDatabaseColumns(ref connectionInfo, tableName, false);
        }

        /// <summary>
        /// Returns an empty string, never null, for bad input, unsupported usage, a failed read, no
        /// rows, a missing column or any exception.
        /// </summary>
        public static string GetColumnValueFromLookupDatabase(RecordLookupSettings lookupSettings, int lookupTableId, string columnName, RecordLookupSettings.UsageOptions usageOption)
        {
            DataTable actionResult;
            
            try
            {
                // Table ids start at 1, so zero or a negative id is rejected up front.
                if (lookupSettings == null || lookupTableId < 1 || String.IsNullOrEmpty(columnName))
                {
                    return String.Empty;
                }

                if (usageOption != RecordLookupSettings.UsageOptions.BorrowerLookup && usageOption != RecordLookupSettings.UsageOptions.HostLookup)
                {
                    return String.Empty;
                }

                //  Create the input Dictionary.
                TokenValueDictionary inputTokens = new TokenValueDictionary();

                // The stored visit or loan supplies the record's primary key, which becomes the
                // single lookup input under the settings' key column.
                if (usageOption == RecordLookupSettings.UsageOptions.HostLookup)
                {
                    var returnTokens = new List<string> { "ID" };
                    var notifyResultsSet = new VisitTable { Id = lookupTableId };

                    if (!notifyResultsSet.ReadFromVeldaVio(returnTokens, false))
                    {
                        return String.Empty;
                    }

                    inputTokens.Add(lookupSettings.PrimaryKey, notifyResultsSet.HostPrimaryKey);
                }
                else
                {
                    var returnTokens = new List<string> { new BorrowTable().ColumnId };
                    var notifyResultsSet = new BorrowTable { Id = lookupTableId };

                    if (!notifyResultsSet.ReadFromVeldaVio(returnTokens, false))
                    {
                        return String.Empty;
                    }

                    inputTokens.Add(lookupSettings.PrimaryKey, notifyResultsSet.BorrowerPrimaryKey);
                }

                //  Create the output Dictionary.
                var outputTokens = new TokenValueDictionary { { columnName, columnName } };
                
                //  Retrieve the data.
                bool previousEnableStrictMatchingValue = lookupSettings.EnableStrictMatching;
                // Strict matching is forced for this lookup and put back afterwards; if the lookup
                // throws, the catch runs first and the old value is not restored.
                lookupSettings.EnableStrictMatching = true;
                actionResult = lookupSettings.ExecuteRecordLookup(inputTokens, outputTokens, true);
                lookupSettings.EnableStrictMatching = previousEnableStrictMatchingValue;

                //  Return data, if any, to calling processes.
                if (actionResult == null || actionResult.Rows.Count < 1 || !actionResult.Columns.Contains(columnName))
                {
                    return String.Empty;
                }

                // Only the first row is read; a DBNull value gives an empty string.
                return actionResult.Rows[0][columnName].ToString();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return String.Empty;
            }
        }

        private static void SettingsWindowGetColumns(ColumnsEventArgs eventArgs)
        {
            // Local copy, so the VeldaVio swap changes only this variable, and the primary
            // key is then read over the same connection.
            DatabaseConnectionInfo connectionInfo = eventArgs.DalladexDatabaseSettings.DatabaseConnectionInfo;
            string tableName = eventArgs.DalladexDatabaseSettings.TableInfo.TableName;
            
            eventArgs.Columns = GetLookupDatabaseColumns(ref connectionInfo, tableName, eventArgs.RetrieveBinaryColumns);
            eventArgs.PrimaryKey = DalladexDatabaseFactory.GetPrimaryKeyColumn(connectionInfo, tableName);
        }

        private static void SettingsWindowGetVeldaVioConnectionSettings(GetVeldaVioConnectionSettingsEventArgs eventArgs)
        {
            eventArgs.VeldaVioConnectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
        }
    }
}
