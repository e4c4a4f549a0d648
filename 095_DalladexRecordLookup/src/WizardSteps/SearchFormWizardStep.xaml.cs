/*
 * Runs one wizard step where the user looks up a record, either by a barcode or pre-registration
 * value or by up to four configured search columns. Initialize gets a SearchFormViewModel through
 * the GetViewModel event and decides which rows are shown. It also sets each entry control's
 * DataContext to its ColumnAttributes, which later maps typed text to a column name when values
 * are read or written. ProcessData builds the search input and raises one of the search events for
 * the host to run, then fetches the view model again to decide whether to show a message or
 * succeed. Input validity, rechecked on every keystroke, drives both the Next button and the Enter
 * key, so Initialize must run before the step is shown or processed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.Database;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.RecordLookup.WizardSteps
{
    public partial class SearchFormWizardStep : UiWizardStepControl
    {
        /// <summary>
        /// These delegates are the step's only link to its host. Those with out parameters let a
        /// handler hand values back to the step; if several handlers are attached, the out values
        /// left by the last one invoked are the ones the step sees.
        /// </summary>
        public delegate void ExecuteSearchByBarcodeFieldDelegate(string barcodeFieldValue);
        public delegate void ExecuteSearchDelegate(TokenValueDictionary searchFieldsAndValues);
        public delegate void ExecuteVisitSearchByFieldsDelegate(TokenValueDictionary searchFieldsAndValues, bool isForSignOut, out bool visitFound);
        public delegate void ExecuteVisitSearchDelegate(string preRegCode);
        public delegate void GetViewModelDelegate(out SearchFormViewModel searchFormViewModel);
        public delegate void IsSearchForVisitsDelegate(out bool searchForVisits, out bool isForSignOut);
        public delegate void AllRecordsButtonClick();
        public delegate void SearchSkippedHandler();

        /// <summary>
        /// Copied from the view model in Initialize. When true, IsInputValid needs any one search
        /// field filled; when false, it needs every shown search field filled.
        /// </summary>
        private bool AllowBlankSearchFields { get; set; }
        /// <summary>
        /// Copied from the view model in Initialize. When true, the barcode row stays hidden even
        /// if a barcode column is configured.
        /// </summary>
        private bool UseSearchFieldsOnly { get; set; }
        /// <summary>
        /// Write-only. Besides outside callers, Initialize sets it so the button appears only when
        /// the option is available and at least one entry field is shown.
        /// </summary>
        public bool AllRecordsVisibility { set { AllRecordsButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }
        /// <summary>
        /// Set from outside the step. When true, ProcessData skips reading the form, runs the
        /// general search with an empty dictionary and ignores the too-many-matches flag.
        /// </summary>
        public bool FetchingAllRecords { get; set; }

        /// <summary>
        /// Every optional row starts collapsed. Only Initialize makes rows visible again, based on
        /// the view model.
        /// </summary>
        public SearchFormWizardStep()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl( this );

            messageTextBlock.Visibility = Visibility.Collapsed;

            barcodeColumnTextBlock.Visibility = Visibility.Collapsed;
            preRegCodeColumnValueTextBox.Visibility = Visibility.Collapsed;

            searchColumnName0TextBlock.Visibility = Visibility.Collapsed;
            searchColumnName1TextBlock.Visibility = Visibility.Collapsed;
            searchColumnName2TextBlock.Visibility = Visibility.Collapsed;
            searchColumnName3TextBlock.Visibility = Visibility.Collapsed;

            searchColumnValue0TextBox.Visibility = Visibility.Collapsed;
            searchColumnValue1TextBox.Visibility = Visibility.Collapsed;
            searchColumnValue2TextBox.Visibility = Visibility.Collapsed;
            searchColumnValue3TextBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rebuilds the form each time the step is initialized. It clears any old input first, so
        /// values from an earlier pass never carry over into fields that stay visible.
        /// </summary>
        public override void Initialize()  //  override for UiWizardStepControl
        {
            ClearUi();

            // If no host handles GetViewModel, a new default SearchFormViewModel is used instead.
            OnGetViewModel( out SearchFormViewModel viewModel );

            titleTextBlock.Text = viewModel.Title;
            descriptionTextBlock.Text = viewModel.Description;

            barcodeColumnTextBlock.Text = viewModel.BarcodeColumn.Caption;
            // Both barcode boxes share the same ColumnAttributes as DataContext. ReadColumnValue
            // and WriteColumnValue take the column name from it, so the visible box's value is
            // stored under that column.
            preRegCodeColumnValueTextBox.DataContext = viewModel.BarcodeColumn;
            barcodeColumnValuePasswordBox.DataContext = viewModel.BarcodeColumn;

            UseSearchFieldsOnly = viewModel.UseSearchFieldsOnly;

            // The barcode row is shown only when a barcode column name is configured and the view
            // model doesn't limit the form to search fields. For example, ColumnName "Code" with
            // UseSearchFieldsOnly false shows it, while an empty ColumnName hides it.
            bool showBarcodeColumn = !string.IsNullOrEmpty( viewModel.BarcodeColumn.ColumnName )
                                     && !UseSearchFieldsOnly;

            barcodeColumnTextBlock.Visibility = showBarcodeColumn ? Visibility.Visible : Visibility.Collapsed;
            // At most one of the two barcode boxes is visible. MaskBarcodeValue picks the
            // PasswordBox, so typed characters are masked. The rest of the code tells which box is
            // active by checking its Visibility.
            preRegCodeColumnValueTextBox.Visibility = showBarcodeColumn && !viewModel.MaskBarcodeValue ? Visibility.Visible : Visibility.Collapsed;
            barcodeColumnValuePasswordBox.Visibility = showBarcodeColumn && viewModel.MaskBarcodeValue ? Visibility.Visible : Visibility.Collapsed;

            //  set up the search columns
            bool entryFieldsGridRowShown = showBarcodeColumn;
            // SearchColumnList is indexed from 0 to 3 with no bounds check, so the view model must
            // supply at least four entries. Rows with no caption stay hidden.
            for ( int searchColumnIndex = 0; searchColumnIndex < 4; searchColumnIndex++ )
            {
                // Passed by ref, the flag is only ever switched to true. It ends up true if the
                // barcode row or any captioned search row is shown.
                SetSearchColumnLabel( searchColumnIndex, viewModel.SearchColumnList[ searchColumnIndex ], ref entryFieldsGridRowShown );
            }

            AllRecordsButton.Content = UiLocalizationUtilities.Translate("Show All Records");
            // For example, with the option available but no barcode row and all four captions
            // empty, the button stays hidden and the no-mapped-fields notice shows instead.
            AllRecordsVisibility = viewModel.AllRecordsOptionAvailable && entryFieldsGridRowShown;

            TextBlockNoMappedFields.Text = UiLocalizationUtilities.Translate(@"There are no search fields mapped for this <ST> group. To configure, open Settings > <ST> Group > Manage > Edit > Database > Record Search.", Desktop.Common.Localization.GetTextForCardSourceMember(false, true, false), Desktop.Common.Localization.GetTextForCardSourceMember(false, true, true));
            // The notice appears only when the form has no input rows at all, so the user sees why
            // there is nothing to type into.
            TextBlockNoMappedFields.Visibility = !entryFieldsGridRowShown ? Visibility.Visible : Visibility.Collapsed;

            AllowBlankSearchFields = viewModel.AllowBlankSearchFields;

            ButtonSkip.Visibility = viewModel.ShowSkipButton ? Visibility.Visible : Visibility.Collapsed;
            // The skip button's caption depends on the running product. Clicking it only raises
            // SearchSkipped.
            ButtonSkip.Content = Features.Instance().Product != Product.DocumentVisitor ? "Add New Record" : "Skip to Document Scan";
        }

        /// <summary>
        /// After the base class shows the step, the Next button is enabled or disabled from the
        /// current field contents.
        /// </summary>
        public override void ShowStep()  //  override for UiWizardStepControl
        {
            base.ShowStep();

            ToggleNextButton();
        }

        /// <summary>
        /// Runs the search that matches the input. Filled barcode text takes priority over the
        /// search columns. It returns true only when the view model reports none of the message
        /// conditions checked below.
        /// </summary>
        public override bool ProcessData()  //  override for UiWizardStepControl
        {
            bool barcodeColumnValueRead = false;

            // When fetching all records, barcodeColumnValueRead stays false, so control always
            // falls through to OnExecuteSearch with an empty dictionary.
            TokenValueDictionary searchFieldValues = FetchingAllRecords ? new TokenValueDictionary() : ReadValuesFromUi( out barcodeColumnValueRead );

            if( barcodeColumnValueRead )
            {
                // This passes the raw, untrimmed text of whichever barcode box is visible, not the
                // trimmed copy that ReadValuesFromUi stored in searchFieldValues.
                string barcodeValue = preRegCodeColumnValueTextBox.Visibility == Visibility.Visible
                                          ? preRegCodeColumnValueTextBox.Text
                                          : barcodeColumnValuePasswordBox.Password;

                // In the DocumentVisitor product a barcode is treated as a visit's
                // pre-registration code. Every other product searches the record's barcode column.
                if( Features.Instance().Product == Product.DocumentVisitor )
                {
                    OnExecuteVisitSearch( barcodeValue );
                }
                else
                {
                    OnExecuteSearchByBarcodeField( barcodeValue );
                }
            }
            else
            {
                OnExecuteSearch( searchFieldValues );
            }

            // The view model is fetched again after the search has run. Its
            // ShowTooManyMatchesError and ShowNoRecordsFoundMessage flags decide the outcome, and
            // they are checked in this order.
            OnGetViewModel( out SearchFormViewModel searchFormViewModel );

            // Too many matches only counts for a typed search. When all records are being fetched,
            // this flag is ignored and only the no-records check below can fail the step.
            if( searchFormViewModel.ShowTooManyMatchesError &&
                FetchingAllRecords == false )
            {
                messageTextBlock.Text = UiLocalizationUtilities.Translate("Multiple records found. Enter additional information and try again.");
                messageTextBlock.Visibility = Visibility.Visible;

                return false;
            }

            if( searchFormViewModel.ShowNoRecordsFoundMessage &&
                FetchingAllRecords == false )
            {
                messageTextBlock.Text = UiLocalizationUtilities.Translate("No records found. Please try again.");
                messageTextBlock.Visibility = Visibility.Visible;

                return false;
            }

            // A show-all fetch that finds nothing gets a shorter message without "try again",
            // since the user typed nothing that could be changed.
            if( searchFormViewModel.ShowNoRecordsFoundMessage &&
                FetchingAllRecords )
            {
                messageTextBlock.Text = UiLocalizationUtilities.Translate("No records found.");
                messageTextBlock.Visibility = Visibility.Visible;

                return false;
            }
            

            // On success any earlier error message is hidden, so it doesn't stay visible.
            messageTextBlock.Visibility = Visibility.Collapsed;

            return true;

        }

        /// <summary>
        /// Focus goes to the visible barcode box unless it is empty while the first search field
        /// holds text. In that case the first search field gets focus with its text selected.
        /// </summary>
        public override void SetFocus()  //  override for UiWizardStepControl
        {
            if( preRegCodeColumnValueTextBox.Visibility == Visibility.Visible )
            {
                if( string.IsNullOrEmpty( preRegCodeColumnValueTextBox.Text ) &&
                    !string.IsNullOrEmpty( searchColumnValue0TextBox.Text ) )
                {
                    // a search has just been performed for the pre-registration code, but it didn't
                    // result in any matches;  so start over with the Find By Name entry field
                    searchColumnValue0TextBox.SelectAll();
                    searchColumnValue0TextBox.Focus();
                }
                else
                {
                    preRegCodeColumnValueTextBox.SelectAll();
                    preRegCodeColumnValueTextBox.Focus();
                }
            }
            else if( barcodeColumnValuePasswordBox.Visibility == Visibility.Visible )
            {
                if( string.IsNullOrEmpty( barcodeColumnValuePasswordBox.Password ) &&
                    !string.IsNullOrEmpty( searchColumnValue0TextBox.Text ) )
                {
                    // a search has just been performed for the pre-registration code, but it didn't
                    // result in any matches;  so start over with the Find By Name entry field
                    searchColumnValue0TextBox.SelectAll();
                    searchColumnValue0TextBox.Focus();
                }
                else
                {
                    barcodeColumnValuePasswordBox.SelectAll();
                    barcodeColumnValuePasswordBox.Focus();
                }
            }
            else
            {
                // With no barcode box visible, the first search field always gets focus, even if
                // its row was hidden by HideGridRow.
                searchColumnValue0TextBox.SelectAll();
                searchColumnValue0TextBox.Focus();
            }
        }

        /// <summary>
        /// Walks the controls from the top of the form down, and the first visible one decides the
        /// answer. If every checked control is hidden, it returns true.
        /// </summary>
        public override bool DoesFirstControlHaveFocus()
        {
            if (preRegCodeColumnValueTextBox.Visibility == Visibility.Visible)
            {
                return preRegCodeColumnValueTextBox.IsFocused;
            }

            if (searchColumnValue0TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue0TextBox.IsFocused;
            }

            if (searchColumnValue1TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue1TextBox.IsFocused;
            }

            if (searchColumnValue2TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue2TextBox.IsFocused;
            }

            if (searchColumnValue3TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue3TextBox.IsFocused;
            }

            if (AllRecordsButton.Visibility == Visibility.Visible)
            {
                return AllRecordsButton.IsFocused;
            }

            return ButtonSkip.Visibility != Visibility.Visible || ButtonSkip.IsFocused;
        }

        /// <summary>
        /// Mirrors DoesFirstControlHaveFocus from the bottom of the form up, starting at the skip
        /// button. If none of the checked controls is visible, it returns true.
        /// </summary>
        public override bool DoesLastControlHaveFocus()
        {
            if (ButtonSkip.Visibility == Visibility.Visible)
            {
                return ButtonSkip.IsFocused;
            }

            if (AllRecordsButton.Visibility == Visibility.Visible)
            {
                return AllRecordsButton.IsFocused;
            }

            if (searchColumnValue3TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue3TextBox.IsFocused;
            }

            if (searchColumnValue2TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue2TextBox.IsFocused;
            }

            if (searchColumnValue1TextBox.Visibility == Visibility.Visible)
            {
                return searchColumnValue1TextBox.IsFocused;
            }

            return searchColumnValue0TextBox.Visibility != Visibility.Visible || searchColumnValue0TextBox.IsFocused;
        }

        /// <summary>
        /// Uses the same rule as ToggleNextButton and the Enter key handler, so the Next button and
        /// Enter always agree.
        /// </summary>
        public override bool IsNextButtonEnabled()
        {
            
            return IsInputValid();
        }

        /// <summary>
        /// Reads the form into a token-to-value dictionary. If the visible barcode box holds
        /// non-blank text, only that pair is returned and searchUsingBarcodeValue is true.
        /// Otherwise every search row with a column and non-blank text is added and the flag is
        /// false.
        /// </summary>
        public TokenValueDictionary ReadValuesFromUi( out bool searchUsingBarcodeValue )
        {
            TokenValueDictionary tokenValues = new TokenValueDictionary();

            // A visible but blank barcode box returns false from ReadColumnValue, so control falls
            // through to the search columns instead of searching on an empty barcode.
            if( preRegCodeColumnValueTextBox.Visibility == Visibility.Visible ) 
            {
                if( ReadColumnValue( tokenValues, preRegCodeColumnValueTextBox ) )
                {
                    searchUsingBarcodeValue = true;
                    return tokenValues;
                }
            }
            else if( barcodeColumnValuePasswordBox.Visibility == Visibility.Visible )
            {
                if( ReadColumnValue( tokenValues, barcodeColumnValuePasswordBox ) )
                {
                    searchUsingBarcodeValue = true;
                    return tokenValues;
                }
            }

            // Rows hidden by HideGridRow have a null DataContext, so ReadColumnValue skips them. A
            // row whose value is blank after trimming is left out too.
            ReadColumnValue( tokenValues, searchColumnValue0TextBox );
            ReadColumnValue( tokenValues, searchColumnValue1TextBox );
            ReadColumnValue( tokenValues, searchColumnValue2TextBox );
            ReadColumnValue( tokenValues, searchColumnValue3TextBox );

            searchUsingBarcodeValue = false;
            return tokenValues;
        }

        /// <summary>
        /// Fills the visible barcode box and every search row from the dictionary, using each
        /// control's column name as the key. A null or empty dictionary leaves the form unchanged.
        /// </summary>
        public void WriteValuesToUi( TokenValueDictionary searchFieldValues )
        {
            if( searchFieldValues == null ||
                searchFieldValues.GetNumberOfEntries() < 1 )
            {
                return;
            }

            if( preRegCodeColumnValueTextBox.Visibility == Visibility.Visible  )
            {
                WriteColumnValue( searchFieldValues, preRegCodeColumnValueTextBox );
            }
            else if( barcodeColumnValuePasswordBox.Visibility == Visibility.Visible )
            {
                WriteColumnValue( searchFieldValues, barcodeColumnValuePasswordBox );
            }

            WriteColumnValue( searchFieldValues, searchColumnValue0TextBox );
            WriteColumnValue( searchFieldValues, searchColumnValue1TextBox );
            WriteColumnValue( searchFieldValues, searchColumnValue2TextBox );
            WriteColumnValue( searchFieldValues, searchColumnValue3TextBox );
        }

        /// <summary>
        /// Hidden barcode boxes are cleared as well. IsInputValid checks both boxes whatever their
        /// visibility, so leftover text in a hidden box would count as valid input.
        /// </summary>
        private void ClearUi()
        {
            messageTextBlock.Visibility = Visibility.Collapsed;

            preRegCodeColumnValueTextBox.Text = string.Empty;
            barcodeColumnValuePasswordBox.Password = string.Empty;

            searchColumnValue0TextBox.Text = string.Empty;
            searchColumnValue1TextBox.Text = string.Empty;
            searchColumnValue2TextBox.Text = string.Empty;
            searchColumnValue3TextBox.Text = string.Empty;
        }

        /// <summary>
        /// A null DataContext, as set by HideGridRow, makes this a no-op. A DataContext that isn't
        /// a ColumnAttributes would throw at the cast.
        /// </summary>
        private static void WriteColumnValue( TokenValueDictionary searchFieldValues, TextBox textBox )
        {
            ColumnAttributes columnAttributes = (ColumnAttributes)textBox.DataContext;

            if( columnAttributes == null )
            {
                return;
            }

            string columnName = columnAttributes.ColumnName;

            textBox.Text = searchFieldValues.GetValueForToken( columnName );
        }

        private static void WriteColumnValue( TokenValueDictionary searchFieldValues, PasswordBox textBox )
        {
            ColumnAttributes columnAttributes = (ColumnAttributes)textBox.DataContext;

            if( columnAttributes == null )
            {
                return;
            }

            string columnName = columnAttributes.ColumnName;

            textBox.Password = searchFieldValues.GetValueForToken( columnName );
        }

        /// <summary>
        /// Returns true only when it added a pair. The value is trimmed first, so "  Smith " is
        /// stored as "Smith", while whitespace-only text or an empty column name adds nothing.
        /// </summary>
        private static bool ReadColumnValue( TokenValueDictionary searchFieldValues, TextBox textBox )
        {
            ColumnAttributes columnAttributes = (ColumnAttributes)textBox.DataContext;

            if( columnAttributes == null )
            {
                return false;
            }

            string columnName = columnAttributes.ColumnName;

            string value = textBox.Text.Trim();

            if( string.IsNullOrEmpty( columnName ) ||
                string.IsNullOrEmpty( value ) )
            {
                return false;
            }

            searchFieldValues.AddTokenValuePair( columnName, value );

            return true;
        }

        /// <summary>
        /// Same as the TextBox overload, except it reads the masked Password text.
        /// </summary>
        private static bool ReadColumnValue( TokenValueDictionary searchFieldValues, PasswordBox textBox )
        {
            ColumnAttributes columnAttributes = (ColumnAttributes)textBox.DataContext;

            if( columnAttributes == null )
            {
                return false;
            }

            string columnName = columnAttributes.ColumnName;

            string value = textBox.Password.Trim();

            if( string.IsNullOrEmpty( columnName ) ||
                string.IsNullOrEmpty( value ) )
            {
                return false;
            }

            searchFieldValues.AddTokenValuePair( columnName, value );

            return true;
        }

        /// <summary>
        /// A row is shown only when its column has a caption. Showing it stores the
        /// ColumnAttributes as the value box's DataContext, which ReadColumnValue and
        /// WriteColumnValue rely on. An index outside 0 to 3 does nothing.
        /// </summary>
        private void SetSearchColumnLabel( int searchColumnIndex, ColumnAttributes searchColumn, ref bool entryFieldsShown )
        {
            string caption = searchColumn.Caption;

            // An empty caption hides the row and leaves entryFieldsShown unchanged.
            if( string.IsNullOrEmpty( caption ) )
            {
                HideGridRow( searchColumnIndex );
                return;
            }

            switch( searchColumnIndex )
            {
                case 0:
                    searchColumnName0TextBlock.Text = caption;
                    searchColumnValue0TextBox.DataContext = searchColumn;
                    searchColumnName0TextBlock.Visibility = Visibility.Visible;
                    searchColumnValue0TextBox.Visibility = Visibility.Visible;
                    entryFieldsShown = true;
                    break;

                case 1:
                    searchColumnName1TextBlock.Text = caption;
                    searchColumnValue1TextBox.DataContext = searchColumn;
                    searchColumnName1TextBlock.Visibility = Visibility.Visible;
                    searchColumnValue1TextBox.Visibility = Visibility.Visible;
                    entryFieldsShown = true;
                    break;

                case 2:
                    searchColumnName2TextBlock.Text = caption;
                    searchColumnValue2TextBox.DataContext = searchColumn;
                    searchColumnName2TextBlock.Visibility = Visibility.Visible;
                    searchColumnValue2TextBox.Visibility = Visibility.Visible;
                    entryFieldsShown = true;
                    break;

                case 3:
                    searchColumnName3TextBlock.Text = caption;
                    searchColumnValue3TextBox.DataContext = searchColumn;
                    searchColumnName3TextBlock.Visibility = Visibility.Visible;
                    searchColumnValue3TextBox.Visibility = Visibility.Visible;
                    entryFieldsShown = true;
                    break;
            }
        }

        /// <summary>
        /// Clearing the caption text matters as much as collapsing the row. IsInputValid treats an
        /// empty caption as a row that is not in use, and the null DataContext makes reading and
        /// writing skip it.
        /// </summary>
        private void HideGridRow( int searchColumnIndex )
        {
            switch( searchColumnIndex )
            {
                case 0:
                    searchColumnName0TextBlock.Text = string.Empty;
                    searchColumnValue0TextBox.DataContext = null;
                    searchColumnName0TextBlock.Visibility = Visibility.Collapsed;
                    searchColumnValue0TextBox.Visibility = Visibility.Collapsed;
                    break;

                case 1:
                    searchColumnName1TextBlock.Text = string.Empty;
                    searchColumnValue1TextBox.DataContext = null;
                    searchColumnName1TextBlock.Visibility = Visibility.Collapsed;
                    searchColumnValue1TextBox.Visibility = Visibility.Collapsed;
                    break;

                case 2:
                    searchColumnName2TextBlock.Text = string.Empty;
                    searchColumnValue2TextBox.DataContext = null;
                    searchColumnName2TextBlock.Visibility = Visibility.Collapsed;
                    searchColumnValue2TextBox.Visibility = Visibility.Collapsed;
                    break;

                case 3:
                    searchColumnName3TextBlock.Text = string.Empty;
                    searchColumnValue3TextBox.DataContext = null;
                    searchColumnName3TextBlock.Visibility = Visibility.Collapsed;
                    searchColumnValue3TextBox.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private void ToggleNextButton()
        {
            SendRequestEnableNextButton( IsInputValid() );
        }

        /// <summary>
        /// Non-blank text in either barcode box makes the input valid on its own. Otherwise the
        /// search rows decide, by the AllowBlankSearchFields rule.
        /// </summary>
        private bool IsInputValid()
        {
            if( !string.IsNullOrEmpty( preRegCodeColumnValueTextBox.Text.Trim() ) )
            {
                return true;
            }

            if( !string.IsNullOrEmpty( barcodeColumnValuePasswordBox.Password.Trim() ) )
            {
                return true;
            }

            // With blank fields allowed, one non-blank search value is enough. If all four values
            // are blank, the input is invalid.
            if( AllowBlankSearchFields )
            {
                return !string.IsNullOrEmpty( searchColumnValue0TextBox.Text.Trim() ) ||
                       !string.IsNullOrEmpty( searchColumnValue1TextBox.Text.Trim() ) ||
                       !string.IsNullOrEmpty( searchColumnValue2TextBox.Text.Trim() ) ||
                       !string.IsNullOrEmpty( searchColumnValue3TextBox.Text.Trim() );
            }

            //  one isn't enabled, so just don't care
            if( string.IsNullOrEmpty( searchColumnName0TextBlock.Text ) ||
                !string.IsNullOrEmpty( searchColumnValue0TextBox.Text.Trim() ) )
            {
                //  one isn't enabled, so just don't care
                if( string.IsNullOrEmpty( searchColumnName1TextBlock.Text ) ||
                    !string.IsNullOrEmpty( searchColumnValue1TextBox.Text.Trim() ) )
                {
                    //  one isn't enabled, so just don't care
                    if( string.IsNullOrEmpty( searchColumnName2TextBlock.Text ) ||
                        !string.IsNullOrEmpty( searchColumnValue2TextBox.Text.Trim() ) )
                    {
                        //  one isn't enabled, so just don't care
                        if( string.IsNullOrEmpty( searchColumnName3TextBlock.Text ) ||
                            !string.IsNullOrEmpty( searchColumnValue3TextBox.Text.Trim() ) )
                        {
                            // Reached only when every row with a caption has non-blank text. For
                            // example, with captions on rows 0 and 2, "Smith" in row 0 and a blank
                            // row 2, the third check fails and the method returns false.
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public event GetViewModelDelegate GetViewModel;
        /// <summary>
        /// Always assigns the out value, either from the handler or as a new default instance, so
        /// callers can use the result right away.
        /// </summary>
        private void OnGetViewModel( out SearchFormViewModel searchFormViewModel )
        {
            if( GetViewModel != null )
            {
                GetViewModel( out searchFormViewModel );
            }
            else
            {
                searchFormViewModel = new SearchFormViewModel();
            }
        }

        public event IsSearchForVisitsDelegate IsSearchForVisits;
        /// <summary>
        /// With no subscriber, both the result and isForSignOut are false.
        /// </summary>
        private bool OnIsSearchForVisits( out bool isForSignOut )
        {
            isForSignOut = false;

            if( IsSearchForVisits == null )
            {
                return false;
            }

            bool searchForVisits;
            IsSearchForVisits( out searchForVisits, out isForSignOut );
            return searchForVisits;
        }

        public event ExecuteVisitSearchDelegate ExecuteVisitSearch;
        private void OnExecuteVisitSearch( string preRegCode )
        {
            if( ExecuteVisitSearch != null )
            {
                ExecuteVisitSearch( preRegCode );
            }
        }

        public event ExecuteVisitSearchByFieldsDelegate ExecuteVisitSearchByFields;
        /// <summary>
        /// visitFound is set to false before the handler is checked, so it has a defined value even
        /// when nobody subscribes.
        /// </summary>
        private void OnExecuteVisitSearchByFields( TokenValueDictionary searchFieldsAndValues, bool isForSignOut, out bool visitFound )
        {
            visitFound = false;

            if( ExecuteVisitSearchByFields == null )
            {
                return;
            }

            ExecuteVisitSearchByFields( searchFieldsAndValues, isForSignOut, out visitFound );
        }

        public event ExecuteSearchDelegate ExecuteSearch;
        /// <summary>
        /// ProcessData calls this for both typed searches and show-all fetches; a show-all fetch
        /// passes an empty dictionary.
        /// </summary>
        private void OnExecuteSearch( TokenValueDictionary searchFieldsAndValues )
        {
            if( ExecuteSearch != null )
            {
                ExecuteSearch( searchFieldsAndValues );
            }
        }

        public event ExecuteSearchByBarcodeFieldDelegate ExecuteSearchByBarcodeField;
        private void OnExecuteSearchByBarcodeField( string barcodeFieldValue )
        {
            ExecuteSearchByBarcodeField?.Invoke(barcodeFieldValue);
        }
        private void SearchColumnValueTextBoxTextChanged( object sender, TextChangedEventArgs e )
        {
            SearchTextChanged();
        }

        private void IdColumnValuePasswordBoxPasswordChanged( object sender, RoutedEventArgs e )
        {
            SearchTextChanged();
        }

        /// <summary>
        /// Any edit hides an error message, then rechecks the Next button. Hidden, unlike
        /// Collapsed, keeps the text block's space in the layout.
        /// </summary>
        private void SearchTextChanged()
        {
            if( messageTextBlock.Visibility == Visibility.Visible )
            {
                messageTextBlock.Visibility = Visibility.Hidden;
            }

            ToggleNextButton();
        }

        /// <summary>
        /// Focus is set once the control has loaded, using the same rules as SetFocus.
        /// </summary>
        private void UiWizardStepControlLoaded( object sender, RoutedEventArgs e )
        {
            SetFocus();
        }

        /// <summary>
        /// Enter is always marked handled, so it goes no further. The wizard moves forward only
        /// when the input is valid, so Enter on invalid input does nothing.
        /// </summary>
        private void SearchBoxPreviewKeyDown( object sender, System.Windows.Input.KeyEventArgs e )
        {
            if( e.Key != System.Windows.Input.Key.Enter )
            {
                return;
            }

            e.Handled = true;

            if( IsInputValid() )
            {
                SendRequestMoveForward();
            }
        }

        public event AllRecordsButtonClick OnAllRecordsButtonClick;

        /// <summary>
        /// Only raises the event. It doesn't set FetchingAllRecords, so that is left to whoever
        /// handles OnAllRecordsButtonClick.
        /// </summary>
        private void AllRecordsButton_OnClick( object sender, RoutedEventArgs e )
        {
            if( OnAllRecordsButtonClick != null )
            {
                OnAllRecordsButtonClick();
            }
        }

        public event SearchSkippedHandler SearchSkipped;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnSearchSkipped()
        {
            if( SearchSkipped == null )
            {
                return;
            }
            SearchSkipped();
        }
        
        private void ButtonSkipClick( object sender, RoutedEventArgs e )
        {
            OnSearchSkipped();
        }
    }
}
