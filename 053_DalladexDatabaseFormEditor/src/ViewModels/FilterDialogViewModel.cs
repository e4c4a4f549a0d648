/*
 * Backs the filter dialog with a list of filter rows, each with parentheses, a left value, a
 * condition, a right value and an And/Or link; the value combos hold text such as "Kind: Name" or
 * "Kind: Name, Extra". BuildQuery turns the rows into one query string, which is shown in Query
 * for SQL expression mode and quoted by error messages. CheckIsFilterValid checks the same rows
 * against DataAdapter column metadata, stops at the first problem with a message box, and must
 * pass before the store dialog opens. Loading replaces CurrentFilter when the load window closes,
 * and clearing replaces it with one blank row.
 */
namespace Dalladex.Database.FormEditor.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Models.DataAcess;
    using Models;
    using Base;
    using Views;

    using Forms = System.Windows.Forms;

    /// <summary>
    /// Set view model for filter dialog window
    /// </summary>
    public class FilterDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the store window opened by the latest store command.
        /// </summary>
        private StoreFilterDialog _saveFilterDialog;
        private readonly FilterDialog _filterDialog;
        private FilterData _currentFilter;
        private FilterRow _selectedRow;

        /// <summary>
        /// Kept in a field so that _loadFilter_Closed can read the filter chosen in the window
        /// opened by the latest load command.
        /// </summary>
        private LoadFilter _loadFilter;

        private bool _isUsingQueryBuilder;
        private bool _isUsingSqlExpression;
        private string _query;
        /// <summary>
        /// Receives the parsed number from every double.TryParse call in this class; only the
        /// success flag of those calls decides anything.
        /// </summary>
        private double _numHelper;
        
        /// <summary>
        /// Unlike the other properties, this is a plain auto-property with no change notification.
        /// </summary>
        public bool IsLeftValue { get; set; }

        /// <summary>
        /// Filled by BuildQuery when SQL expression mode is chosen and before field-type errors,
        /// because ShowMessageBoxFieldTypeError quotes this property instead of rebuilding the
        /// query.
        /// </summary>
        public string Query
        {
            get { return _query; }
            set
            {
                if (_query == value)
                {
                    return;
                }
                _query = value;
                OnPropertyChanged(() => Query);
            }
        }

        /// <summary>
        /// The constructor and the two mode commands always set this and IsUsingSqlExpression to
        /// opposite values; the setters themselves do not keep them apart.
        /// </summary>
        public bool IsUsingQueryBuilder
        {
            get { return _isUsingQueryBuilder; }
            set
            {
                if (_isUsingQueryBuilder == value)
                {
                    return;
                }
                _isUsingQueryBuilder = value;
                OnPropertyChanged(() => IsUsingQueryBuilder);
            }
        }
        public bool IsUsingSqlExpression
        {
            get { return _isUsingSqlExpression; }
            set
            {
                if (_isUsingSqlExpression == value)
                {
                    return;
                }
                _isUsingSqlExpression = value;
                OnPropertyChanged(() => IsUsingSqlExpression);
            }
        }

        /// <summary>
        /// DeleteRow moves the selection to the row left at the given position.
        /// </summary>
        public FilterRow SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                if (_selectedRow == value)
                {
                    return;
                }
                _selectedRow = value;
                OnPropertyChanged(() => SelectedRow);
            }
        }


        /// <summary>
        /// Load and Clear swap in a whole new FilterData rather than editing rows, so anything
        /// bound to the old FilterRows must follow this notification.
        /// </summary>
        public FilterData CurrentFilter
        {
            get { return _currentFilter; }
            set
            {
                if (_currentFilter == value)
                {
                    return;
                }
                _currentFilter = value;
                OnPropertyChanged(() => CurrentFilter);
            }

        }
        #region Commands

        public ICommand StroreFilterCommand { get; set; }
        public ICommand LoadFilterCommand { get; set; }
        public ICommand ClearFilterCommand { get; set; }
        public ICommand UsingSqlExpressionCommand { get; set; }
        public ICommand UsingQueryBuilderCommand { get; set; }
        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        #endregion


        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="filterDialog"></param>
        public FilterDialogViewModel(FilterDialog filterDialog)
        {
            _filterDialog = filterDialog;
            // The dialog starts with one blank row numbered 0, the first position for AddRow and
            // DeleteRow. Empty strings rather than nulls are needed because BuildQuery calls Split
            // on the values and CheckIsFilterValid reads the Length of Begin and End.
            CurrentFilter = new FilterData
                                {
                                    FilterRows = new ObservableCollection<FilterRow>
                                                     {
                                                         new FilterRow
                                                             {
                                                                 RowNumber = 0,
                                                                 Begin = "",
                                                                 Combine = "",
                                                                 Condition = "",
                                                                 End = "",
                                                                 LeftValue = "",                                                                 
                                                                 RightValue = "",
                                                                 IsRightValueButtonVisible = true,
                                                                 IsRightValueComboboxVisible = false
                                                             }
                                                     }
                                };
            // Query builder mode is the starting mode.
            IsUsingQueryBuilder = true;
            IsUsingSqlExpression = false;
            StroreFilterCommand = new RelayCommand(StroreFilterExecute);
            LoadFilterCommand = new RelayCommand(LoadFilterCommandExecute);
            ClearFilterCommand = new RelayCommand(ClearFilterCommandExecute);
            UsingSqlExpressionCommand = new RelayCommand(UsingSqlExpressionCommandExecute);
            UsingQueryBuilderCommand = new RelayCommand(UsingQueryBuilderCommandExecute);
            OKCommand = new RelayCommand(OKCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        /// <summary>
        /// Build query and set it to query text box
        /// </summary>
        /// <returns>query</returns>
        public string BuildQuery()
        {
            // Each row adds Begin, left operand, operator, right operand, End and its And/Or link,
            // with no separator between rows. For example, Begin "(", left "Database Field: Last
            // Name", condition "Starts with", right "Text: Sm", End ")" and Combine "And" give
            // "('Last Name' like 'Sm%')And" when no Date column is named Last Name; the next row's
            // Begin follows directly.
            var query = "";
            foreach (var filterRow in CurrentFilter.FilterRows)
            {
                query += filterRow.Begin; // append begin parenthesis
                // Combo values are stored as "Kind: Name" or "Kind: Name, Extra", so splitting on
                // both characters into at most three parts gives kind at [0], name at [1] and any
                // extra part at [2]; for example "Date/Time: Current Date & Set Time, 9:00" keeps
                // the whole time, colon included, in the third part.
                var charaters = new[] { ':', ',' }; // suit for any type of combo box values
                var leftValues = filterRow.LeftValue.Split(charaters, 3);
                var rightValues = filterRow.RightValue.Split(charaters, 3);


                // The left kind is trimmed before matching; the right-side switch below matches
                // its kind untrimmed.
                switch (leftValues[0].Trim())
                {
                    case "Database Field":
                        // An ID Number field with a numeric third part becomes an addition, so
                        // "Database Field: ID Number, 5" gives "'ID Number' +5". Any other field
                        // name is just quoted, and a non-numeric third part is dropped.
                        if (leftValues[1].Trim() == "ID Number" && leftValues.Length > 2 && double.TryParse(leftValues[2], out _numHelper))
                        {
                            query += "'" + leftValues[1].Trim() + "' +" + leftValues[2].Trim();
                            break;
                        }
                        query += "'" + leftValues[1].Trim() + "'";
                        break;
                    case "System Value":
                        // Only these two system names produce text; any other name adds nothing
                        // for this operand.
                        switch (leftValues[1].Trim())
                        {
                            case "Current Location":
                                query += "'Main Location'";
                                break;
                            case "Current Operator":
                                query += "'Administator'";
                                break;
                        }

                        break;
                    case "Date/Time":
                        // Dates are wrapped in '#', and the third part is passed untrimmed to
                        // ConvertDate as the time adjustment.
                        if (leftValues.Length > 2)
                        {
                            query += "#" + ConvertDate(leftValues[1].Trim(), leftValues[2]) + "#";
                            break;
                        }
                        query += "#" + ConvertDate(leftValues[1].Trim(), "") + "#";
                        break;
                    case "Text":
                        // Wildcard placement follows the condition: "Starts with" puts '%' after
                        // the text, "Ends with" before it and "Contains" on both sides. Negated
                        // conditions wrap the text the same way, because the " not like " from
                        // ConvertCondtion carries the negation. An empty condition inserts the
                        // text unquoted, and any other condition adds nothing.
                        switch (filterRow.Condition)
                        {
                            case "":
                                query += leftValues[1].Trim();
                                break;
                            case "Starts with":
                                query += "'" + leftValues[1].Trim() + "%'";
                                break;

                            case "Not Starts with":
                                query += "'" + leftValues[1].Trim() + "%'";
                                break;

                            case "Contains":
                                query += "'%" + leftValues[1].Trim() + "%'";
                                break;

                            case "Not Contains":
                                query += "'%" + leftValues[1].Trim() + "%'";
                                break;

                            case "Matches":
                                query += "'" + leftValues[1].Trim() + "'";
                                break;

                            case "Not Matches":
                                query += "'" + leftValues[1].Trim() + "'";
                                break;

                            case "Ends with":
                                query += "'%" + leftValues[1].Trim() + "'";
                                break;
                            case "Not Ends with":
                                query += "'%" + leftValues[1].Trim() + "'";
                                break;
                        }
                        break;
                    default:
                        // Other kinds such as Numeric append the name part untrimmed, so "Numeric:
                        // 5" adds " 5"; a value without a colon or comma adds nothing.
                        if (leftValues.Length >= 2)
                            query += leftValues[1];
                        break;
                }


                // The operator always sits between the operands, even when an operand added
                // nothing.
                query += ConvertCondtion(filterRow.Condition);


                switch (rightValues[0])
                {
                    case "Database Field":
                        // Right-side Database Field, System Value and Date/Time values follow the
                        // same rules as on the left.
                        if (rightValues[1].Trim() == "ID Number" && rightValues.Length > 2 && double.TryParse(rightValues[2], out _numHelper))
                        {
                            query += "'" + rightValues[1].Trim() + "' +" + rightValues[2].Trim();
                            break;
                        }
                        query += "'" + rightValues[1].Trim() + "'";
                        break;
                    case "System Value":
                        switch (rightValues[1].Trim())
                        {
                            case "Current Location":
                                query += "'Main Location'";
                                break;
                            case "Current Operator":
                                query += "'Administator'";
                                break;
                        }
                        break;
                    case "Date/Time":
                        if (rightValues.Length > 2)
                        {
                            query += "#" + ConvertDate(rightValues[1].Trim(), rightValues[2]) + "#";
                            break;
                        }
                        query += "#" + ConvertDate(rightValues[1].Trim(), "") + "#";
                        break;
                    default:
                        // Right kinds other than the three above, including Text, Numeric and an
                        // empty value, land here. A Date/Time left side forces '#' around the
                        // right text, a Date column named like the left field does the same, and
                        // otherwise the condition decides the quoting.
                        if (rightValues.Length >= 1)
                        {
                            // With a named Date/Time left side, the right name part is wrapped in
                            // '#' untrimmed and nothing else is added, so "Text: x" gives "# x#".
                            if (leftValues.Length > 1 && leftValues[0] == "Date/Time")
                            {
                                if (rightValues.Length > 1)
                                    query += "#" + rightValues[1] + "#";
                                break;
                            }
                            
                            // Set when the left field names a Date column, so the condition-based
                            // quoting below is skipped.
                            var isDateField = false;
                            if (leftValues.Length >= 2)
                            {
                                // Columns are examined until a date column with the left name
                                // is found.
                                foreach (var columnData in DataAdapter.GetAllColumnsData())
                                {
                                    if (rightValues.Length > 1 && columnData.ActualColumnName == leftValues[1].Trim() && columnData.Type == "Date")
                                    {
                                        query += "#" + rightValues[1].Trim() + "#";
                                        isDateField = true;
                                        break;
                                    }
                                }
                            }

                            // Text conditions reuse the left side's wildcard rules.
                            if (!isDateField && rightValues.Length > 1)
                            {
                                switch (filterRow.Condition)
                                {
                                    case "":
                                        query += rightValues[1].Trim();
                                        break;
                                    case "Starts with":
                                        query += "'" + rightValues[1].Trim() + "%'";
                                        break;

                                    case "Not Starts with":
                                        query += "'" + rightValues[1].Trim() + "%'";
                                        break;

                                    case "Contains":
                                        query += "'%" + rightValues[1].Trim() + "%'";
                                        break;

                                    case "Not Contains":
                                        query += "'%" + rightValues[1].Trim() + "%'";
                                        break;

                                    case "Matches":
                                        query += "'" + rightValues[1].Trim() + "'";
                                        break;

                                    case "Not Matches":
                                        query += "'" + rightValues[1].Trim() + "'";
                                        break;

                                    case "Ends with":
                                        query += "'%" + rightValues[1].Trim() + "'";
                                        break;
                                    case "Not Ends with":
                                        query += "'%" + rightValues[1].Trim() + "'";
                                        break;
                                    // Any other condition, such as "Before" or "=", appends the
                                    // name part untrimmed, so "Numeric: 5" with "=" ends the row
                                    // in " =  5".
                                    default:
                                        query += rightValues[1];
                                        break;
                                }
                            }
                            // Reached only by a bare "Date/Time" left value: the check at the top of
                            // this branch has already left for a Date/Time left side with a name.
                            if (leftValues[0] == "Date/Time")
                            {
                                query += "#" + rightValues[1] + "#";
                            }
                        }
                        break;
                }
                query += filterRow.End; // append end parenthesis
                // Combine can be null, so it is checked before trimming. Only "And" or "Or" after
                // trimming is appended, on any row including the last, and other text is dropped.
                if (filterRow.Combine != null)
                {
                    if (filterRow.Combine.Trim() == "And" || filterRow.Combine.Trim() == "Or")
                    {
                        query += filterRow.Combine.Trim();
                    }
                }
            }
            return query;
        }

        /// <summary>
        /// Convert the given condition to the expected type 
        /// </summary>
        /// <param name="condition"></param>
        /// <returns>expected type of condition</returns>
        public string ConvertCondtion(string condition)
        {
            // Maps each condition label to an operator padded with spaces; "Matches" and "On" both
            // give " = ", and the three negated text conditions give " not like ".
            switch (condition)
            {
                case "Starts with":
                    return " like ";
                case "Contains":
                    return " like ";
                case "Ends with":
                    return " like ";
                case "Not Starts with":
                    return " not like ";
                case "Not Contains":
                    return " not like ";
                case "Not Ends with":
                    return " not like ";
                case "Matches":
                    return " = ";
                case "Not Matches":
                    return " <> ";
                case "Before":
                    return " < ";
                case "On":
                    return " = ";
                case "After":
                    return " > ";
                case "Not Before":
                    return " >= ";
                case "Not On":
                    return " <> ";
                case "Not After":
                    return " <= ";
                default:
                    // Unknown labels pass through padded, so "=" gives " = " and an empty
                    // condition gives two spaces.
                    return " " + condition + " ";
            }
        }

        /// <summary>
        /// Convert the given date format type to expected value and addjust it if the value is given
        /// </summary>
        /// <param name="dateFormat"></param>
        /// <param name="adjustmentValue"></param>
        /// <returns></returns>
        public string ConvertDate(string dateFormat, string adjustmentValue)
        {
            // Produces the date text placed between '#' marks. DateTime.Now is local time, and
            // plain ToString uses the current culture's date and time format.
            switch (dateFormat)
            {
                case "Current Date & Set Time":
                    // Gives today's date as month, two-digit day and two-digit year, then a space
                    // and the adjustment as passed; an untrimmed adjustment such as " 9:00" leaves
                    // two spaces before the time. The '/' in the format becomes the current
                    // culture's date separator.
                    return DateTime.Now.ToString("M/dd/yy") + " " + adjustmentValue;
                case "Current Date & Time":
                    // These four cases return the current date and time; the adjustment is
                    // ignored.
                    return DateTime.Now.ToString();
                case "Current Date & Time (+ Hours)":
                    return DateTime.Now.ToString();
                case "Current Date & Time (- Hours)":
                    return DateTime.Now.ToString();
                case "Current Date & Time (+ Minutes)":
                    return DateTime.Now.ToString();
                case "Current Date & Time (- Minutes)":
                    return DateTime.Now.ToString();
                default:
                    // Any other name, including an empty one, gives today's date in the same short
                    // format without a time.
                    return DateTime.Now.ToString("M/dd/yy");
            }
        }

        /// <summary>
        /// Check whether the filter is valid to store it
        /// </summary>
        /// <returns>true if valid</returns>
        public bool CheckIsFilterValid()
        {
            // check if there is any blanks in left vlaue and condition combo boxes
            if (CurrentFilter.FilterRows.Any(filterRow => string.IsNullOrEmpty(filterRow.LeftValue) || string.IsNullOrEmpty(filterRow.Condition)))
            {
                // Any row with a null or empty left value or condition fails here; an empty right
                // value is caught later, and only for left kinds other than a database field.
                Forms.MessageBox.Show("One or more required filter criteria fileds are blank. Complete any missing fields and try again.", "Filter Criteria Missing");
                return false;
            }
            // Parentheses are compared only as totals over all rows, so their positions are not
            // checked: Begin "((" on row 0 and End ")" on rows 0 and 1 give 2 and 2 and pass.
            var parantheisEndCount = 0;
            var paranthesisBeginCount = 0;

            // count how many begin and end paranthesis we have
            foreach (var filterRow in CurrentFilter.FilterRows)
            {
                // Begin and End must not be null, because their Length is read.
                parantheisEndCount += filterRow.End.Length;
                paranthesisBeginCount += filterRow.Begin.Length;
            }

            // if they are not same then return false
            if (parantheisEndCount != paranthesisBeginCount)
            {
                Forms.MessageBox.Show("One or more of the parenthesis do not match.", "Lobby Track", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            // Rows are checked in order, and the first failure shows one message and returns
            // false.
            foreach (var filterRow in CurrentFilter.FilterRows)
            {
                var charactes = new[] { ':', ',' }; // will be applied both to left and right values

                var leftValues = filterRow.LeftValue.Split(charactes, 3);
                var rightValues = filterRow.RightValue.Split(charactes, 3);


                // A Date/Time value with a third part, such as a set time, must parse with
                // DateTime.TryParse under the current culture; a time alone such as "9:00" parses.
                // The same check follows for the right value.
                if (leftValues.Length > 2 && leftValues[0].Trim() == "Date/Time" && !string.IsNullOrEmpty(leftValues[2].Trim()))
                {
                    if (!DateTime.TryParse(leftValues[2].Trim(), out var tmpDate))
                    {
                        ShowMessageBoxDateError();
                        return false;
                    }
                }


                if (rightValues.Length > 2 && rightValues[0].Trim() == "Date/Time" && !string.IsNullOrEmpty(rightValues[2].Trim()))
                {
                    if (!DateTime.TryParse(rightValues[2].Trim(), out var tmpDate))
                    {
                        ShowMessageBoxDateError();
                        return false;
                    }
                }

                // A Numeric left value needs a number as its name part; Query is refreshed first,
                // although the numeric message builds its own copy of the query.
                if (leftValues.Length > 1 && leftValues[0].Trim() == "Numeric" && !double.TryParse(leftValues[1].Trim(), out _numHelper))
                {
                    Query = BuildQuery();
                    ShowMessageBoxNumericError();
                    return false;
                }

                // Every left kind but a database field reads the right value's index 1, which
                // needs the right value to contain a separator.
                if (leftValues[0] != "Database Field" && rightValues.Length < 2)
                {
                    ShowMessageBoxValueError();
                    return false;
                }

                // if we choose database field 
                // 1- check if the left and right values
                switch (leftValues[0])
                {
                    // Checks run once for each column whose name equals the left field; a field
                    // name that matches no column skips all checks for this row.
                    case "Database Field":
                        foreach (var columnData in DataAdapter.GetAllColumnsData().Where(columnData => columnData.ActualColumnName == leftValues[1].Trim()))
                        {
                            switch (columnData.Type)
                            {
                                // For an ID number column, a right-side field must be the same
                                // column, and a Text or Numeric right value must parse as a
                                // number: "Text: 12" passes and "Text: abc" fails.
                                case "IDNumber":
                                    if (rightValues.Length > 1)
                                    {
                                        if (rightValues[1].Trim() != columnData.ActualColumnName && rightValues[0].Trim() == "Database Field")

                                        {
                                            Query = BuildQuery();
                                            ShowMessageBoxFieldTypeError();
                                            return false;
                                        }
                                    }
                                    // && binds tighter than ||, so any right kind other than Text
                                    // and Numeric passes without parsing; continue moves to the
                                    // next matching column, not the next row.
                                    if (rightValues[0].Trim() != "Text" && rightValues[0].Trim() != "Numeric" || double.TryParse(rightValues[1], out _numHelper))
                                    {
                                        continue;
                                    }
                                    ShowMessageBoxValueError();
                                    return false;
                                // Text columns only require a right-side field to be the same
                                // column; any literal passes.
                                case "Text":
                                    if (rightValues.Length > 1)
                                    {
                                        if (rightValues[1].Trim() != columnData.ActualColumnName && rightValues[0].Trim() == "Database Field")

                                        {
                                            Query = BuildQuery();
                                            ShowMessageBoxFieldTypeError();
                                            return false;
                                        }
                                    }
                                    break;
                                // Date columns also require a Text, Numeric or Binary right value
                                // to parse as a date.
                                case "Date":
                                    if (rightValues.Length > 1)
                                    {
                                        if (rightValues[1].Trim() != columnData.ActualColumnName && rightValues[0].Trim() == "Database Field")

                                        {
                                            Query = BuildQuery();
                                            ShowMessageBoxFieldTypeError();
                                            return false;
                                        }
                                    }
                                    if (rightValues[0].Trim() == "Text" || rightValues[0].Trim() == "Numeric" || rightValues[0].Trim() == "Binary")
                                    {
                                        if (!DateTime.TryParse(rightValues[1].Trim(), out var tmpDate))
                                        {
                                            ShowMessageBoxDateError();
                                            return false;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    // Any column named by the right name part must be a Date column, and a name
                    // that matches no column passes. A Text, Numeric or Binary right value must
                    // then parse as a date.
                    case "Date/Time":
                        if (!CheckDatabaseFieldType(rightValues[1], "Date"))
                        {
                            return false;
                        }
                        // This continue belongs to the row loop and skips to the next row, like
                        // the break in the other cases.
                        if (rightValues[0].Trim() != "Text" && rightValues[0].Trim() != "Numeric" && rightValues[0].Trim() != "Binary" || DateTime.TryParse(rightValues[1].Trim(), out var tmpDt))
                        {
                            continue;
                        }
                        ShowMessageBoxDateError();
                        return false;
                    // Any column named by the right name part must be an ID number column, and a
                    // Numeric or Text right value must parse as a number.
                    case "Numeric":
                        if (!CheckDatabaseFieldType(rightValues[1], "IDNumber"))
                        {
                            return false;
                        }
                        if (rightValues[0] == "Numeric" || rightValues[0] == "Text")
                        {
                            if (!double.TryParse(rightValues[1], out _numHelper))
                            {
                                ShowMessageBoxValueError();
                                return false;
                            }
                        }
                        break;
                    // Text, System Value and other left kinds only require any column named by the
                    // right name part to be a Text column.
                    default:
                        if (!CheckDatabaseFieldType(rightValues[1], "Text"))
                        {
                            return false;
                        }
                        break;
                }
            }
            // Reached only when every row passed every check; an empty row list also returns true.
            return true;
        }

        /// <summary>
        /// Show filter is not valid message box
        /// </summary>
        private void ShowMessageBoxFieldTypeError()
        {
            // Quotes the Query property, so callers assign Query = BuildQuery() before calling
            // this.
            Forms.MessageBox.Show("The filter criteria shown bellow is invalid.\n\n" + Query + "\n\nPlease verify that the field(s) exists and that a valid compare method is selected for the data types.", "Lobby Track", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Hand);
        }
        /// <summary>
        /// show date conversion error message
        /// </summary>
        private void ShowMessageBoxDateError()
        {
            // Rebuilds the query on each call, so the text reflects the rows even when Query is
            // stale.
            Forms.MessageBox.Show("The filter is not valid. Please review the specified parameters and comparisons.\n\n Error: Syntax error in date in query expression '(" + BuildQuery() + ")' and  (1=0)'.", "Lobby Track", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Exclamation);
        }
        /// <summary>
        /// show numeric error message
        /// </summary>
        private void ShowMessageBoxNumericError()
        {
            // Like the date message, this builds the query itself.
            Forms.MessageBox.Show("The filter is not valid. Please review the specified parameters and comparisons.\n\n Error: Syntax error (missing operator) in query expression '(" + BuildQuery() + ")' and  (1=0)'.", "Lobby Track", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Exclamation);
        }
        /// <summary>
        /// show no value error message
        /// </summary>
        private void ShowMessageBoxValueError()
        {
            Forms.MessageBox.Show("The filter is not valid. Please review the specified parameters and comparisons.\n\n Error: No value given for one or more required parameters.", "Lobby Track", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// this method checks whether the given database field has the expected type 
        /// </summary>
        /// <param name="databaseField">database field name</param>
        /// <param name="expectedType">expected type to check from database information</param>
        /// <returns>returns True if the values are the same</returns>
        private bool CheckDatabaseFieldType(string databaseField, string expectedType)
        {
            // All over an empty match is true, so a name that matches no column passes, while
            // every matching column must have the expected type. On failure Query is refreshed so
            // that the message quotes the current rows.
            if (DataAdapter.GetAllColumnsData().Where(columnData => columnData.ActualColumnName == databaseField.Trim()).All(columnData => columnData.Type == expectedType))
            {
                return true;
            }

            Query = BuildQuery();
            ShowMessageBoxFieldTypeError();
            return false;

        }
        
        /// <summary>
        /// Add a new row to given filterrow
        /// </summary>
        /// <param name="currentRowNumber"></param>
        public void AddRow(int currentRowNumber)
        {
            // Only appends after the highest-numbered row: with rows 0, 1 and 2, AddRow(1) does
            // nothing and AddRow(2) adds row 3.
            if (CurrentFilter.FilterRows.Any(row => row.RowNumber > currentRowNumber))
            {
                return;
            }
            var filterRow = new FilterRow
            {
                RowNumber = currentRowNumber + 1,
                Begin = "",
                Combine = "",
                End = "",
                Condition = "",
                LeftValue = "",
                RightValue = "",
                IsRightValueButtonVisible = true,
                IsRightValueComboboxVisible = false
            };
            // InitializeLists is called before the row joins the collection.
            filterRow.InitializeLists();
            CurrentFilter.FilterRows.Add(filterRow);
        }

        /// <summary>
        /// delete the given row
        /// </summary>
        /// <param name="currentRowNumber"></param>
        public void DeleteRow(int currentRowNumber)
        {
            // Keeps every row numbered up to and including currentRowNumber and drops all later
            // rows, so with rows 0 to 3, DeleteRow(1) leaves rows 0 and 1.
            var filterRows = new ObservableCollection<FilterRow>();

            foreach (var filterRow in CurrentFilter.FilterRows.Where(filterRow => filterRow.RowNumber <= currentRowNumber))
            {
                filterRows.Add(filterRow);
            }
            // The same collection instance is cleared and refilled rather than replaced, so
            // CurrentFilter stays the same object.
            CurrentFilter.FilterRows.Clear();
            foreach (var filterRow in filterRows)
            {
                CurrentFilter.FilterRows.Add(filterRow);
            }
            // Selects by position, which matches the row number only while rows are numbered 0, 1,
            // 2 in order; an index past the remaining rows throws.
            SelectedRow = CurrentFilter.FilterRows[currentRowNumber];
        }

        /// <summary>
        /// After filter is chosed and closed this method is called in order to apply the given filter to
        /// current window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _loadFilter_Closed(object sender, EventArgs e)
        {
            // A null result leaves the current filter unchanged; otherwise the loaded FilterData
            // replaces it whole.
            if (_loadFilter.LoadFilterViewModel.GetLoadFilter() != null)
                CurrentFilter = _loadFilter.LoadFilterViewModel.GetLoadFilter();
        }
        /// <summary>
        /// Close filter dialog
        /// </summary>
        /// <param name="obj"></param>
        private void CancelCommandExecute(object obj)
        {
            // Closes the dialog without touching CurrentFilter or Query.
            _filterDialog.Close();
        }
        /// <summary>
        /// Close filter dialog
        /// </summary>
        /// <param name="obj"></param>
        private void OKCommandExecute(object obj)
        {
            // Closes the dialog just as Cancel does; no validation or query building happens here.
            _filterDialog.Close();
        }

        /// <summary>
        /// Set query builder selected
        /// </summary>
        /// <param name="obj"></param>
        private void UsingQueryBuilderCommandExecute(object obj)
        {
            // Switching back does not read Query back into the rows; the rows stay as they were.
            IsUsingQueryBuilder = true;
            IsUsingSqlExpression = false;
        }
        /// <summary>
        /// Set sql expressioin selected
        /// </summary>
        /// <param name="obj"></param>
        private void UsingSqlExpressionCommandExecute(object obj)
        {
            IsUsingQueryBuilder = false;
            IsUsingSqlExpression = true;
            // The query is rebuilt on every switch, so earlier edits to Query are replaced by the
            // text built from the rows.
            Query = BuildQuery();
        }

        /// <summary>
        /// Clear all rows
        /// </summary>
        /// <param name="obj"></param>
        private void ClearFilterCommandExecute(object obj)
        {
            // Only a Yes answer replaces the filter; No leaves it as it was.
            if (Forms.MessageBox.Show("Are you sure you want to clear the filter?", "Clear Filter", Forms.MessageBoxButtons.YesNo)
                == Forms.DialogResult.Yes)
            {
                CurrentFilter = new FilterData
                                    {
                                        FilterRows = new ObservableCollection<FilterRow>
                                                         {
                                                             new FilterRow
                                                                 {
                                                                     // Unlike the constructor's row, the right-value
                                                                     // visibility flags are not set here, so they keep
                                                                     // FilterRow's own defaults.
                                                                     RowNumber = 0,
                                                                     Begin = "",
                                                                     Combine = "",
                                                                     Condition = "",
                                                                     End = "",
                                                                     LeftValue = "",
                                                                     RightValue = ""
                                                                 }
                                                         }
                                    };
            }
        }
        /// <summary>
        /// Open Load filter window as modal dialog
        /// </summary>
        /// <param name="obj"></param>
        private void LoadFilterCommandExecute(object obj)
        {
            // Each load makes a new window owned by this dialog and a new Closed subscription.
            _loadFilter = new LoadFilter
            {
                Owner = _filterDialog,
                ShowInTaskbar = false
            };
            _loadFilter.Closed += _loadFilter_Closed;
            _loadFilter.ShowDialog(); // will be handeled in _loadFilter_Closed event
        }
        /// <summary>
        /// if filter is valid open Store filter window as modal dialog
        /// </summary>
        /// <param name="obj"></param>
        private void StroreFilterExecute(object obj)
        {
            // The store window opens only after every validation check passes; a failed check has
            // already shown its message.
            if (CheckIsFilterValid())
            {

                // The store dialog receives the live CurrentFilter object.
                _saveFilterDialog = new StoreFilterDialog(CurrentFilter)
                                        {
                                            Owner = _filterDialog,
                                            ShowInTaskbar = false,
                                        };
                _saveFilterDialog.ShowDialog();
            }
        }
    }
}
