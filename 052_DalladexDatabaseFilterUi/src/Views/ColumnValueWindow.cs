/*
 * Edits one ColumnValue, which is made of a value type picked by caption, a value, and an optional
 * adjustment. The constructor copies the caller's parameters and removes captions for value types
 * the caller does not support, resetting a matching stored type to None. It then seeds the
 * per-type caches from the stored value and selects the type caption last. UpdateForm handles
 * selection changes from both combos: a type change rebuilds the visible controls from the caches,
 * and a value change decides whether the adjustment box appears. Text edits pass through
 * FilterSymbols, OK runs IsInputValid, and callers read Parameters, which rebuilds Value from the
 * caches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.Database.Extensions;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.Views
{
    /// <summary>
    ///     Manages the UI for ColumnValueWindow.xaml
    /// </summary>
    public partial class ColumnValueWindow : DalladexWindow
    {
        /// <summary>
        /// The leading empty entry gives the boolean combo a blank choice, which IsInputValid
        /// rejects when the combo is visible; the translated caption itself is what ends up in
        /// Value.
        /// </summary>
        private readonly List<string> _booleanValuesCollection = new List<string>()
            { "", UiLocalizationUtilities.Translate("True") , UiLocalizationUtilities.Translate("False") };
        /// <summary>
        /// Keyed by translated caption; IsNumbersOnlyAllowed and UpdateForm index it with combo
        /// text, so any caption not in it throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, JdoColumnValueType> _columnValueCollection;
        /// <summary>
        /// Maps date-formula captions to DateOptions; the reverse lookup in the constructor turns a
        /// stored DateOptions back into its caption.
        /// </summary>
        private readonly Dictionary<string, DateOptions> _dateFormulasCollection;
        private readonly List<DalladexSchemaColumn> _schemaList;
        /// <summary>
        /// Column names from the schema list, in schema order, used as the items of the value combo
        /// for the ColumnName type.
        /// </summary>
        private readonly List<string> _databaseFieldCollection;
        /// <summary>
        /// Only the keys (captions) are shown in the combo, and the caption string itself becomes
        /// Value.
        /// </summary>
        private readonly Dictionary<string, FilterSystemOptions> _systemValuesCollection;
        /// <summary>
        /// Private working copy built by the Parameters setter, so edits in this window go to a new
        /// ColumnValue object and not the caller's.
        /// </summary>
        private ColumnValue _parameters;

        // These values are saved here during one instance of this window in case the user changes
        // the type and then decides the previous selection was better than the current (so they don't need to retype)
        private string _textValue = "";
        private string _numericValue = "";
        /// <summary>
        /// One cache shared by every combo-based type (ColumnName, FixedBoolean, SystemFormula,
        /// DateFormula), so switching between those types carries the same caption across.
        /// </summary>
        private string _listValue = "";
        /// <summary>
        /// Text box content captured on KeyDown; FilterSymbols restores it when an edit breaks the
        /// digits-only rule, and it is shared by both text boxes.
        /// </summary>
        private string _previousText = "";

        /// <summary>
        /// Selects the caption mapped to the type, using the first match; if that type's caption
        /// was removed from the map, the selection is left unchanged.
        /// </summary>
        private JdoColumnValueType ColumnValue
        {
            set
            {
                if (_columnValueCollection.ContainsValue(value))
                    comboBoxValueType.SelectedItem = _columnValueCollection.First(f => f.Value == value).Key;
            }
        }

        /// <summary>
        /// Rebuilds Value from the per-type cache on every read, so whatever the controls last held
        /// for the current type wins. A date caption that is missing or unknown comes back as
        /// DateOptions.CurrentDateNone rather than null.
        /// </summary>
        public ColumnValue Parameters
        {
            get
            {
                // For example, with type FixedNumber and _numericValue "12", Value becomes the
                // string "12"; every other type, None included, takes _listValue.
                if (_parameters.ColumnValueType == JdoColumnValueType.String ||
                    _parameters.ColumnValueType == JdoColumnValueType.FixedNumber ||
                    _parameters.ColumnValueType == JdoColumnValueType.DateFormula)
                {
                    if (_parameters.ColumnValueType == JdoColumnValueType.String)
                        _parameters.Value = _textValue;
                    if (_parameters.ColumnValueType == JdoColumnValueType.FixedNumber)
                        _parameters.Value = _numericValue;
                    if (_parameters.ColumnValueType == JdoColumnValueType.DateFormula)
                    {
                        if (_listValue == null || !_dateFormulasCollection.ContainsKey(_listValue))
                            _parameters.Value = DateOptions.CurrentDateNone;
                        else
                            _parameters.Value = _dateFormulasCollection[_listValue];
                    }
                }
                else
                    _parameters.Value =_listValue;

                // Adjustment is always read from the text box, so it reflects whatever the form
                // last showed, including the null written when the type changes.
                _parameters.Adjustment = textBoxAdjustment.Text;
                return _parameters;
            }
            private set
            {
                _parameters = new ColumnValue
                {
                    ColumnValueType = value.ColumnValueType,
                    Value = value.Value,
                    Adjustment = value.Adjustment
                };
            }
        }

        /// <summary>
        /// Leaves _parameters and every collection null; UpdateForm ignores events while
        /// _parameters is null, but the other handlers do not check for it.
        /// </summary>
        public ColumnValueWindow()
        {
            InitializeComponent();
            this.LocalizeWindow();
        }

        public ColumnValueWindow(ColumnValue parameters, List<DalladexSchemaColumn> columnList, 
                                 bool isDbColumnValueTypeSupported, bool isDateTimeValueTypeSupported, bool isSystemValueTypeSupported)
        {
            InitializeComponent();
            this.LocalizeWindow();
            // Must run before the support checks below, because they rewrite
            // _parameters.ColumnValueType.
            Parameters = parameters;
            _columnValueCollection = FilterViewModel.GetColumnValueTypeCaptionValueList();
            if (!isDateTimeValueTypeSupported)
                {
                    // Remove matches the translated caption exactly; if no such caption is in the
                    // map, nothing is removed.
                    _columnValueCollection.Remove(UiLocalizationUtilities.Translate("Date / Time"));                   
                    if (_parameters.ColumnValueType == JdoColumnValueType.DateFormula)
                        _parameters.ColumnValueType = JdoColumnValueType.None;
                }
            if (!isDbColumnValueTypeSupported)
                {
                    _columnValueCollection.Remove(UiLocalizationUtilities.Translate("Database Field"));
                    if (_parameters.ColumnValueType == JdoColumnValueType.ColumnName)
                        _parameters.ColumnValueType = JdoColumnValueType.None;
                }
            if (!isSystemValueTypeSupported)
                {
                    _columnValueCollection.Remove(UiLocalizationUtilities.Translate("System Value"));
                    if (_parameters.ColumnValueType == JdoColumnValueType.SystemFormula)
                        _parameters.ColumnValueType = JdoColumnValueType.None;
                }
            // Type captions appear in the dictionary's enumeration order.
            foreach (var item in _columnValueCollection.Keys)
                comboBoxValueType.Items.Add(item);

            _dateFormulasCollection = FilterViewModel.GetDateOptionsValueList();
            
            _systemValuesCollection = FilterViewModel.GetFilterSystemOptionsValueList();

            _databaseFieldCollection = new List<string>();
            _schemaList = columnList;
            foreach (var item in _schemaList)
            {
                _databaseFieldCollection.Add(item.ColumnName);
            }

            if (_parameters.ColumnValueType == JdoColumnValueType.String ||
                _parameters.ColumnValueType == JdoColumnValueType.FixedNumber ||
                _parameters.ColumnValueType == JdoColumnValueType.DateFormula)
            {
                if (_parameters.ColumnValueType == JdoColumnValueType.String)
                    _textValue = Convert.ToString(_parameters.Value);
                if (_parameters.ColumnValueType == JdoColumnValueType.FixedNumber)
                    _numericValue = _parameters.Value.ToString();
                if (_parameters.ColumnValueType == JdoColumnValueType.DateFormula)
                {
                    // The cast requires Value to be a boxed DateOptions; an option with no caption
                    // yields a null key, which later falls back to CurrentDateNone.
                    _listValue = _dateFormulasCollection.FirstOrDefault(x => x.Value == (DateOptions)_parameters.Value).Key;
                }
            }
            else if(_parameters.ColumnValueType != JdoColumnValueType.None)
                _listValue = _parameters.Value.ToString();
               
            // Assigned last so that the caches and collections already exist when the selection
            // change reaches UpdateForm.
            this.ColumnValue = _parameters.ColumnValueType;
        }

        /// <summary>
        /// Arguments go in this order: value label, value text box, value combo, adjustment label,
        /// adjustment text box.
        /// </summary>
        private void VisibleElements(Visibility valueLabelVisibility, Visibility valueTextVisibility, Visibility valueComboVisibility, Visibility adjustmentLabelVisibility, Visibility adjustmentTextVisibility)
        {
            labelValue.Visibility = valueLabelVisibility;
            textBoxValue.Visibility = valueTextVisibility;
            comboBoxValue.Visibility = valueComboVisibility;
            labelAdjustment.Visibility = adjustmentLabelVisibility;
            textBoxAdjustment.Visibility = adjustmentTextVisibility;
        }

        /// <summary>
        /// Matches the column name case-sensitively; with no schema or no match it returns
        /// DbType.String, which keeps the adjustment box hidden for ColumnName.
        /// </summary>
        private DbType GetDatabaseColumnValue(string columnName)
        {
            if (_schemaList == null)
                return DbType.String;

            foreach (var column in _schemaList)
            {
                if (column.ColumnName.Equals(columnName))
                    return column.DbType;
            }

            return DbType.String;
        }

        /// <summary>
        /// Every branch clears the adjustment and writes the cached value back into both the
        /// control and _parameters.Value; for example, switching String, then FixedNumber, then
        /// String restores the earlier text unchanged.
        /// </summary>
        private void UpdateFormForSelectedColumnValueType()
        {
            switch (_parameters.ColumnValueType)
            {
                case JdoColumnValueType.None:
                    VisibleElements(Visibility.Hidden, Visibility.Hidden, 
                                    Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;
                    comboBoxValue.Items.Clear();
                    break;
                case JdoColumnValueType.ColumnName:
                    VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible, 
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;
                    comboBoxValue.Items.Clear();
                    // The value combo is refilled on each type switch, so stale items from the
                    // previous type never remain.
                    foreach (var item in _databaseFieldCollection)
                        comboBoxValue.Items.Add(item);
                    comboBoxValue.Text = _listValue;
                    _parameters.Value = _listValue;
                    break;
                 case JdoColumnValueType.FixedBoolean:
                     VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible,
                                     Visibility.Hidden, Visibility.Hidden);
                     textBoxAdjustment.Text = null;
                     comboBoxValue.Items.Clear();
                     foreach (var item in _booleanValuesCollection)
                         comboBoxValue.Items.Add(item);
                     comboBoxValue.Text = _listValue;
                     _parameters.Value = _listValue;
                     break;
                case JdoColumnValueType.SystemFormula:
                    VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible, 
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;
                    comboBoxValue.Items.Clear();
                    // Only the captions are listed, so Value holds a caption rather than a
                    // FilterSystemOptions member.
                    foreach (var item in _systemValuesCollection)
                        comboBoxValue.Items.Add(item.Key);
                    comboBoxValue.Text = _listValue;
                    _parameters.Value = _listValue;

                    break;
                case JdoColumnValueType.FixedNumber:
                    VisibleElements(Visibility.Visible, Visibility.Visible, Visibility.Hidden, 
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;
                    textBoxValue.Text = _numericValue;
                    _parameters.Value = _numericValue;
                    break;
                case JdoColumnValueType.String:
                    textBoxAdjustment.Text = null;
                    VisibleElements(Visibility.Visible, Visibility.Visible, Visibility.Hidden, 
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxValue.Text = _textValue;
                    _parameters.Value = _textValue;
                    break;
                case JdoColumnValueType.DateFormula:
                    VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible,
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;

                    comboBoxValue.Items.Clear();
                    foreach (var item in _dateFormulasCollection)
                        comboBoxValue.Items.Add(item.Key);
                    comboBoxValue.Text = _listValue;

                    // Same fallback as the Parameters getter: an unknown or empty caption maps to
                    // DateOptions.CurrentDateNone.
                    if (_listValue == null || !_dateFormulasCollection.ContainsKey(_listValue))
                        _parameters.Value = DateOptions.CurrentDateNone;
                    else
                        _parameters.Value = _dateFormulasCollection[_listValue];
                    break;
                default:
                    VisibleElements(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, 
                                    Visibility.Hidden, Visibility.Hidden);
                    textBoxAdjustment.Text = null;
                    break;
            }
        }

        /// <summary>
        /// Runs when the value combo changes; it stores the selected caption and then chooses
        /// whether the adjustment label and box are shown for it.
        /// </summary>
        private void UpdateFormForSelectedDatabaseField()
        {
            try
            {
                // A cleared selection, such as the one Items.Clear causes, empties both the cache
                // and Value.
                if (comboBoxValue.SelectedValue == null)
                {
                    _listValue = null;
                    _parameters.Value = null;
                    return;
                }
                _listValue = comboBoxValue.SelectedValue.ToString();

                // The indexer throws KeyNotFoundException for a caption that is not a date
                // formula; the catch below hands it to HandleException.
                if (_parameters.ColumnValueType == JdoColumnValueType.DateFormula)
                    _parameters.Value = _dateFormulasCollection[_listValue];
                else
                    _parameters.Value = _listValue;

                if (_parameters == null) return;
                switch (_parameters.ColumnValueType)
                {
                    case JdoColumnValueType.ColumnName:
                        // A numeric column shows the adjustment box prefilled with the stored
                        // Adjustment; any other column type hides it and clears it.
                        if (GetDatabaseColumnValue(_parameters.Value.ToString()).IsNumericDataType())
                        {
                            VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible, 
                                            Visibility.Visible, Visibility.Visible);
                            textBoxAdjustment.Text = _parameters.Adjustment;
                        }
                        else
                        {
                            VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible,
                                            Visibility.Hidden, Visibility.Hidden);
                            textBoxAdjustment.Text = null;
                        }
                        break;
                    case JdoColumnValueType.DateFormula:
                        // None, Current Date & Time and Current Date take no adjustment; Set Time takes a free-form time;
                        // every other formula takes a numeric adjustment, which FilterSymbols
                        // enforces straight away.
                        switch ((DateOptions) _parameters.Value)
                        {
                            case DateOptions.CurrentDateNone:
                            case DateOptions.CurrentDateTime:
                            case DateOptions.CurrentDate:
                                VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible, Visibility.Hidden,Visibility.Hidden);
                                textBoxAdjustment.Text = null;                                
                                break;
                            case DateOptions.CurrentDateSetTime:
                                VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible,
                                                Visibility.Visible, Visibility.Visible);
                                textBoxAdjustment.Text = _parameters.Adjustment;
                                break;
                            default:
                                VisibleElements(Visibility.Visible, Visibility.Hidden, Visibility.Visible,
                                                Visibility.Visible, Visibility.Visible);
                                textBoxAdjustment.Text = _parameters.Adjustment;
                                // Checks the prefilled adjustment straight away, so a stored
                                // non-digit adjustment is replaced by _previousText.
                                FilterSymbols(textBoxAdjustment);
                                break;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        /// <summary>
        /// For digits-only boxes it moves the caret to the end and reverts non-matching text; then,
        /// for the value box, it stores the text in the cache for the current type.
        /// </summary>
        private void FilterSymbols(TextBox textBox)
        {
            if (IsNumbersOnlyAllowed(textBox))
            {
                // The star allows an empty string, so a blank box passes this check.
                Regex numbersOnly = new Regex("^[0-9]*$");

                if (textBox.Text.Length != 0)
                {
                    textBox.SelectionStart = textBox.Text.Length;
                    textBox.SelectionLength = 0;
                }

                if (!numbersOnly.Match(textBox.Text).Success)
                {
                    // For example, typing "a" into "12" gives "12a", which fails the pattern and
                    // is reset to "12" as captured on KeyDown.
                    textBox.Text = _previousText;
                }
            }
            if (Equals(textBox, textBoxValue))
            {
                if (_parameters.ColumnValueType == JdoColumnValueType.FixedNumber)
                    _numericValue = textBoxValue.Text;
                else
                    _textValue = textBoxValue.Text;
            }
        }

        /// <summary>
        /// A FixedNumber type makes every text box digits-only; otherwise only the adjustment box
        /// is, unless the type is DateFormula with the Set Time formula selected.
        /// </summary>
        private bool IsNumbersOnlyAllowed(TextBox textbox)
        {
            if (_columnValueCollection[comboBoxValueType.Text] == JdoColumnValueType.FixedNumber)
                return true;

            if(Equals(textbox, textBoxAdjustment))
            {
                // Adjustment is digits-only except for the Set Time formula, which takes a time
                // string.
                if( _columnValueCollection[comboBoxValueType.Text] != JdoColumnValueType.DateFormula 
                    || _dateFormulasCollection[comboBoxValue.SelectedItem.ToString()] != DateOptions.CurrentDateSetTime)
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows a message box and returns false on the first failing rule; on success it may also
        /// rewrite the adjustment text.
        /// </summary>
        private bool IsInputValid()
        {
            if (comboBoxValue.Visibility == Visibility.Visible && comboBoxValue.SelectedItem == null)
            {
                MessageBox.Show("One of the required fields is blank. Fill in all fields and try again.",
                                "Incomplete Data", MessageBoxButton.OK);
                return false;
            }
            // Catches the blank first entry of the boolean list, which is a selected item but an
            // empty string.
            if (_parameters.ColumnValueType != JdoColumnValueType.None && comboBoxValue.Visibility == Visibility.Visible && comboBoxValue.SelectedItem.ToString() == string.Empty)
            {
                MessageBox.Show("One of the required fields is blank. Fill in all fields and try again.",
                                "Incomplete Data", MessageBoxButton.OK);
                return false;
            }

            if (_parameters.ColumnValueType == JdoColumnValueType.DateFormula)
            {
                // The cast relies on the value handlers having stored a DateOptions in Value for
                // this type.
                switch ((DateOptions) _parameters.Value)
                {
                    case DateOptions.CurrentDateTime:
                    case DateOptions.CurrentDate:
                        return true;
                    case DateOptions.CurrentDateSetTime:
                        DateTime time;
                        if (!DateTime.TryParse(textBoxAdjustment.Text, out time))
                        {
                            MessageBox.Show("The adjustment field could not be recognized as a time.",
                                            "Incorrect formatting", MessageBoxButton.OK);
                            return false;
                        }
                        // Normalizes the adjustment; for example, "2:30 PM" parses and is
                        // rewritten as "14:30:00".
                        textBoxAdjustment.Text = time.TimeOfDay.ToString();
                        return true;
                    default:
                        // Remaining date formulas need a non-empty adjustment; the CurrentDateNone case also
                        // lands here.
                        if (textBoxAdjustment.Text == "")
                        {
                            MessageBox.Show("One of the required fields is blank. Fill in all fields and try again.",
                                            "Incomplete Data", MessageBoxButton.OK);
                            return false;
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// The type is re-read from the type combo on events from either combo, so
        /// _parameters.ColumnValueType always follows the selected caption.
        /// </summary>
        private void UpdateForm(object sender, SelectionChangedEventArgs e)
        {
            if (_parameters != null)
            {
                _parameters.ColumnValueType = _columnValueCollection[comboBoxValueType.SelectedItem.ToString()];
                if (Equals(sender, comboBoxValueType))
                {
                    UpdateFormForSelectedColumnValueType();
                }
                if (Equals(sender, comboBoxValue))
                {
                    UpdateFormForSelectedDatabaseField();
                }
            }
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            if (!IsInputValid())
                return;

            // DialogResult is set only after validation passes, and a failed check leaves the
            // window open for correction.
            DialogResult = true;
            this.Hide();
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // Leaves DialogResult unset.
            this.Hide();
        }

        private void ButtonHelpClick(object sender, RoutedEventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.FilterColumnValue);
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The comboBoxValue text is looked up only for a Date value, and only when it is a date
            // caption; for the Time formula, or while the combo still holds the previous type's
            // caption, no symbol filtering runs.
            if(_parameters.ColumnValueType != JdoColumnValueType.DateFormula
               || (_dateFormulasCollection.ContainsKey(comboBoxValue.Text) && _dateFormulasCollection[comboBoxValue.Text] != DateOptions.CurrentDateSetTime))
                FilterSymbols(sender as TextBox);
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown fires before the key changes the text, so this holds the last text
            // FilterSymbols can revert to.
            _previousText = ((TextBox) sender).Text;
        }
    }
}
