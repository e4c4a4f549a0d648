using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using SyneRa;
using Dalladex.Database.Extensions;
using Dalladex.UiLocalization;
using SyneRa.Exceptions;

namespace Dalladex.Database.FilterUi.ViewModels
{
    using BlankValueOption = BlankValue;

    /// <summary>
    /// One editable criterion row: left value, compare method, right value, logical operator and
    /// parentheses. The drop-down choices depend on the type of the left value.
    /// </summary>
    public class JdoFilterCriteriaViewModel : INotifyPropertyChanged
    {
        private string _beginParenthesis;
        private KeyValuePair<string, BlankValue> _blankValue;
        private KeyValuePair<string, DalladexCompareMethod> _compareMethod;
        private string _endParenthesis;
        private ColumnValue _leftValue;
        private KeyValuePair<string, JdoFilterLogicalOperation> _logicalOperation;
        private ColumnValue _rightValue;
        private DalladexSchemaColumn _schemaColumn;

        #region Properties

        public string LhsValueHyperlinkText
        {
            get
            {
                // A None left type means no left value has been picked yet, so a prompt is
                // shown instead.
                if (LeftValue.ColumnValueType == JdoColumnValueType.None) {
                    return UiLocalizationUtilities.Translate("Click here...");
                }
                return UiLocalizationUtilities.Translate(Localization.GetDisplayTextForColumnValueType(LeftValue.ColumnValueType)) + LeftValue.HyperlinkText;
            }
        }

        public string RhsValueHyperlinkText
        {
            get
            {
                // While the blank drop-down is shown, the right side reads as the chosen blank
                // option's caption.
                if (VisibilityBlankCombobox == Visibility.Visible) {
                    return BlankValue.Key;
                }
                return UiLocalizationUtilities.Translate(Localization.GetDisplayTextForColumnValueType(RightValue.ColumnValueType)) + RightValue.HyperlinkText;
            }
        }

        public KeyValuePair<string, BlankValue> BlankValue
        {
            get { return _blankValue; }
            set
            {
                _blankValue = value;
                // Choosing a blank option overwrites the right value: "NULL" for Null (blank), null for
                // anything else. The field is set directly, so no RightValue or
                // RhsValueHyperlinkText change is raised.
                _rightValue = value.Value != BlankValueOption.Null
                    ? new ColumnValue { ColumnValueType = JdoColumnValueType.String, Value = null }
                    : new ColumnValue { ColumnValueType = JdoColumnValueType.String, Value = "NULL" };
                OnPropertyChanged("BlankValue");
            }
        }

        //Called from data binding
        // ReSharper disable once UnusedMember.Global
        public Visibility VisibilityBlankCombobox
        {
            get
            {
                // The blank drop-down appears only for IsBlank or IsNotBlank on a database column;
                // only the Database lists offer these methods.
                if (CompareMethod.Value == DalladexCompareMethod.Is || CompareMethod.Value == DalladexCompareMethod.IsNot) {
                    if (LeftValue.ColumnValueType == JdoColumnValueType.ColumnName) {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        //Called from data binding
        // ReSharper disable once UnusedMember.Global
        public Visibility VisibilityTextBlock
        {
            get
            {
                // Always the exact opposite of VisibilityBlankCombobox.
                return VisibilityBlankCombobox == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public List<KeyValuePair<string, DalladexCompareMethod>> CompareMethodSource
        {
            get
            {
                // The left value's type picks the list; for a database column, the schema column's
                // DbType refines it, falling back to string when no column is known. A new list is
                // built on each read, and a null LeftValue throws.
                switch (_leftValue.ColumnValueType)
                {
                    case JdoColumnValueType.ColumnName:
                        {
                            DbType dataType = _schemaColumn == null ? DbType.String : _schemaColumn.DbType;
                            if (dataType.IsNumericDataType()) {
                                return new CompareMethodDatabaseNumeric();
                            }
                            if (dataType.IsDateTimeDataType()) {
                                return new CompareMethodDatabaseDateTime();
                            }
                            if (dataType.IsBooleanDataType()) {
                                return new CompareMethodDatabaseBoolean();
                            }
                            return new CompareMethodDatabaseString();
                        }
                    case JdoColumnValueType.String:
                    case JdoColumnValueType.SystemFormula:
                        return new CompareMethodString();
                    case JdoColumnValueType.DateFormula:
                        return new CompareMethodDateTime();
                    case JdoColumnValueType.FixedNumber:
                        return new CompareMethodNumeric();
                    case JdoColumnValueType.FixedBoolean:
                        return new CompareMethodBoolean();
                    default:
                        return new CompareMethodEmpty();
                }
            }
        }

        public string BeginParenthesis
        {
            get { return _beginParenthesis; }
            set
            {
                _beginParenthesis = value;
                OnPropertyChanged("BeginParenthesis");
            }
        }

        public string EndParenthesis
        {
            get { return _endParenthesis; }
            set
            {
                _endParenthesis = value;
                OnPropertyChanged("EndParenthesis");
            }
        }

        public ColumnValue LeftValue
        {
            get { return _leftValue; }
            set
            {
                _leftValue = value;
                OnPropertyChanged("LeftValue");
                // The hyperlink text and the compare method list are derived from the left value,
                // so they are raised as well. The visibility properties are not.
                OnPropertyChanged("LhsValueHyperlinkText");
                OnPropertyChanged("CompareMethodSource");
            }
        }

        public ColumnValue RightValue
        {
            get { return _rightValue; }
            set
            {
                _rightValue = value;
                OnPropertyChanged("RightValue");
                OnPropertyChanged("RhsValueHyperlinkText");
            }
        }

        public KeyValuePair<string, DalladexCompareMethod> CompareMethod
        {
            get { return _compareMethod; }
            set
            {
                // Both visibility properties and RhsValueHyperlinkText read it, so they are
                // raised as well.
                _compareMethod = value;
                OnPropertyChanged("CompareMethod");
                OnPropertyChanged("VisibilityBlankCombobox");
                OnPropertyChanged("VisibilityTextBlock");
                OnPropertyChanged("RhsValueHyperlinkText");
            }
        }

        public KeyValuePair<string, JdoFilterLogicalOperation> LogicalOperation
        {
            get { return _logicalOperation; }
            set
            {
                _logicalOperation = value;
                OnPropertyChanged("LogicalOperation");
            }
        }

        //Given the left most column Jdo Ui can find the schema column which has the database type used to get compare methods
        public DalladexSchemaColumn SchemaColumn
        {
            get { return _schemaColumn; }
            set
            {
                _schemaColumn = value;
                OnPropertyChanged("SchemaColumn");
            }
        }
        #endregion Properties

        #region Events

        //Will try and determine the data type of leftmost side of the expression, by looking in the database to
        //determine if this is a bool, string, number etc  
        public delegate void GetSchemaDataTypeHandler(string columnName, out DbType dataType);
        public event GetSchemaDataTypeHandler GetSchemaDataType;

        #endregion Events

        #region Static methods

        public static JdoFilterCriteriaViewModel CreateFromJdoFilterCriteria(FilterCriteria filter, List<DalladexSchemaColumn> columns)
        {
            try
            {
                JdoFilterCriteriaViewModel viewModel = new JdoFilterCriteriaViewModel();
                // These captions are the untranslated display texts; the drop-down sources hold
                // translated ones.
                string compareMethodCaption = Localization.GetDisplayTextForComparisonMethod(filter.CompareMethod);


                viewModel.BeginParenthesis = filter.BeginParenthesis;
                viewModel.EndParenthesis = filter.EndParenthesis;
                viewModel.LeftValue = filter.LeftValue;
                viewModel.RightValue = filter.RightValue;
                viewModel.LogicalOperation =
                    new KeyValuePair<string, JdoFilterLogicalOperation>(
                        Localization.GetDisplayTextForFilterLogicalOperation(filter.LogicalOperation), filter.LogicalOperation);
                viewModel.CompareMethod = new KeyValuePair<string, DalladexCompareMethod>(
                        compareMethodCaption, filter.CompareMethod);

                //When a Database column is the leftmost option, the filter needs to see if the column is present in this context (CardSource/DisplayGroup)
                //If it is not found, then remove the filter criteria.
                if (viewModel.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
                {
                    // Column names must match exactly, case included. With no match, null is
                    // returned and the caller drops the row.
                    bool found = false;
                    foreach (DalladexSchemaColumn col in columns)
                    {
                        if (col.ColumnName == viewModel.LeftValue.Value.ToString())
                        {
                            // The field is set directly, so no SchemaColumn change is raised.
                            viewModel._schemaColumn = col;
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        return null;
                    }
                }

                //Blank is an enumeration used internal to jdoUi
                if (filter.IsBlank() && Convert.ToString(filter.RightValue.Value) == "NULL")
                {
                    // Only Null (blank) is restored here, and the setter rewrites the right value to
                    // "NULL". The null right value the setter writes for the other options keeps the row.
                    viewModel.BlankValue =
                        new KeyValuePair<string, BlankValue>(
                            UiLocalizationUtilities.Translate("Blank"), BlankValueOption.Null);
                }

                return viewModel;
            }
            catch (Exception e)
            {
                // Any conversion failure is passed to HandleException, and the row becomes null,
                // which the caller skips.
                e.HandleException();
                return null;
            }
        }

        #endregion Static methods

        #region Constructor

        /// <summary>
        /// Defaults for a new row: single parentheses, compare method None, and non-null column
        /// values so the getters that read them do not fail. LogicalOperation stays the default
        /// pair, with a null caption.
        /// </summary>
        public JdoFilterCriteriaViewModel()
        {
            BeginParenthesis = "(";
            EndParenthesis = ")";
            CompareMethod = new KeyValuePair<string, DalladexCompareMethod>("", DalladexCompareMethod.None);
            LeftValue = new ColumnValue();
            RightValue = new ColumnValue();
        }

        #endregion Constructor

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
