/*
 * Code-behind for a dialog that edits field filters through twelve rows: four lookup-field rows
 * and eight log-field rows, each a filter control tied to one numbered column. InitializeDialog
 * takes the caller's model, shows a row only when the model's caption list has text for it, and
 * preloads the row from the model's FieldFilters. ReadValuesFromUi clears that same FieldFilters
 * and refills it with one criterion for each in-use row, with the row's column as the left
 * operand. The OK handler validates every row before it sets a true dialog result; Cancel sets
 * false.
 */
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.VeldaVio.Reports.Views
{
    /// <summary>Interaction logic for ReportFieldFiltersWindow.xaml</summary>
    public partial class ReportFieldFiltersWindow : DalladexWindow
    {
        /// <summary>
        /// Starts as a default instance from the constructor and is replaced by the caller's own
        /// model object in InitializeDialog; ReadValuesFromUi writes into whichever instance is
        /// held here.
        /// </summary>
        private ReportFieldFiltersWindowModel _model;

        public ReportFieldFiltersWindow()
        {
            // Must run first, because it creates the XAML-named controls and the localization step
            // below works on them.
            InitializeComponent();
            // A default model keeps _model non-null until InitializeDialog supplies the real one.
            _model = new ReportFieldFiltersWindowModel();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// Keeps a reference to the caller's model, not a copy, and lays out the rows. Caption
        /// indexes are zero-based while column slots are one-based, so caption 0 pairs with control
        /// 1 and slot 1.
        /// </summary>
        public void InitializeDialog(ReportFieldFiltersWindowModel model)
        {
            _model = model;
            Title = _model.Title;
            TextBlockDescription.Text = _model.Description;

            //
            // populate the lookup fields
            //
            var lookupFieldCaption = _model.LogFieldList.GetSearchFieldCaption(0);
            // Both section headings start collapsed and are turned on by the first visible row in
            // their section, so a section with no captions shows no heading. For example, if only
            // search caption 2 has text, the heading is shown once, through
            // LookupFieldFilterControl3.
            TextBlockSearchFields.Visibility = System.Windows.Visibility.Collapsed;
            TextBlockRecordFields.Visibility = System.Windows.Visibility.Collapsed;

            // A null or empty caption only hides the row. The control is not written to and keeps
            // any values it already held, and ReadValuesFromUi and IsInputValid still read it.
            if (string.IsNullOrEmpty(lookupFieldCaption))
            {
                LookupFieldFilterControl1.Visibility = System.Windows.Visibility.Collapsed;
            } else
            {
                LookupFieldFilterControl1.Visibility = System.Windows.Visibility.Visible;
                // The same helper and arguments are used in ReadValuesFromUi to name the rebuilt
                // criterion's column. Both places must stay identical, or saved filters will not
                // be found again when the dialog reopens.
                var filterColumnName = Utilities.GetLogPersonLookupFieldColumnName(1, _model.IsForHostBorrower,
                    true);
                // Restores any criterion already stored for this column into the row, along with
                // its caption and column name.
                LookupFieldFilterControl1.WriteValuesToUi(lookupFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockSearchFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Second lookup row: caption 1, LookupFieldFilterControl2, slot 2.
            lookupFieldCaption = _model.LogFieldList.GetSearchFieldCaption(1);

            if (string.IsNullOrEmpty(lookupFieldCaption))
            {
                LookupFieldFilterControl2.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LookupFieldFilterControl2.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonLookupFieldColumnName(2, _model.IsForHostBorrower,
                    true);
                LookupFieldFilterControl2.WriteValuesToUi(lookupFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                // Setting the heading visible again for later rows has no further effect once any
                // lookup row is shown.
                TextBlockSearchFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Third lookup row: caption 2, slot 3.
            lookupFieldCaption = _model.LogFieldList.GetSearchFieldCaption(2);

            if (string.IsNullOrEmpty(lookupFieldCaption))
            {
                LookupFieldFilterControl3.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LookupFieldFilterControl3.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonLookupFieldColumnName(3, _model.IsForHostBorrower,
                    true);
                LookupFieldFilterControl3.WriteValuesToUi(lookupFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockSearchFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Fourth and last lookup row: caption 3, slot 4.
            lookupFieldCaption = _model.LogFieldList.GetSearchFieldCaption(3);

            if (string.IsNullOrEmpty(lookupFieldCaption))
            {
                LookupFieldFilterControl4.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LookupFieldFilterControl4.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonLookupFieldColumnName(4, _model.IsForHostBorrower,
                    true);
                LookupFieldFilterControl4.WriteValuesToUi(lookupFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockSearchFields.Visibility = System.Windows.Visibility.Visible;
            }

            //
            // populate the log fields
            //
            var logFieldCaption = _model.LogFieldList.GetLogFieldCaption(0);

            // Log-field rows follow the same pattern but use GetLogFieldCaption and
            // GetLogPersonReportFieldColumnName, with caption indexes 0 to 7 mapping to
            // ReportFieldFilterControl1 to 8 and slots 1 to 8.
            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl1.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl1.Visibility = System.Windows.Visibility.Visible;
                // This is a different helper from the lookup rows. Each row's helper must match
                // the one used for the same control in ReadValuesFromUi.
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(1, _model.IsForHostBorrower,true);
                ReportFieldFilterControl1.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                // The record-fields heading appears as soon as any log-field row is visible.
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 1 feeds ReportFieldFilterControl2 and slot 2.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(1);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl2.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl2.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(2, _model.IsForHostBorrower, true);
                ReportFieldFilterControl2.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 2 feeds ReportFieldFilterControl3 and slot 3.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(2);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl3.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl3.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(3, _model.IsForHostBorrower, true);
                ReportFieldFilterControl3.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 3 feeds ReportFieldFilterControl4 and slot 4.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(3);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl4.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl4.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(4, _model.IsForHostBorrower, true);
                ReportFieldFilterControl4.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 4 feeds ReportFieldFilterControl5 and slot 5.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(4);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl5.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl5.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(5, _model.IsForHostBorrower, true);
                ReportFieldFilterControl5.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 5 feeds ReportFieldFilterControl6 and slot 6.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(5);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl6.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl6.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(6, _model.IsForHostBorrower, true);
                ReportFieldFilterControl6.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 6 feeds ReportFieldFilterControl7 and slot 7.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(6);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl7.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl7.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(7, _model.IsForHostBorrower, true);
                ReportFieldFilterControl7.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

            // Caption 7 feeds ReportFieldFilterControl8 and slot 8, the last row.
            logFieldCaption = _model.LogFieldList.GetLogFieldCaption(7);

            if (string.IsNullOrEmpty(logFieldCaption))
            {
                ReportFieldFilterControl8.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ReportFieldFilterControl8.Visibility = System.Windows.Visibility.Visible;
                var filterColumnName = Utilities.GetLogPersonReportFieldColumnName(8, _model.IsForHostBorrower, true);
                ReportFieldFilterControl8.WriteValuesToUi(logFieldCaption, filterColumnName,
                    _model.FieldFilters.GetFieldFilterCriteriaByColumnName(filterColumnName));
                TextBlockRecordFields.Visibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// Rebuilds the model's FieldFilters from scratch. All twelve controls are read in
        /// lookup-then-log order, hidden ones included, and each adds one criterion only when it
        /// reports itself in use. Returns the same model instance given to InitializeDialog, now
        /// changed in place.
        /// </summary>
        public ReportFieldFiltersWindowModel ReadValuesFromUi()
        {
            // Clearing first drops criteria for rows that are no longer in use, instead of leaving
            // them from the earlier contents.
            _model.FieldFilters.ClearFieldFilters();

            // The initial value is never read, because each ReadValuesFromUi call assigns it
            // through the out parameter.
            var filterInUse = false;
            // A fresh FilterCriteria for each control keeps one row's values from carrying into
            // the next.
            var filterCriteria = new FilterCriteria();
            // Passed by ref, so the control fills in or replaces the criterion the caller then
            // stores.
            LookupFieldFilterControl1.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                // The left operand is forced to be a column reference naming this row's column,
                // overriding whatever the control set. For example, lookup row 1 always targets
                // GetLogPersonLookupFieldColumnName(1, IsForHostBorrower, true).
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value = Utilities.GetLogPersonLookupFieldColumnName(1, _model.IsForHostBorrower, true);
                // Criteria are appended in row order, so FieldFilters ends up with lookup rows 1
                // to 4 before log rows 1 to 8, skipping unused rows.
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }

            // Same steps as row 1 for lookup row 2, starting from a new criterion.
            filterCriteria = new FilterCriteria();
            LookupFieldFilterControl2.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value = Utilities.GetLogPersonLookupFieldColumnName(2, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }

            filterCriteria = new FilterCriteria();
            LookupFieldFilterControl3.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value = Utilities.GetLogPersonLookupFieldColumnName(3, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }

            // Lookup row 4 is the last one to use the lookup column helper.
            filterCriteria = new FilterCriteria();
            LookupFieldFilterControl4.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value = Utilities.GetLogPersonLookupFieldColumnName(4, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }

            filterCriteria = new FilterCriteria();
            // Log-field rows use GetLogPersonReportFieldColumnName, the helper InitializeDialog
            // used to look up their saved criteria.
            ReportFieldFilterControl1.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                // Slot numbers here must match the control number: ReportFieldFilterControlN maps
                // to slot N.
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(1, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }

            filterCriteria = new FilterCriteria();
            ReportFieldFilterControl2.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(2, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            ReportFieldFilterControl3.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(3, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            ReportFieldFilterControl4.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(4, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            // Row 5 of the log fields; same steps, slot 5.
            ReportFieldFilterControl5.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(5, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            ReportFieldFilterControl6.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(6, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            ReportFieldFilterControl7.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(7, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            filterCriteria = new FilterCriteria();
            // Last log-field row, slot 8.
            ReportFieldFilterControl8.ReadValuesFromUi(out filterInUse, ref filterCriteria);

            if (filterInUse)
            {
                filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                filterCriteria.LeftValue.Value =
                    Utilities.GetLogPersonReportFieldColumnName(8, _model.IsForHostBorrower, true);
                _model.FieldFilters.AddFieldFilterCriteria(filterCriteria);
            }
            // Returns the held reference, so a caller that kept the object passed to
            // InitializeDialog sees the same changes.
            return _model;
        }

        /// <summary>
        /// Checks every one of the twelve controls without stopping at the first failure, so each
        /// row's error marking is refreshed: passing rows are cleared and failing rows are flagged.
        /// Hidden rows are checked too, so a collapsed control in an invalid state still makes this
        /// return false.
        /// </summary>
        private bool IsInputValid()
        {
            var isValid = true;

            // A row that failed on an earlier attempt gets its error marking cleared once it
            // passes.
            if (LookupFieldFilterControl1.IsInputValid())
            {
                LookupFieldFilterControl1.SetErrorState(false);
            }
            else
            {
                // isValid only ever moves from true to false, so one failing row makes the whole
                // result false.
                isValid = false;
                LookupFieldFilterControl1.SetErrorState(true);

            }

            if (LookupFieldFilterControl2.IsInputValid())
            {
                LookupFieldFilterControl2.SetErrorState(false);
            }
            else
            {
                isValid = false;
                LookupFieldFilterControl2.SetErrorState(true);

            }

            if (LookupFieldFilterControl3.IsInputValid())
            {
                LookupFieldFilterControl3.SetErrorState(false);
            }
            else
            {
                isValid = false;
                LookupFieldFilterControl3.SetErrorState(true);

            }

            if (LookupFieldFilterControl4.IsInputValid())
            {
                LookupFieldFilterControl4.SetErrorState(false);
            }
            else
            {
                isValid = false;
                LookupFieldFilterControl4.SetErrorState(true);

            }

            // Log-field rows are checked next under the same rule.
            if (ReportFieldFilterControl1.IsInputValid())
            {
                ReportFieldFilterControl1.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl1.SetErrorState(true);

            }

            if (ReportFieldFilterControl2.IsInputValid())
            {
                ReportFieldFilterControl2.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl2.SetErrorState(true);

            }

            if (ReportFieldFilterControl3.IsInputValid())
            {
                ReportFieldFilterControl3.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl3.SetErrorState(true);

            }

            if (ReportFieldFilterControl4.IsInputValid())
            {
                ReportFieldFilterControl4.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl4.SetErrorState(true);

            }

            if (ReportFieldFilterControl5.IsInputValid())
            {
                ReportFieldFilterControl5.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl5.SetErrorState(true);

            }

            if (ReportFieldFilterControl6.IsInputValid())
            {
                ReportFieldFilterControl6.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl6.SetErrorState(true);

            }

            if (ReportFieldFilterControl7.IsInputValid())
            {
                ReportFieldFilterControl7.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl7.SetErrorState(true);

            }

            if (ReportFieldFilterControl8.IsInputValid())
            {
                ReportFieldFilterControl8.SetErrorState(false);
            }
            else
            {
                isValid = false;
                ReportFieldFilterControl8.SetErrorState(true);

            }

            // True only when all twelve rows passed.
            return isValid;
        }

        /// <summary>
        /// On any invalid row, shows a translated message and leaves the window open with the
        /// failing rows marked; otherwise sets DialogResult to true and hides. This handler does
        /// not copy the UI into the model.
        /// </summary>
        private void ButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsInputValid())
            {
                // Both the message text and its caption go through Translate before display.
                System.Windows.MessageBox.Show(
                    UiLocalizationUtilities.Translate(
                        "At least one filter was not configured properly. Either disable the incomplete filter or finish its configuration to continue."),
                        UiLocalizationUtilities.Translate("Field Filter Configuration Incomplete"),
                        System.Windows.MessageBoxButton.OK);

                // Returning here keeps the dialog open so the flagged rows can be corrected.
                return;
            }

            // A true result marks acceptance for the code that showed the window.
            DialogResult = true;
            Hide();
        }

        private void ButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reports false without reading the controls, so the model's FieldFilters is left as
            // it was.
            DialogResult = false;
            Hide();
        }

        private void ButtonHelpClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the help topic identified by HelpContextId.ReportFieldFilters.
            DalladexHelp.OpenHelp(HelpNavigator.TopicId, HelpContextId.ReportFieldFilters);
        }
    }
}
