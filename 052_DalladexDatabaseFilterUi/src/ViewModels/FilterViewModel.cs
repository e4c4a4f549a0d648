/*
 * Holds the editable state of one record filter: an observable list of criteria rows, the filter
 * option and a custom SQL expression, raising PropertyChanged whenever one is replaced.
 * CreateFromJdoFilter turns a RecordFilter into this model, and ToFilter turns it back into a
 * RecordFilter. Rows that the criteria factory rejects are dropped on the way in. The static
 * helpers turn enum members into translated caption and value pairs, which the lists in
 * ComboSource use as their contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using SyneRa;
using Dalladex.UiLocalization;
using SyneRa.Exceptions;
using Dalladex.Database.Extensions;

namespace Dalladex.Database.FilterUi.ViewModels
{
    public class FilterViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<JdoFilterCriteriaViewModel> _filterCriteriaList; 
        private JdoFilterOption _filterOption;
        private string _sqlExpression;

        /// <summary>
        /// SQL text that counts as "no custom filter". It is compared after spaces are removed, so
        /// "( )" also matches.
        /// </summary>
        private const string DefaultFilterString = "()";


        #region Properties

        public string SqlExpression
        {
            get
            {
                return _sqlExpression;
            }
            // A null value is also stored as string.Empty, so after any set the getter never
            // returns null. Only spaces are stripped: " ( ) " becomes "()" and is cleared, but a
            // tab or a newline inside keeps the text.
            set
            {
                //If sql is empty or the default (), then save it as empty in order to clear the custom filter.
                _sqlExpression = IsEmptyOrDefault(value) ? string.Empty : value;
                OnPropertyChanged("SqlExpression");
            }
        }

        public ObservableCollection<JdoFilterCriteriaViewModel> FilterCriteriaList
        {
            get { return _filterCriteriaList; }
            set
            {
                _filterCriteriaList = value;
                OnPropertyChanged("FilterCriteriaList");
            }
        }

        public JdoFilterOption FilterOption
        {
            get { return _filterOption; }
            set
            {
                _filterOption = value;
                OnPropertyChanged("FilterOption");
            }
        }

        #endregion Properties

        #region Static methods

        public static FilterViewModel CreateFromJdoFilter(RecordFilter filter, List<DalladexSchemaColumn> columns)
        {
            // The object initializer runs the property setters, so the saved CustomSqlFilter
            // passes through the SqlExpression normalisation. FilterCriteriaList is assigned first
            // so that the loop below has a collection to add to.
            FilterViewModel viewModel =
                new FilterViewModel
                {
                    FilterCriteriaList = new ObservableCollection<JdoFilterCriteriaViewModel>(),
                    FilterOption = filter.FilterOption,
                    SqlExpression = filter.CustomSqlFilter,
                };

            // Null entries are skipped.
            foreach (FilterCriteria jdoCriteria in filter.FilterCriteriaList)
            {
                if (jdoCriteria != null)
                {
                    JdoFilterCriteriaViewModel criteriaViewModel = JdoFilterCriteriaViewModel.CreateFromJdoFilterCriteria(jdoCriteria, columns);
                    // The factory returns null for a column row whose column is not in columns,
                    // and for any exception it handles. Such rows are left out here, so a later
                    // ToFilter no longer contains them.
                    if (criteriaViewModel != null) {
                        viewModel.FilterCriteriaList.Add(criteriaViewModel);
                    }
                }
            }

            // There is always at least one row for the editor to fill in; that row starts with
            // compare method None.
            if (viewModel.FilterCriteriaList.Count == 0) {
                viewModel.FilterCriteriaList.Add(new JdoFilterCriteriaViewModel());
            }

            return viewModel;
        }

        /// <summary>
        /// Covers every BlankValue member. Keys are translated captions, so Dictionary.Add throws
        /// if two members translate to the same caption.
        /// </summary>
        public static Dictionary<string, BlankValue> GetBlankValueCaptionValueList()
        {
            Dictionary<string, BlankValue> result = new Dictionary<string, BlankValue>();

            foreach (BlankValue cmpMethod in EnumHelper.GetEnumValues<BlankValue>())
            {
                result.Add(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForBlankValue(cmpMethod)), cmpMethod);
            }

            return result;
        }

        /// <summary>
        /// A null argument gives an empty list. Unlike the dictionary helpers, this keeps the
        /// caller's order and allows repeated members, which is why the compare sources can fix
        /// their display order.
        /// </summary>
        public static List<KeyValuePair<string, DalladexCompareMethod>> GetCompareMethodCaptionValueList(List<DalladexCompareMethod> compareMethodList)
        {
            List<KeyValuePair<string, DalladexCompareMethod>> result = new List<KeyValuePair<string, DalladexCompareMethod>>();
            if(compareMethodList == null) {
                return result;
            }

            foreach (DalladexCompareMethod cmpMethod in compareMethodList)
            {
                result.Add(new KeyValuePair<string, DalladexCompareMethod>(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForComparisonMethod(cmpMethod)), cmpMethod));
            }

            return result;
        }

        /// <summary>
        /// Same contract as the compare method helper: a null argument gives an empty list, and the
        /// caller's order is kept.
        /// </summary>
        public static List<KeyValuePair<string, JdoFilterLogicalOperation>> GetLogicalOperationCaptionValueList(List<JdoFilterLogicalOperation> logicalOperationList)
        {
            List<KeyValuePair<string, JdoFilterLogicalOperation>> result = new List<KeyValuePair<string, JdoFilterLogicalOperation>>();

            if (logicalOperationList == null) {
                return result;
            }

            foreach (JdoFilterLogicalOperation logicalOperation in logicalOperationList)
            {
                result.Add(new KeyValuePair<string, JdoFilterLogicalOperation>(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForFilterLogicalOperation(logicalOperation)), logicalOperation));
            }

            return result;
        }

        /// <summary>
        /// Like the blank list, this is keyed by translated caption, so a repeated caption makes
        /// Add throw.
        /// </summary>
        public static Dictionary<string, JdoColumnValueType> GetColumnValueTypeCaptionValueList()
        {
            Dictionary<string, JdoColumnValueType> result = new Dictionary<string, JdoColumnValueType>();

            foreach (JdoColumnValueType cvt in EnumHelper.GetEnumValues<JdoColumnValueType>())
            {
                result.Add(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForColumnValueType(cvt)), cvt);
            }

            return result;
        }

        public static Dictionary<string, DateOptions> GetDateOptionsValueList()
        {
            Dictionary<string, DateOptions> result = new Dictionary<string, DateOptions>();

            foreach (DateOptions option in EnumHelper.GetEnumValues<DateOptions>())
            {
                result.Add(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForDateOptions(option)), option);
            }

            return result;
        }

        public static Dictionary<string, FilterSystemOptions> GetFilterSystemOptionsValueList()
        {
            Dictionary<string, FilterSystemOptions> result = new Dictionary<string, FilterSystemOptions>();

            foreach (FilterSystemOptions fso in EnumHelper.GetEnumValues<FilterSystemOptions>())
            {
                result.Add(UiLocalizationUtilities.Translate(Localization.GetDisplayTextForFilterSystemOptions(fso)), fso);
            }

            return result;
        }

        /// <summary>
        /// For example, null, "", "()" and " ( ) " give true, while "(a)" gives false.
        /// </summary>
        private static bool IsEmptyOrDefault(string value)
        {
            if(string.IsNullOrEmpty(value)) {
                return true;
            }

            return value.Replace(" ", "") == DefaultFilterString;
        }

        #endregion Static methods

        #region Public methods

        /// <summary>
        /// Converts FilterViewModel to Filter
        /// </summary>
        /// <returns>Filter obj</returns>
        public RecordFilter ToFilter()
        {
            // Only the criteria, the option and the SQL are set, so the name stays as a new
            // RecordFilter has it. SaveFilterViewModel sets a name before saving.
            RecordFilter filter = new RecordFilter();
            // Produces one FilterCriteria per row, in row order.
            List<FilterCriteria> criteriaList = FilterCriteriaList.Select(ToFilterCriteria).ToList();

            filter.FilterCriteriaList = criteriaList;
            filter.FilterOption = FilterOption;
            // Already normalised by the setter, so an empty or "()" expression is stored as
            // string.Empty.
            filter.CustomSqlFilter = SqlExpression;

            return filter;
        }

        /// <summary>
        /// Converts JdoFilterCriteriaViewModel to FilterCriteria
        /// </summary>
        /// <param name="filterCriteria">JdoFilterCriteriaViewModel obj</param>
        /// <returns>FilterCriteria obj</returns>
        public FilterCriteria ToFilterCriteria(JdoFilterCriteriaViewModel filterCriteria)
        {
            // Only the enum Value of each caption pair is kept; the captions are rebuilt from the
            // enums when the filter is loaded again.
            return new FilterCriteria
            {
                BeginParenthesis = filterCriteria.BeginParenthesis,
                EndParenthesis = filterCriteria.EndParenthesis,
                RightValue = filterCriteria.RightValue,
                LeftValue = filterCriteria.LeftValue,
                LogicalOperation = filterCriteria.LogicalOperation.Value,
                CompareMethod = filterCriteria.CompareMethod.Value,
            };
        }

        #endregion Public methods

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
