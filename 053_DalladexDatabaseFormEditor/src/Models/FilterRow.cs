using System.Collections.ObjectModel;

namespace Dalladex.Database.FormEditor.Models
{
    /// <summary>
    /// One condition of a filter: an optional opening bracket, the field and value, the
    /// comparison, an optional closing bracket and how it joins the next row.
    /// </summary>
    public class FilterRow
    {
        public int RowNumber { get; set; }

        public string Begin { get; set; }

        public string LeftValue { get; set; }

        public string Condition { get; set; }

        public string RightValue { get; set; }

        public string End { get; set; }

        public string Combine { get; set; }

        public bool IsRightValueButtonVisible { get; set; }

        public bool IsRightValueComboboxVisible { get; set; }

        public ObservableCollection<string> BeginList { get; set; }

        public ObservableCollection<string> ConditionList { get; set; }

        public ObservableCollection<string> EndList { get; set; }

        public ObservableCollection<string> CombineList { get; set; }

        /// <summary>
        /// Fills the choices the filter grid offers for the row; the conditions are those the
        /// filter dialog turns into SQL.
        /// </summary>
        public void InitializeLists()
        {
            BeginList = new ObservableCollection<string> { "", "(" };
            EndList = new ObservableCollection<string> { "", ")" };
            CombineList = new ObservableCollection<string> { "And", "Or", "End" };
            ConditionList = new ObservableCollection<string>
            {
                "Starts with", "Not Starts with", "Contains", "Not Contains", "Matches", "Not Matches", "Ends with", "Not Ends with"
            };
        }
    }
}
