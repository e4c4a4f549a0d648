/*
 * Holds the English captions, titles and messages for the database filter UI, and turns filter
 * enum values into display text. Each GetDisplayText method is a switch from one enum to one of
 * these constants. Values with no case give string.Empty, never null.
 * ShowMessageForFilterErrorCode picks a title and message from an error code and passes them to
 * MessageServices.ShowMessages. GetProjectCaptions gathers the captions into one list. The class
 * has no fields or state, so its members can be called in any order.
 */
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio.Filters;
using Dalladex.VeldaVio.Models;
using Dalladex.Database.FilterUi.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

namespace Dalladex.Database.FilterUi
{
    /// <summary>
    /// All text is hard-coded English constants. Changing a constant changes both what the enum
    /// mappers return and what GetProjectCaptions lists.
    /// </summary>
    public static class Localization
    {
        #region constants

        #region booleans

        /// <summary>
        /// Within this class these two are referenced only by GetProjectCaptions. They are not
        /// mapped from any enum here.
        /// </summary>
        internal const string BooleanValueTrue = "True";
        internal const string BooleanValueFalse = "False";

        #endregion + Boolean

        #region System Values

        /// <summary>
        /// Captions shown for FilterSystemOptions.CurrentLocation and FilterSystemOptions.CurrentUser by
        /// GetDisplayTextForFilterSystemOptions.
        /// </summary>
        internal const string SystemValueLocation = "Current Location";
        internal const string SystemValueOperator = "Current Operator";

        #endregion +System Values

        #region column Window

        /// <summary>
        /// The column value window texts are referenced in this class only by GetProjectCaptions.
        /// The error and bad-time pairs are message and title pairs for dialogs shown elsewhere.
        /// </summary>
        internal const string ColumnValueClickHere = "Click here...";
        internal const string ColumnValueErrorMessage = "One of the required fields is blank. Fill in all fields and try again.";
        internal const string ColumnValueErrorTitle = "Incomplete Data";
        internal const string ColumnValueBadTimeMessage = "The adjustment field could not be recognized as a time.";
        internal const string ColumnValueBadTimeTitle = "Incorrect formatting";

        #endregion + Column Value

        #region Filter Window

        #region messages

        /// <summary>
        /// ShowMessageForFilterErrorCode uses this single title for every error code it handles, so
        /// only the message tells the errors apart.
        /// </summary>
        internal const string InvalidFilterTitle = "Filter Configuration Error";
        /// <summary>
        /// Holds the &lt;NL&gt; and &lt;ST&gt; tokens unchanged. This class never substitutes them;
        /// it only passes the filter text next to the message.
        /// </summary>
        internal const string InvalidCompareMethodMessage = "The filter criteria shown below is invalid:<NL><ST><NL>Please verify that the field(s) exists and that a valid compare method is selected for the data types.";
        internal const string UnbalancedParenthesisMessage = "One or more of the parenthesis do not match.";
        /// <summary>
        /// Shown for both IncompleteFilterError.MissingCriteria and
        /// IncompleteFilterError.GeneralError.
        /// </summary>
        internal const string MissingFilterCriteriaMessage = "One or more required filter criteria fields are blank. Complete any missing fields and try again.";

        #endregion + messages

        #region filter options
        internal const string FilterWindowTitle = "Filter <ST>";//where ST is a string replace,
        /// <summary>
        /// Like FilterWindowTitle, these captions contain one &lt;ST&gt; token, and nothing in this
        /// class fills it in.
        /// </summary>
        internal const string AllFilterOptionCaption = "All <ST>";
        internal const string FilteredRecordsOptionCaption = "<ST> Matching Following Filter";

        #endregion + filter options
        #region Compare methods
        /// <summary>
        /// The first six operators are symbols and the rest are words.
        /// GetDisplayTextForComparisonMethod maps DalladexCompareMethod values onto these strings.
        /// Equal and NotEqual are also used for the Boolean variants.
        /// </summary>
        internal const string CompareMethodLessThan = "<";
        internal const string CompareMethodEqual = "=";
        internal const string CompareMethodGreaterThan = ">";
        internal const string CompareMethodLessThanEqualTo = "<=";
        internal const string CompareMethodGreaterThanEqualTo = ">=";
        internal const string CompareMethodNotEqual = "<>";
        /// <summary>
        /// Each word operator has a "Not" counterpart except In, Between and Empty. NotEmpty is the
        /// counterpart of Empty.
        /// </summary>
        internal const string CompareMethodStartsWith = "Starts With";
        internal const string CompareMethodNotStartsWith = "Not Starts With";
        internal const string CompareMethodContains = "Contains";
        internal const string CompareMethodNotContains = "Not Contains";
        internal const string CompareMethodMatches = "Matches";
        internal const string CompareMethodNotMatches = "Not Matches";
        internal const string CompareMethodEndsWith = "Ends With";
        internal const string CompareMethodNotEndsWith = "Not Ends With";
        internal const string CompareMethodLike = "Like";
        internal const string CompareMethodNotLike = "Not Like";
        internal const string CompareMethodOn = "On";
        internal const string CompareMethodAfter = "After";
        internal const string CompareMethodBefore = "Before";
        internal const string CompareMethodNotBefore = "Not Before";
        internal const string CompareMethodIn = "In";
        internal const string CompareMethodBetween = "Between";
        internal const string CompareMethodEmpty = "Empty";
        internal const string CompareMethodNotEmpty = "Not Empty";
        internal const string CompareMethodNotOn = "Not On";
        internal const string CompareMethodNotAfter = "Not After";
        internal const string CompareMethodIs = "Is";
        internal const string CompareMethodIsNot = "Is Not";
        #endregion + compare methods

        #endregion +Filter Window

        #region Load FIlter Window

        #region messages
        /// <summary>
        /// The &lt;ST&gt; token here is left in place by this class, as in the other &lt;ST&gt;
        /// messages.
        /// </summary>
        internal const string DeleteFilterMessage = "Are you sure that you want to permanently delete <ST>?";
        internal const string DeleteFilterTitle = "Delete Filter";
        #endregion + messages

        #endregion + Load Filter Window

        #region Save Filter Window

        #region messages
        /// <summary>
        /// Rename, exists and overwrite messages each hold one &lt;ST&gt; token. Each title
        /// constant beside a message is meant to be shown with that message.
        /// </summary>
        internal const string RenameFilterDescription = "Enter a new name for <ST>.";
        internal const string RenameFilterTitle = "Enter New Filter Name";
        internal const string FilterExistsMessage = "The filter <ST> already exists. Please enter a different name.";
        internal const string FilterExistsTitle = "Filter Exists";
        internal const string OverwriteFilterMessage = "Are you sure you want to replace the filter <ST>?";
        internal const string OverwriteFitlerTitle = "Save Filter";
        #endregion + messages
        #region Default Strings
        /// <summary>
        /// Default texts for the save window. NewFilterName is a name suggestion, not a message.
        /// </summary>
        internal const string SelectAFilterMessage = "Please select a filter from the list.";
        internal const string SelectAFilterTitle = "Select Filter";
        internal const string EnterFilterNameMessage = "Please enter a name for the filter.";
        internal const string EnterFilterNameTitle = "Filter Name Missing";
        internal const string NewFilterName = "New Filter";
        #endregion + DEfault Strings
        #endregion + Save Filter Window

        #region filter selection row

        /// <summary>
        /// Returned by GetDisplayTextForFilterLogicalOperation. The captions are upper case, for
        /// example JdoFilterLogicalOperation.And gives "AND".
        /// </summary>
        internal const string LogicalOperationEndCaption = "END";
        internal const string LogicalOperationAndCaption = "AND";
        internal const string LogicalOperationOrCaption = "OR";
        /// <summary>
        /// Returned by GetDisplayTextForColumnValueType. For example, JdoColumnValueType.ColumnName
        /// shows as "Database Field" and SystemFormula as "System Value".
        /// </summary>
        internal const string ColumnValueTypeStringCaption = "Text";
        internal const string ColumnValueTypeColumnNameCaption = "Database Field";
        internal const string ColumnValueTypeDateFormulaCaption = "Date / Time";
        internal const string ColumnValueTypeSystemFormulaCaption = "System Value";
        internal const string ColumnValueTypeFixedNumberCaption = "Numeric";
        internal const string ColumnValueTypeFixedBooleanCaption = "Boolean";

        #endregion filter selection row

        #region column value window

        #region date options

        /// <summary>
        /// Returned by GetDisplayTextForDateOptions. The captions name only the unit of adjustment
        /// (days, hours, minutes), not an amount.
        /// </summary>
        internal const string DateOptionCurrentDateCaption = "Current Date";
        internal const string DateOptionCurrentDateSetTimeCaption = "Current Date & Set Time";
        internal const string DateOptionCurrentDatePlusDaysCaption = "Current Date (+ Days)";
        internal const string DateOptionCurrentDateMinusDaysCaption = "Current Date (- Days)";
        internal const string DateOptionCurrentDateTimeCaption = "Current Date & Time";
        internal const string DateOptionCurrentDateTimePlusHoursCaption = "Current Date & Time (+ Hours)";
        internal const string DateOptionCurrentDateTimeMinusHoursCaption = "Current Date & Time (- Hours)";
        internal const string DateOptionCurrentDateTimePlusMinutesCaption = "Current Date & Time (+ Minutes)";
        internal const string DateOptionCurrentDateTimeMinusMinutesCaption = "Current Date & Time (- Minutes)";

        #endregion + date Options
        #region other values

        /// <summary>
        /// The only caption GetDisplayTextForBlankValue can return.
        /// </summary>
        internal const string BlankCaption = "Blank";
        internal const string AllRecordsCaption = "All Records";
        /// <summary>
        /// These two messages spell out All Records as literal text, so editing AllRecordsCaption
        /// does not update them.
        /// </summary>
        internal const string CantDeleteAllRecordsCaption = "The \"All Records\" filter cannot be deleted.";
        internal const string CantModifyAllRecordsCaption = "The \"All Records\" filter cannot be modified.";

        #endregion + other value
        #region sql

        /// <summary>
        /// Placeholder text for an empty SQL expression entry.
        /// </summary>
        internal const string SqlExpressionInstructions = "Enter SQL expression here...";

        #endregion + sql
        #endregion + column value window

        #endregion constants

        #region methods

        public static string GetDisplayTextForBlankValue(BlankValue value)
        {
            switch (value)
            {
                // Only Null (blank) has a caption. Every other BlankValue displays as an empty
                // string.
                case BlankValue.Null:
                    return BlankCaption;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each listed DalladexCompareMethod gets its own constant. For example, LessThanOrEqual
        /// gives "&lt;=" and NotStartsWith gives "Not Starts With". The mapping is not one-to-one,
        /// because the Boolean variants share Equal and NotEqual text.
        /// </summary>
        public static string GetDisplayTextForComparisonMethod(DalladexCompareMethod compareMethod)
        {
            switch (compareMethod)
            {
                case DalladexCompareMethod.LessThan:
                    return CompareMethodLessThan;
                case DalladexCompareMethod.LessThanOrEqual:
                    return CompareMethodLessThanEqualTo;
                case DalladexCompareMethod.Equal:
                // BooleanEqual and BooleanNotEqual share text with Equal and NotEqual. Because of this, the
                // displayed text cannot be mapped back to a single compare method.
                case DalladexCompareMethod.BooleanEqual:
                    return CompareMethodEqual;
                case DalladexCompareMethod.NotEqual:
                case DalladexCompareMethod.BooleanNotEqual:
                    return CompareMethodNotEqual;
                case DalladexCompareMethod.GreaterThan:
                    return CompareMethodGreaterThan;
                case DalladexCompareMethod.GreaterThanOrEqual:
                    return CompareMethodGreaterThanEqualTo;
                case DalladexCompareMethod.Like:
                    return CompareMethodLike;
                case DalladexCompareMethod.NotLike:
                    return CompareMethodNotLike;
                case DalladexCompareMethod.In:
                    return CompareMethodIn;
                case DalladexCompareMethod.Between:
                    return CompareMethodBetween;
                case DalladexCompareMethod.Empty:
                    return CompareMethodEmpty;
                case DalladexCompareMethod.NotEmpty:
                    return CompareMethodNotEmpty;
                case DalladexCompareMethod.StartsWith:
                    return CompareMethodStartsWith;
                case DalladexCompareMethod.Contains:
                    return CompareMethodContains;
                case DalladexCompareMethod.EndsWith:
                    return CompareMethodEndsWith;
                case DalladexCompareMethod.Matches:
                    return CompareMethodMatches;
                case DalladexCompareMethod.Before:
                    return CompareMethodBefore;
                case DalladexCompareMethod.On:
                    return CompareMethodOn;
                case DalladexCompareMethod.After:
                    return CompareMethodAfter;
                case DalladexCompareMethod.NotStartsWith:
                    return CompareMethodNotStartsWith;
                case DalladexCompareMethod.NotContains:
                    return CompareMethodNotContains;
                case DalladexCompareMethod.NotEndsWith:
                    return CompareMethodNotEndsWith;
                case DalladexCompareMethod.NotMatches:
                    return CompareMethodNotMatches;
                case DalladexCompareMethod.NotBefore:
                    return CompareMethodNotBefore;
                case DalladexCompareMethod.NotOn:
                    return CompareMethodNotOn;
                case DalladexCompareMethod.NotAfter:
                    return CompareMethodNotAfter;
                case DalladexCompareMethod.Is:
                    return CompareMethodIs;
                case DalladexCompareMethod.IsNot:
                    return CompareMethodIsNot;
                // Any value without a case, such as an integer cast to the enum, gives
                // string.Empty instead of throwing.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps End, And and Or to their upper-case captions. Anything else gives String.Empty.
        /// </summary>
        public static string GetDisplayTextForFilterLogicalOperation(JdoFilterLogicalOperation logicalOperation)
        {
            switch (logicalOperation)
            {
                case JdoFilterLogicalOperation.End:
                    return LogicalOperationEndCaption;
                case JdoFilterLogicalOperation.And:
                    return LogicalOperationAndCaption;
                case JdoFilterLogicalOperation.Or:
                    return LogicalOperationOrCaption;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Six column value types map to captions. For example, FixedNumber gives "Numeric" and
        /// FixedBoolean gives "Boolean". Other values give string.Empty.
        /// </summary>
        public static string GetDisplayTextForColumnValueType(JdoColumnValueType columnValueType)
        {
            switch (columnValueType)
            {
                case JdoColumnValueType.String:
                    return ColumnValueTypeStringCaption;
                case JdoColumnValueType.ColumnName:
                    return ColumnValueTypeColumnNameCaption;
                case JdoColumnValueType.DateFormula:
                    return ColumnValueTypeDateFormulaCaption;
                case JdoColumnValueType.SystemFormula:
                    return ColumnValueTypeSystemFormulaCaption;
                case JdoColumnValueType.FixedNumber:
                    return ColumnValueTypeFixedNumberCaption;
                case JdoColumnValueType.FixedBoolean:
                    return ColumnValueTypeFixedBooleanCaption;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Nine date options map one-to-one to captions. For example, CurrentDateTimeMinusHours
        /// gives "Current Date &amp; Time (- Hours)". Unlisted values give string.Empty.
        /// </summary>
        public static string GetDisplayTextForDateOptions(DateOptions dateOption)
        {
            switch (dateOption)
            {
                case DateOptions.CurrentDate:
                    return DateOptionCurrentDateCaption;
                case DateOptions.CurrentDateSetTime:
                    return DateOptionCurrentDateSetTimeCaption;
                case DateOptions.CurrentDatePlusDays:
                    return DateOptionCurrentDatePlusDaysCaption;
                case DateOptions.CurrentDateMinusDays:
                    return DateOptionCurrentDateMinusDaysCaption;
                case DateOptions.CurrentDateTime:
                    return DateOptionCurrentDateTimeCaption;
                case DateOptions.CurrentDateTimePlusHours:
                    return DateOptionCurrentDateTimePlusHoursCaption;
                case DateOptions.CurrentDateTimeMinusHours:
                    return DateOptionCurrentDateTimeMinusHoursCaption;
                case DateOptions.CurrentDateTimePlusMinutes:
                    return DateOptionCurrentDateTimePlusMinutesCaption;
                case DateOptions.CurrentDateTimeMinusMinutes:
                    return DateOptionCurrentDateTimeMinusMinutesCaption;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// CurrentUser is shown with the word Operator ("Current Operator"), not User. Any option
        /// other than the two listed gives String.Empty.
        /// </summary>
        public static string GetDisplayTextForFilterSystemOptions(FilterSystemOptions filterSystemOption)
        {
            switch (filterSystemOption)
            {
                case FilterSystemOptions.CurrentLocation:
                    return SystemValueLocation;
                case FilterSystemOptions.CurrentUser:
                    return SystemValueOperator;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Shows a modal error box for a filter validation error code, with the filter text passed
        /// along as the final argument.
        /// </summary>
        public static void ShowMessageForFilterErrorCode(IncompleteFilterError errorCode, string filter)
        {
            // Both locals start empty so that a code with no case leaves them empty and the guard
            // below can detect it.
            var messageToShow = string.Empty;
            var errorTitle = string.Empty;
            // Every handled code sets the same title, InvalidFilterTitle. Only messageToShow
            // varies with the code.
            switch (errorCode)
            {
                case IncompleteFilterError.MissingCriteria:
                    errorTitle = InvalidFilterTitle;
                    messageToShow = MissingFilterCriteriaMessage;
                    break;
                case IncompleteFilterError.InvalidParenthesis:
                    errorTitle = InvalidFilterTitle;
                    messageToShow = UnbalancedParenthesisMessage;
                    break;
                // Only this branch picks a message that contains the <ST> and <NL> tokens. The
                // filter text is still passed for every branch.
                case IncompleteFilterError.InvalidCompareMethod:
                    errorTitle = InvalidFilterTitle;
                    messageToShow = InvalidCompareMethodMessage;
                    break;
                // GeneralError reuses the missing-criteria message, so the user sees the same text
                // for MissingCriteria and GeneralError.
                case IncompleteFilterError.GeneralError:
                    errorTitle = InvalidFilterTitle;
                    messageToShow = MissingFilterCriteriaMessage;
                    break;
            }

            // A code with no case reaches here with an empty message, and the method returns
            // without showing any dialog.
            if (string.IsNullOrEmpty(messageToShow))
                return;
            // The box offers only an OK button. The filter string goes as the last argument in
            // every handled case.
            MessageServices.ShowMessages(messageToShow,
                                         errorTitle,
                                         System.Windows.Forms.MessageBoxButtons.OK,
                                         true, filter);
        }

        /// <summary>
        /// Builds a new list on each call, so a caller that casts and edits the result does not
        /// affect later calls.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // Lists 74 captions: every constant in the class except the six symbol operators (<,
            // =, >, <=, >=, <>). A new constant shows up here only if it is added to this list by
            // hand.
            var returnList = new List<string>
            {
                BooleanValueTrue,
                BooleanValueFalse,
                SystemValueLocation,
                SystemValueOperator,
                ColumnValueClickHere,
                ColumnValueErrorMessage,
                ColumnValueErrorTitle,
                ColumnValueBadTimeMessage,
                ColumnValueBadTimeTitle,
                InvalidFilterTitle,
                InvalidCompareMethodMessage,
                UnbalancedParenthesisMessage,
                MissingFilterCriteriaMessage,
                FilterWindowTitle,
                AllFilterOptionCaption,
                FilteredRecordsOptionCaption,
                CompareMethodStartsWith,
                CompareMethodNotStartsWith,
                CompareMethodContains,
                CompareMethodNotContains,
                CompareMethodMatches,
                CompareMethodNotMatches,
                CompareMethodEndsWith,
                CompareMethodNotEndsWith,
                CompareMethodLike,
                CompareMethodNotLike,
                CompareMethodOn,
                CompareMethodAfter,
                CompareMethodBefore,
                CompareMethodNotBefore,
                CompareMethodIn,
                CompareMethodBetween,
                CompareMethodEmpty,
                CompareMethodNotEmpty,
                CompareMethodNotOn,
                CompareMethodNotAfter,
                CompareMethodIs,
                CompareMethodIsNot,
                DeleteFilterMessage,
                DeleteFilterTitle,
                RenameFilterDescription,
                RenameFilterTitle,
                FilterExistsMessage,
                FilterExistsTitle,
                OverwriteFilterMessage,
                OverwriteFitlerTitle,
                SelectAFilterMessage,
                SelectAFilterTitle,
                EnterFilterNameMessage,
                EnterFilterNameTitle,
                NewFilterName,
                LogicalOperationEndCaption,
                LogicalOperationAndCaption,
                LogicalOperationOrCaption,
                ColumnValueTypeStringCaption,
                ColumnValueTypeColumnNameCaption,
                ColumnValueTypeDateFormulaCaption,
                ColumnValueTypeSystemFormulaCaption,
                ColumnValueTypeFixedNumberCaption,
                ColumnValueTypeFixedBooleanCaption,
                DateOptionCurrentDateCaption,
                DateOptionCurrentDateSetTimeCaption,
                DateOptionCurrentDatePlusDaysCaption,
                DateOptionCurrentDateMinusDaysCaption,
                DateOptionCurrentDateTimeCaption,
                DateOptionCurrentDateTimePlusHoursCaption,
                DateOptionCurrentDateTimeMinusHoursCaption,
                DateOptionCurrentDateTimePlusMinutesCaption,
                DateOptionCurrentDateTimeMinusMinutesCaption,
                BlankCaption,
                AllRecordsCaption,
                CantDeleteAllRecordsCaption,
                CantModifyAllRecordsCaption,
                SqlExpressionInstructions
            };
            // The list is returned as IEnumerable<string>, but it is a List<string> created for
            // this call.
            return returnList;
        }

        public static void LoadObjects()
        {
            var columnValueWindow = new ColumnValueWindow();
            var filterControl = new FilterControl();
            var filterListControl = new FilterListControl();
            var filterWindow = new FilterWindow();
            var loadFilterWindow = new LoadFilterWindow();
            var saveFilterWindow = new SaveFilterWindow();
        }

        #endregion methods
    }
}
