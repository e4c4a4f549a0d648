/*
 * Drives a record-lookup wizard by keeping the current lookup settings, the last result table, the
 * selected record and the selected visit as state shared between calls. Search methods first clear
 * that state and then refill it, and the view-model builders read it afterwards to produce titles,
 * descriptions, search columns and result rows. Visits are found through VeldaVio in one of three
 * ways: by pre-registration code, by the selected visitor, or by entered search fields. Each visit
 * found is then checked against the workstation location and the selected card source unless
 * AllLocations or AllGroups is set. IsRecordSelectionNeeded decides whether the user must pick a
 * row or whether the first row is selected automatically.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.RecordLookup.Controllers
{
    public class RecordLookupWizardController
    {
        /// <summary>
        /// Chooses which settings class Reset creates and which texts, barcode column and
        /// add-record rules apply. Changing it does not replace LookupSettings until Reset runs
        /// again.
        /// </summary>
        public RecordLookupSettings.UsageOptions Usage { get; set; }
        public RecordLookupSettings LookupSettings { get; set; }
        public SearchResult SelectedRecord { get; set; }
        public VisitTable SelectedVisit { get; set; }
        /// <summary>
        /// Holds the rows returned by the last Search. Each search method sets it back to null
        /// first, and it stays null when the lookup returns nothing or the field list is null.
        /// FillResultList, TooManyMatchesError, GetNumberOfRecords, IsRecordSelectionNeeded,
        /// SelectFirstRecord and GetRecordForImport all read it.
        /// </summary>
        private DataTable ResultRecords { get; set; } = null;
        /// <summary>
        /// Set by every search path and copied into the search form view model, so the form
        /// reflects only the outcome of the most recent search.
        /// </summary>
        private bool ShowNoRecordsFoundMessage { get; set; } = false;
        public bool AllowAddRecord { get; set; } = true;
        public bool AllowBlankSearchFields { get; set; } = true;
        public bool UseSearchFieldsOnly { get; set; } = false;
        public bool ShowSkipSearchButton { get; set; } = false;
        public bool RetrieveAllRecords { get; set; } = false;
        public bool SelectFromList { get; set; } = false;
        public bool ShowMultipleMatches { get; set; } = false;
        public bool AllLocations { get; set; } = false;
        public bool AllGroups { get; set; } = false;
        /// <summary>
        /// True only after SearchForVisit(preRegCode) finds a visit that passes the location and
        /// group rules. While it is set, SearchForVisitForSelectedVisitor keeps that visit instead
        /// of querying again.
        /// </summary>
        public bool VisitRetrievedByConfirmationCode { get; set; } = false;

        public RecordLookupWizardController()
        {
            // Usage still holds its default enum value here, so the settings type created depends
            // on that default. Callers set Usage and call Reset again to get settings for another
            // usage.
            Reset();
        }

        /// <summary>
        /// Clears the selected record and visit and the retrieve-all and confirmation-code flags,
        /// but leaves ResultRecords and ShowNoRecordsFoundMessage as they were. If Usage matches
        /// none of the cases, LookupSettings keeps its previous value.
        /// </summary>
        public void Reset()
        {
            SelectedRecord = null;
            SelectedVisit = null;
            RetrieveAllRecords = false;
            VisitRetrievedByConfirmationCode = false;

            switch (Usage)
            {
                case RecordLookupSettings.UsageOptions.CardholderLookup:
                case RecordLookupSettings.UsageOptions.VisitorLookup:
                    // Cardholder and visitor lookups share one settings type and differ only in
                    // the texts and barcode column chosen later.
                    LookupSettings = new CustomerDatabaseLookupSettings();
                    break;

                case RecordLookupSettings.UsageOptions.HostLookup:
                    LookupSettings = new HostLookupSettings();
                    break;

                case RecordLookupSettings.UsageOptions.BorrowerLookup:
                    LookupSettings = new BorrowerLookupSettings();
                    break;

                case RecordLookupSettings.UsageOptions.ImportLookup:
                    LookupSettings = new ImportLookupSettings();
                    break;
            }
        }

        /// <summary>
        /// Turns the selected row into tokens keyed by each import mapping's field name. It returns
        /// an empty dictionary when the usage is not import, and null when no record or source row
        /// is selected, so callers can tell these cases apart.
        /// </summary>
        public TokenValueDictionary GetRecordForImport()
        {
            #region validations

            if (Usage != RecordLookupSettings.UsageOptions.ImportLookup)
            {
                return new TokenValueDictionary();
            }

            if (SelectedRecord == null)
            {
                return null;
            }

            var selectedRecord = SelectedRecord.SourceDataRow;

            if (selectedRecord == null)
            {
                return null;
            }

            #endregion

            // This cast sits outside the try block, so if LookupSettings is not an
            // ImportLookupSettings the exception reaches the caller instead of being handled here.
            var importSettings = (ImportLookupSettings)LookupSettings;

            var tokenValueDictionary = new TokenValueDictionary();

            try
            {
                foreach (var fieldMapping in importSettings.ImportFieldMappings)
                {
                    if (!string.IsNullOrEmpty(fieldMapping.Caption))
                    {
                        // The mapping caption is used as the column name. Mappings whose caption
                        // is not a column of the result table are skipped, so they never reach the
                        // row indexer.
                        if (!ResultRecords.Columns.Contains(fieldMapping.Caption))
                        {
                            continue;
                        }

                        var value = selectedRecord[fieldMapping.Caption];

                        // A database null comes back from a DataRow as DBNull, not null, so it
                        // passes this check and is added below as the empty string produced by
                        // DBNull.ToString().
                        if (value == null) continue;

                        // Byte-array columns are written as the prefix "ByteArray" followed by the
                        // decimal bytes joined with commas; for example, bytes {1, 255} become
                        // "ByteArray1,255".
                        if(value.GetType() == typeof(byte[]))
                        {
                            var bytes = (byte[])value;
                            tokenValueDictionary.Add(fieldMapping.FieldName, "ByteArray" + string.Join(",", bytes));
                        }
                        else
                        {
                            tokenValueDictionary.Add(fieldMapping.FieldName, value.ToString());
                        }
                    }
                }

                return tokenValueDictionary;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Returns whatever tokens were added before the failure, so a caller may get a
                // partial mapping rather than null.
                return tokenValueDictionary;
            }
        }

        public SearchFormViewModel GetSearchFormViewModel()
        {
            var viewModel = new SearchFormViewModel();
            try
            {
                // The kiosk check chooses between self-service wording addressed to the visitor
                // and operator wording used at a staffed desk.
                var isKiosk = Features.Instance().IsKiosk();
                viewModel.AllowBlankSearchFields = AllowBlankSearchFields;
                // Search-fields-only mode is honoured only in the Professional and Custom
                // editions; elsewhere it is forced off.
                viewModel.UseSearchFieldsOnly = UseSearchFieldsOnly && (Features.Instance().Edition == Edition.Professional || Features.Instance().Edition == Edition.Custom);
                viewModel.ShowSkipButton = ShowSkipSearchButton;

                RecordLookupFieldCollection searchFieldCollection;

                switch (Usage)
                {
                    case RecordLookupSettings.UsageOptions.HostLookup:
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Enter Host Information") : UiLocalizationUtilities.Translate("Lookup Host Information");
                        viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Please enter the details of the person that you are visiting in the search form below.") : UiLocalizationUtilities.Translate("Enter the details of the person hosting the visitor in the search form below.");
                        break;

                    case RecordLookupSettings.UsageOptions.VisitorLookup:
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Enter Your Information") : UiLocalizationUtilities.Translate("Visitor Search");
                        // The kiosk text is the same in both branches. For operators, the
                        // barcode-scan hint appears only when search-fields-only mode is off,
                        // since that mode hides the barcode entry.
                        viewModel.Description = viewModel.UseSearchFieldsOnly ? 
                            isKiosk ? UiLocalizationUtilities.Translate("Please enter your information in the form below.") : UiLocalizationUtilities.Translate("Enter the visitor information in the form below.") : 
                            isKiosk ? UiLocalizationUtilities.Translate("Please enter your information in the form below.") : UiLocalizationUtilities.Translate("If the visitor has their pre-registration e-mail, scan the barcode now. Otherwise enter their information in the form below.");
                        break;

                    case RecordLookupSettings.UsageOptions.CardholderLookup:
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Enter Your Information") : UiLocalizationUtilities.Translate("Cardholder Search");
                        viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Please enter your information in the form below.") : UiLocalizationUtilities.Translate("Enter the cardholder's information to lookup their record.");
                        break;

                    case RecordLookupSettings.UsageOptions.BorrowerLookup:
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Enter Your Information") : UiLocalizationUtilities.Translate("Lookup Borrower Record");
                        viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Please enter your information in the form below.") : UiLocalizationUtilities.Translate("Enter the borrower's information in the search form below.");
                        break;

                    case RecordLookupSettings.UsageOptions.ImportLookup:
                        viewModel.Title = UiLocalizationUtilities.Translate("Import Record Data");
                        viewModel.Description = UiLocalizationUtilities.Translate("Locate the record to import by entering as much of the requested information as possible.");
                        break;
                }

                // Without settings, the view model carries only the title, description and flags,
                // with no barcode or search columns.
                if (LookupSettings == null)
                {
                    return viewModel;
                }

                // The show-all-records option is offered only when select-from-list is enabled and
                // the data source is not LDAP.
                viewModel.AllRecordsOptionAvailable = LookupSettings.EnableSelectFromList && !(LookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap);

                switch (Usage)
                {
                    case RecordLookupSettings.UsageOptions.VisitorLookup:
                        // Visitors are identified by pre-registration code, so their barcode
                        // column is the primary key. Cardholders use the configured barcode field
                        // and caption, and every other usage gets no barcode column.
                        viewModel.BarcodeColumn.ColumnName = LookupSettings.PrimaryKey;
                        viewModel.BarcodeColumn.Caption = UiLocalizationUtilities.Translate("Pre-Registration Code");
                        break;
                    case RecordLookupSettings.UsageOptions.CardholderLookup:
                        viewModel.BarcodeColumn.ColumnName = LookupSettings.BarcodeField;
                        viewModel.BarcodeColumn.Caption = LookupSettings.BarcodeFieldCaption;
                        break;
                    default:
                        viewModel.BarcodeColumn.ColumnName = string.Empty;
                        viewModel.BarcodeColumn.Caption = string.Empty;
                        break;
                }

                viewModel.MaskBarcodeValue = LookupSettings.MaskBarcodeField;

                searchFieldCollection = LookupSettings.SearchFields;

                // The index i is shared between the settings collection and SearchColumnList, so
                // each field keeps its position on the form. Null or unnamed fields leave their
                // slot untouched instead of shifting later fields up. SearchColumnList needs at
                // least as many slots as there are search fields.
                for (var i = 0; i < searchFieldCollection.Count; i++)
                {
                    var recordLookupField = searchFieldCollection[i];

                    if (recordLookupField == null)
                    {
                        continue;
                    }

                    var fieldName = recordLookupField.FieldName;

                    if (string.IsNullOrEmpty(fieldName))
                    {
                        continue; 
                    }

                    viewModel.SearchColumnList[i].ColumnName = fieldName;
                    // An empty caption falls back to the field name, so a field "LASTNAME" with no
                    // caption is shown as "LASTNAME".
                    viewModel.SearchColumnList[i].Caption = string.IsNullOrEmpty(recordLookupField.Caption) ? fieldName : recordLookupField.Caption;
                }

                viewModel.ShowNoRecordsFoundMessage = ShowNoRecordsFoundMessage;
                // Evaluated against ResultRecords from the last Search, so the form only shows
                // this error after a search has run.
                viewModel.ShowTooManyMatchesError = TooManyMatchesError();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return viewModel;
        }

        /// <summary>
        /// Uses LookupSettings without a null check, and FillResultList walks ResultRecords. This
        /// method therefore expects settings to exist and a Search to have produced a table.
        /// </summary>
        public SearchResultViewModel GetSearchResultViewModel()
        {
            var viewModel = new SearchResultViewModel
            {
                Usage = Usage,
                SearchFields = LookupSettings.SearchFields,
                LogFields = LookupSettings.LogFields,
                ShowAddNewButton = (Usage == RecordLookupSettings.UsageOptions.VisitorLookup || Usage == RecordLookupSettings.UsageOptions.CardholderLookup) && AllowAddRecord
            };

            var isKiosk = Features.Instance().IsKiosk();
            
            switch (Usage)
            {
                case RecordLookupSettings.UsageOptions.HostLookup:
                    viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Select Host") : UiLocalizationUtilities.Translate("Select Host");
                    viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Select your host from the following list.") : UiLocalizationUtilities.Translate("Select the host from the following search list.");
                    break;

                case RecordLookupSettings.UsageOptions.VisitorLookup:
                    // With RetrieveAllRecords the list is the full record set rather than matches,
                    // so the wording switches from "matching records" to a plain selection list.
                    if (RetrieveAllRecords)
                    {
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Select A Record") : UiLocalizationUtilities.Translate("Visitors");  
                        viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Select your record from the following list.") : UiLocalizationUtilities.Translate("Select an existing visitor or register a new visitor.");
                    }
                    else
                    {
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Matching Records Found") : UiLocalizationUtilities.Translate("Matching Visitor Records Found");
                        viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Select your record from the following list.") : UiLocalizationUtilities.Translate("Select an existing visitor record or register as a new visitor.");
                    }
                    viewModel.AddNewButtonText = RetrieveAllRecords ? UiLocalizationUtilities.Translate("Register New Visitor") : UiLocalizationUtilities.Translate("Register as New Visitor");
                    break;

                case RecordLookupSettings.UsageOptions.BorrowerLookup:
                    if (RetrieveAllRecords)
                    {
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Select A Record") : UiLocalizationUtilities.Translate("Select A Borrower");
                    }
                    else
                    {
                        viewModel.Title = isKiosk ? UiLocalizationUtilities.Translate("Matching Records Found") : UiLocalizationUtilities.Translate("Matching Records Found");  
                    }
                    viewModel.Description = isKiosk ? UiLocalizationUtilities.Translate("Select your record from the following list.") : UiLocalizationUtilities.Translate("Select the borrower from the following list.");
                    break;

                case RecordLookupSettings.UsageOptions.CardholderLookup:
                    viewModel.Title = UiLocalizationUtilities.Translate("Matching Records Found");
                    viewModel.Description = UiLocalizationUtilities.Translate("Select a record or click 'Add New Record' to enroll a new cardholder."); 
                    viewModel.AddNewButtonText = UiLocalizationUtilities.Translate("Add New Record");
                    break;

                case RecordLookupSettings.UsageOptions.ImportLookup:
                    viewModel.Title = UiLocalizationUtilities.Translate("Matching Records Found");
                    viewModel.Description = UiLocalizationUtilities.Translate("Select a record from the following list.");
                    break;
            }

            // Fills the result list after the texts are set. This step relies on ResultRecords
            // being non-null.
            FillResultList(viewModel);

            return viewModel;
        }

        /// <summary>
        /// Resets all selection state, reads the visit with this pre-registration code, and accepts
        /// it only if it passes the same location and card-source rules as
        /// IsVisitValidForLocationAndGroup. An accepted visit also triggers a visitor record
        /// search.
        /// </summary>
        public void SearchForVisit(string preRegCode )
        {
            SelectedVisit = null;
            SelectedRecord = null;
            ResultRecords = null;
            VisitRetrievedByConfirmationCode = false;

            var visitFound = GetVisitForPreRegCode(preRegCode);

            if (visitFound != null
                && (AllLocations || (visitFound.LocationId != null && ApplicationServices.GetWorkstationLocation() == visitFound.LocationId))
                && (AllGroups || (visitFound.CardSourceId != null && VeldaVioDataManager.Instance().SelectedCardSource.Id == visitFound.CardSourceId)))
            {
                SelectedVisit = visitFound;
                // This search runs with clearSelectedVisit false, so the visit just stored
                // survives. The confirmation-code flag is set only afterwards, because Search with
                // that argument does not touch it.
                SearchForVisitorFromSelectedVisit();
                VisitRetrievedByConfirmationCode = true;
                // Overrides whatever message flag the nested Search left, because a visit was
                // found even if the visitor search returned no rows.
                ShowNoRecordsFoundMessage = false;
                return;
            }

            ShowNoRecordsFoundMessage = true;
        }

        /// <summary>
        /// Looks for the visit belonging to SelectedRecord, unless a confirmation code already
        /// supplied the visit. visitFound reports whether SelectedVisit is set when the method
        /// returns.
        /// </summary>
        public void SearchForVisitForSelectedVisitor(bool isForSignOut, out bool visitFound)
        {
            visitFound = false;
            if (VisitRetrievedByConfirmationCode)
            {
                visitFound = SelectedVisit != null;
                return;
            }

            SelectedVisit = null;

            // Without a selected record this returns null, so visitFound stays false and the
            // no-records message is raised.
            var visitForSelectedVisitor = GetVisitForSelectedVisitor(isForSignOut);

            if (IsVisitValidForLocationAndGroup(visitForSelectedVisitor))
            {
                SelectedVisit = visitForSelectedVisitor;
                visitFound = true;
                ShowNoRecordsFoundMessage = false;
            }
            else
            {
                ShowNoRecordsFoundMessage = true;
            }
        }

        /// <summary>
        /// Searches visits directly from the entered fields. Visitor record state and any
        /// confirmation-code visit are cleared first, so only the visit found here remains
        /// selected.
        /// </summary>
        public void SearchForVisit(TokenValueDictionary searchFields, bool isForSignOut, out bool visitFound)
        {
            visitFound = false;
            SelectedVisit = null;
            VisitRetrievedByConfirmationCode = false;
            SelectedRecord = null;
            ResultRecords = null;

            var visitForSearchFields = GetVisitForSearchFields(searchFields, isForSignOut);

            if (IsVisitValidForLocationAndGroup(visitForSearchFields))
            {
                SelectedVisit = visitForSearchFields;
                visitFound = true;
                ShowNoRecordsFoundMessage = false;
            }
            else
            {
                ShowNoRecordsFoundMessage = true;
            }
        }

        /// <summary>
        /// Example: with AllLocations false, workstation location 3, visit location 3, AllGroups
        /// false, visit card source 7 and selected card source 7, the result is true. A visit with
        /// a null LocationId fails unless AllLocations is set.
        /// </summary>
        private bool IsVisitValidForLocationAndGroup(VisitTable visitTable)
        {
            if (visitTable == null)
            {
                return false;
            }

            if (!AllLocations && (visitTable.LocationId == null || ApplicationServices.GetWorkstationLocation() != visitTable.LocationId))
            {
                return false;
            }

            if (AllGroups) return true;

            if (visitTable.CardSourceId == null) return false;

            if (VeldaVioDataManager.Instance().SelectedCardSource.Id != visitTable.CardSourceId)
            {
                return false;
            }

            // The earlier null check has already returned for a missing CardSourceId, so this
            // always yields true at this point.
            return visitTable.CardSourceId != null;
        }

        /// <summary>
        /// Builds a VisitTable holding only the code and asks VeldaVio to read it by the PreRegCode
        /// column. A false read status is turned into null.
        /// </summary>
        private static VisitTable GetVisitForPreRegCode(string preRegCode)
        {
            var visitForPreRegCode = new VisitTable
            {
                PreRegCode = preRegCode
            };

            var status = visitForPreRegCode.ReadFromVeldaVio(new List<string>{"PreRegCode"}, false);

            return !status ? null : visitForPreRegCode;
        }

        private VisitTable GetVisitForSelectedVisitor(bool isForSignOut)
        {
            if (SelectedRecord == null)
            {
                return null;
            }

            // Results are sorted on ArrivalDate, and only the first visit in that order is used.
            var sortExpression = new List<KeyValuePair<string, bool>>{new KeyValuePair<string, bool>("ArrivalDate", true)};

            var searchCriteria = new List<FilterCriteria>
            {
                new FilterCriteria("VisitorPrimaryKey", DalladexCompareMethod.Equal, SelectedRecord.PrimaryKey)
            };
            
            if (isForSignOut)
            {
                // Sign-out looks for any Arrived visit of this visitor, with no date window.
                searchCriteria.Add(new FilterCriteria("ArrivalStatus", DalladexCompareMethod.Equal, VisitArrivalStatuses.Arrived));
            }
            else
            {
                var today = DateTime.Today;
                var tomorrow = DateTime.Today.AddDays(1);
                // The parenthesis strings group the six date criteria into three pairs: arrival
                // today, departure today, or arrival on or before today with departure on or after
                // tomorrow. Or is set on each pair's closing criterion. For example, a visit that
                // arrived yesterday and departs the day after tomorrow matches only the third
                // pair.
                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.GreaterThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "(((" });
                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.LessThan, tomorrow.ToMsAccess()) { EndParenthesis = "))", LogicalOperation = JdoFilterLogicalOperation.Or });

                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.GreaterThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "((" });
                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.LessThan, tomorrow.ToMsAccess()) { EndParenthesis = "))", LogicalOperation = JdoFilterLogicalOperation.Or });

                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.LessThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "((" });
                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.GreaterThanOrEqual, tomorrow.ToMsAccess()) { EndParenthesis = ")))" });
                // Unlike the search-field path, a visit found for a chosen visitor must also still
                // be NotArrived, so a visit already signed in is not offered again for sign-in.
                searchCriteria.Add(new FilterCriteria("ArrivalStatus", DalladexCompareMethod.Equal, VisitArrivalStatuses.NotArrived));
            }

            var visits = VeldaVioDataManager.Instance().GetRecordList<VisitTable, Dalladex.VeldaVio.Models.Visit>(searchCriteria, sortExpression);
            // A null or empty list gives null, which IsVisitValidForLocationAndGroup treats as no
            // visit.
            return visits == null || visits.Count < 1 ? null : (VisitTable)visits[0];
        }

        /// <summary>
        /// Maps the card source's barcode field and its first four lookup fields onto the visit's
        /// visitor columns with Like comparisons, skipping empty values. For example, a barcode
        /// token "123" adds VisitorPrimaryKey Like "123". With null searchFields, only the status
        /// or date criteria remain.
        /// </summary>
        private VisitTable GetVisitForSearchFields(TokenValueDictionary searchFields, bool isForSignOut)
        {
            var cardSourceSettings = VeldaVioDataManager.Instance().SelectedCardSource;

            var sortExpression = new List<KeyValuePair<string, bool>>{new KeyValuePair<string, bool>("ArrivalDate", true)};

            var searchCriteria = new List<FilterCriteria>();

            if (searchFields != null)
            {
                var searchValue = searchFields.GetValueForToken(cardSourceSettings.PgKeyFields.BarcodeField);
                if (!string.IsNullOrEmpty(searchValue))
                {
                    searchCriteria.Add(new FilterCriteria("VisitorPrimaryKey", DalladexCompareMethod.Like, searchValue));
                }
                // LookupField is read at indexes 0 to 3, so the card source needs at least four
                // lookup field entries.
                searchValue = searchFields.GetValueForToken(cardSourceSettings.PgKeyFields.LookupField[0]);
                if (!string.IsNullOrEmpty(searchValue))
                {
                    searchCriteria.Add(new FilterCriteria("VisitorLookupField1", DalladexCompareMethod.Like, searchValue));
                }
                searchValue = searchFields.GetValueForToken(cardSourceSettings.PgKeyFields.LookupField[1]);
                if (!string.IsNullOrEmpty(searchValue))
                {
                    searchCriteria.Add(new FilterCriteria("VisitorLookupField2", DalladexCompareMethod.Like, searchValue));
                }
                searchValue = searchFields.GetValueForToken(cardSourceSettings.PgKeyFields.LookupField[2]);
                if (!string.IsNullOrEmpty(searchValue))
                {
                    searchCriteria.Add(new FilterCriteria("VisitorLookupField3", DalladexCompareMethod.Like, searchValue));
                }
                searchValue = searchFields.GetValueForToken(cardSourceSettings.PgKeyFields.LookupField[3]);
                if (!string.IsNullOrEmpty(searchValue))
                {
                    searchCriteria.Add(new FilterCriteria("VisitorLookupField4", DalladexCompareMethod.Like, searchValue));
                }
            }

            if (isForSignOut)
            {
                // As with the selected-visitor path, sign-out matches any Arrived visit regardless
                // of dates.
                searchCriteria.Add(new FilterCriteria("ArrivalStatus", DalladexCompareMethod.Equal, VisitArrivalStatuses.Arrived));
            }
            else
            {
                var today = DateTime.Today;
                var tomorrow = DateTime.Today.AddDays(1);
                // Same date window as GetVisitForSelectedVisitor, without the NotArrived status
                // filter.
                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.GreaterThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "(((" });
                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.LessThan, tomorrow.ToMsAccess()) { EndParenthesis = "))", LogicalOperation = JdoFilterLogicalOperation.Or });

                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.GreaterThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "((" });
                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.LessThan, tomorrow.ToMsAccess()) { EndParenthesis = "))", LogicalOperation = JdoFilterLogicalOperation.Or });

                searchCriteria.Add(new FilterCriteria("ArrivalDate", DalladexCompareMethod.LessThanOrEqual, today.ToMsAccess()) { BeginParenthesis = "((" });
                searchCriteria.Add(new FilterCriteria("DepartureDate", DalladexCompareMethod.GreaterThanOrEqual, tomorrow.ToMsAccess()) { EndParenthesis = ")))" });
            }

            var visits = VeldaVioDataManager.Instance().GetRecordList<VisitTable, Dalladex.VeldaVio.Models.Visit>(searchCriteria, sortExpression);
            return visits == null || visits.Count < 1 ? null : (VisitTable)visits[0];
        }

        /// <summary>
        /// clearSelectedVisit is false only when a search is driven from an already selected visit,
        /// so that visit is not dropped. The selected record and result table are always cleared.
        /// </summary>
        public void Search(TokenValueDictionary searchFieldsAndValues, bool clearSelectedVisit = true)
        {
            #region reset properties

            if (clearSelectedVisit)
            {
                SelectedVisit = null;
                VisitRetrievedByConfirmationCode = false;
            }
            
            SelectedRecord = null;
            ResultRecords = null;

            #endregion

            var fieldsToRetrieve = LookupSettings.GetListOfFieldsToRetrieve();

            // A null field list ends the search with ResultRecords null and the message flag left
            // as it was.
            if (fieldsToRetrieve == null)
            {
                return;
            }

            // The last argument is false only for import lookups and true for every other usage.
            var resultTable = LookupSettings.ExecuteRecordLookup(searchFieldsAndValues, fieldsToRetrieve, Usage != RecordLookupSettings.UsageOptions.ImportLookup);

            ResultRecords = resultTable;

            if (resultTable != null && resultTable.Rows.Count > 0)
            {
                ShowNoRecordsFoundMessage = false;
            }
            else
            {
                // An empty result raises the no-records message, except for visitor and cardholder
                // lookups that allow adding a record, where the user can create a new record
                // instead.
                if (Usage == RecordLookupSettings.UsageOptions.VisitorLookup || Usage == RecordLookupSettings.UsageOptions.CardholderLookup)
                {
                    if (AllowAddRecord)
                    {
                        ShowNoRecordsFoundMessage = false;
                    }
                    else
                    {
                        ShowNoRecordsFoundMessage = true;
                    }
                }
                else
                {
                    ShowNoRecordsFoundMessage = true;
                }
            }
        }

        private void SearchForVisitorFromSelectedVisit()
        {
            // Runs only for visitor lookups with a selected visit; other usages keep whatever the
            // caller set.
            if (SelectedVisit == null || Usage != RecordLookupSettings.UsageOptions.VisitorLookup)
            {
                return;
            }

            // Searches by the lookup primary key using the visitor key stored on the visit.
            var searchFieldAndValue = new TokenValueDictionary
            {
                {LookupSettings.PrimaryKey, SelectedVisit.VisitorPrimaryKey}
            };

            Search(searchFieldAndValue, false);
        }

        /// <summary>
        /// Example: two result rows with EnableChooseFromMultipleMatches false gives true, while
        /// one row or a null table gives false.
        /// </summary>
        private bool TooManyMatchesError()
        {
            if (ResultRecords == null)
            {
                return false;
            }

            return !LookupSettings.EnableChooseFromMultipleMatches && ResultRecords.Rows.Count > 1;
        }

        public int GetNumberOfRecords()
        {
            if (ResultRecords != null)
            {
                return ResultRecords.Rows.Count;
            }

            return 0;
        }

        /// <summary>
        /// May select a record as a side effect. Null or empty results give false with nothing
        /// selected, and more than one row gives true. A single row is auto-selected when the
        /// confirmation screen is off, or for a visitor lookup with a selected visit; otherwise the
        /// user must confirm it.
        /// </summary>
        public bool IsRecordSelectionNeeded()
        {
            if (ResultRecords == null)
            {
                return false;
            }

            if (ResultRecords.Rows.Count <= 0)
            {
                return false;
            }

            if (ResultRecords.Rows.Count > 1)
            {
                return true;
            }

            if (!LookupSettings.EnableConfirmationScreen)
            {
                SelectFirstRecord();
                return false;
            }

            // The row count is already known to be exactly 1 here, so this reduces to a visitor
            // lookup with a selected visit.
            if (!(Usage == RecordLookupSettings.UsageOptions.VisitorLookup && SelectedVisit != null && ResultRecords.Rows.Count == 1))
            {
                return true;
            }

            SelectFirstRecord();
            return false;
        }

        #region // Private Methods //

        /// <summary>
        /// Replaces LookupSettings with customer-database settings built from the selected card
        /// source. The barcode field serves as both primary key and barcode, and the search fields
        /// come from the card source's lookup fields and captions.
        /// </summary>
        internal void LoadCustomerDatabaseLookupSettings()
        {
            var cardSourceSettings = VeldaVioDataManager.Instance().SelectedCardSource;

            LookupSettings = new CustomerDatabaseLookupSettings
            {
                DataSourceOption = RecordLookupSettings.DataSourceOptions.Database,
                DatabaseSettings = cardSourceSettings.CustomerDatabaseSettings,
                EnableChooseFromMultipleMatches = ShowMultipleMatches,
                EnableStrictMatching = false,
                EnableConfirmationScreen = true,
                EnableSelectFromList = SelectFromList,
                PrimaryKey = cardSourceSettings.PgKeyFields.BarcodeField,
                BarcodeField = cardSourceSettings.PgKeyFields.BarcodeField,
                BarcodeFieldCaption = cardSourceSettings.PgKeyFields.BarcodeFieldCaption,
                MaskBarcodeField = false,
                LogFields = new RecordLookupFieldCollection(0),
                SearchFields = new RecordLookupFieldCollection(cardSourceSettings.PgKeyFields.LookupField, cardSourceSettings.PgKeyFields.LookupFieldCaption)
            };
        }

        /// <summary>
        /// Builds the same SearchResult from row 0 that FillResultList builds for each row, so the
        /// two mappings must stay in step. It reads search fields 0 to 3 and log fields 0 to 7 by
        /// index.
        /// </summary>
        private void SelectFirstRecord()
        {
            SelectedRecord = null;

            if (ResultRecords == null || ResultRecords.Rows.Count < 1)
            {
                return;
            }

            var logFields = LookupSettings.LogFields;
            var searchFields = LookupSettings.SearchFields;

            var row = ResultRecords.Rows[0];

            var item = new SearchResult
            {
                Selected = false,
                PrimaryKey = GetRowValue(row, LookupSettings.PrimaryKey).ToString(),
                RecordLookupField1 = GetRowValue(row, searchFields[0].FieldName).ToString(),
                RecordLookupField2 = GetRowValue(row, searchFields[1].FieldName).ToString(),
                RecordLookupField3 = GetRowValue(row, searchFields[2].FieldName).ToString(),
                RecordLookupField4 = GetRowValue(row, searchFields[3].FieldName).ToString(),
                LogField1 = GetRowValue(row, logFields[0].FieldName).ToString(),
                LogField2 = GetRowValue(row, logFields[1].FieldName).ToString(),
                LogField3 = GetRowValue(row, logFields[2].FieldName).ToString(),
                LogField4 = GetRowValue(row, logFields[3].FieldName).ToString(),
                LogField5 = GetRowValue(row, logFields[4].FieldName).ToString(),
                LogField6 = GetRowValue(row, logFields[5].FieldName).ToString(),
                LogField7 = GetRowValue(row, logFields[6].FieldName).ToString(),
                LogField8 = GetRowValue(row, logFields[7].FieldName).ToString(),
                SourceDataRow = row
            };

            SelectedRecord = item;
        }

        private void FillResultList(SearchResultViewModel viewModel)
        {
            var logFields = LookupSettings.LogFields;
            var searchFields = LookupSettings.SearchFields;

            // The view model references the same DataTable instance as ResultRecords. A null
            // ResultRecords makes the loop below throw.
            viewModel.SearchResultsTable = ResultRecords;

            foreach (DataRow row in ResultRecords.Rows)
            {
                var item = new SearchResult
                {
                    Selected = false,
                    PrimaryKey = GetRowValue(row, LookupSettings.PrimaryKey).ToString(),
                    RecordLookupField1 = GetRowValue(row, searchFields[0].FieldName).ToString(),
                    RecordLookupField2 = GetRowValue(row, searchFields[1].FieldName).ToString(),
                    RecordLookupField3 = GetRowValue(row, searchFields[2].FieldName).ToString(),
                    RecordLookupField4 = GetRowValue(row, searchFields[3].FieldName).ToString(),
                    LogField1 = GetRowValue(row, logFields[0].FieldName).ToString(),
                    LogField2 = GetRowValue(row, logFields[1].FieldName).ToString(),
                    LogField3 = GetRowValue(row, logFields[2].FieldName).ToString(),
                    LogField4 = GetRowValue(row, logFields[3].FieldName).ToString(),
                    LogField5 = GetRowValue(row, logFields[4].FieldName).ToString(),
                    LogField6 = GetRowValue(row, logFields[5].FieldName).ToString(),
                    LogField7 = GetRowValue(row, logFields[6].FieldName).ToString(),
                    LogField8 = GetRowValue(row, logFields[7].FieldName).ToString(),
                    SourceDataRow = row
                };

                viewModel.SearchResultsList.Add(item);
            }
        }

        /// <summary>
        /// Upper-cases the field name before reading the column and returns the value as a string.
        /// A null name throws at ToUpper and, like a missing column, goes through HandleException
        /// and yields an empty string. An empty name yields an empty string directly.
        /// </summary>
        private static object GetRowValue(DataRow row, string fieldName)
        {
            try
            {
                var upperCaseColumnName = fieldName.ToUpper();

                return !string.IsNullOrEmpty(upperCaseColumnName) ? row[upperCaseColumnName].ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        #endregion // Private Methods //

        /// <summary>
        /// Overwrites only the four search-behaviour flags with workstation values, matching those
        /// used by LoadCustomerDatabaseLookupSettings, and leaves data source and field settings
        /// unchanged. It does nothing when no settings exist.
        /// </summary>
        public void LoadTaskSearchSettingsFromWorkstation()
        {
            if (LookupSettings == null)
            {
                return;
            }

            LookupSettings.EnableChooseFromMultipleMatches = ShowMultipleMatches;
            LookupSettings.EnableStrictMatching = false;
            LookupSettings.EnableConfirmationScreen = true;
            LookupSettings.EnableSelectFromList = SelectFromList;
        }
    }
}
