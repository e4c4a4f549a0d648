/*
 * Picks the days for a rule with a combo of four options and a checked list of day names. Choosing
 * an option rebuilds the list from the weekday settings. The fixed options show their days all
 * checked and lock the list, while the custom option shows every day unchecked and editable.
 * WriteValuesToUi loads settings, day names and a rule into the control. ReadValuesFromUi returns
 * the chosen option and, for the custom option only, the checked days, and IsInputValid requires
 * at least one day for a custom choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Dalladex.Location;

using Dalladex.UiLocalization;

namespace Dalladex.ActionRules.ActionHours.Views
{
    public partial class DaysSelectorCtl : UserControl
    {
        /// <summary>
        /// Copy of the caller's settings taken in WriteValuesToUi; until then it is a fresh
        /// WeekdaySettings.
        /// </summary>
        private WeekdaySettings _weekdaySettings; 
        /// <summary>
        /// Maps each DayOfWeek to its full name in the current culture. The names also serve as the
        /// checked-list items and are mapped back to days when read.
        /// </summary>
        private readonly Dictionary<DayOfWeek, string> _weekDays = new Dictionary<DayOfWeek, string>();

        public DaysSelectorCtl() {
            InitializeComponent();
            FillOptionsCombo();
            _weekdaySettings = new WeekdaySettings();
            UiLocalizationUtilities.LocalizeControl(this);
        }

       /// <summary>
       /// Replaces the designer's items with translated ones, in the order that matches
       /// TelnerenDaySelectorOption.
       /// </summary>
       private void FillOptionsCombo() {
            cbDayOptionSelector.Items.Clear();
            cbDayOptionSelector.Items.Add(UiLocalizationUtilities.Translate(Localization.DaysOptionEveryday));
            cbDayOptionSelector.Items.Add(UiLocalizationUtilities.Translate(Localization.DaysOptionWeekdays));
            cbDayOptionSelector.Items.Add(UiLocalizationUtilities.Translate(Localization.DaysOptionWeekends));
            cbDayOptionSelector.Items.Add(UiLocalizationUtilities.Translate(Localization.DaysOptionCustom));
        }

       /// <summary>
       /// A name not in the current list, such as a weekend day under the weekdays option, is
       /// skipped.
       /// </summary>
       private void SetItemChecked(string item) {
            var index = GetItemIndex(item);
            if (index < 0) {
                return;
            }
            cblDaysSelector.SetItemChecked(index, true);
        }

        /// <summary>
        /// Searches the items one by one by text and returns the first match, or -1 when there is
        /// none.
        /// </summary>
        private int GetItemIndex(string item) {
            var i = 0;
            foreach (var itm in cblDaysSelector.Items) {
                if (item == itm.ToString()) {
                    return i;
                }
                i++;
            }
            return -1;
        }
        private void InitializeWeekDays() {
            // The seven days starting tomorrow cover every DayOfWeek exactly once: starting on a
            // Wednesday, they run from Thursday to the next Wednesday.
            for (var i = 1; i <= 7; i++) {
                _weekDays[(DateTime.Now.AddDays(i)).DayOfWeek] = (DateTime.Now.AddDays(i)).ToString("dddd");
            }
        }
       internal void ReadValuesFromUi(out TelnerenDaySelectorOption daysOption, out List<DayOfWeek> list) {
            // The combo index is cast straight to the enum, so the item order must match
            // TelnerenDaySelectorOption.
            daysOption = (TelnerenDaySelectorOption)cbDayOptionSelector.SelectedIndex;
            list = new List<DayOfWeek>();
            switch (daysOption) {
                case TelnerenDaySelectorOption.DsoCustom:
                    foreach (var checkedItem in cblDaysSelector.CheckedItems) {
                        var dayofweek = (string)checkedItem;
                        // Finds the day by its displayed name. With no match, FirstOrDefault
                        // returns a default pair whose key is DayOfWeek.Sunday.
                        list.Add(_weekDays.FirstOrDefault(x => x.Value == dayofweek).Key);
                    }
                    break;
            }
        }

        internal bool IsInputValid()
        {
            // Index 3 is DsoCustom, which needs at least one checked day. Any other index passes,
            // including -1 for no selection.
            return ((cbDayOptionSelector.SelectedIndex == 3) && (cblDaysSelector.CheckedItems.Count > 0))
                   || (cbDayOptionSelector.SelectedIndex != 3);
        }

        internal void WriteValuesToUi(TelnerenDaySelectorOption telnerenDaySelectorOption, List<DayOfWeek> list, WeekdaySettings weekdaySettings)
        {
           _weekdaySettings.AssignObject(weekdaySettings);
            // Day names must exist before the index is set, because setting it can raise
            // SelectedIndexChanged, whose handler looks names up in _weekDays.
            InitializeWeekDays();
            cbDayOptionSelector.SelectedIndex = (int)telnerenDaySelectorOption;
            // Runs after the handler has rebuilt the list, so these checks are added on top; for
            // the fixed options every item is already checked.
            foreach (var listItem in list)
            {
                SetItemChecked(_weekDays[listItem]);
            }
        }

        private void CbDayOptionSelectorSelectedIndexChanged(object sender, EventArgs e)
        {   
            // Items.Clear in AddDaysToDaysSelector drops earlier checks, so switching options
            // resets the list.
            switch ((TelnerenDaySelectorOption)cbDayOptionSelector.SelectedIndex)
            {
                case TelnerenDaySelectorOption.DsoEveryday:
                    AddDaysToDaysSelector(_weekdaySettings.GetEveryday());
                    CheckedAll();
                    break;
                case TelnerenDaySelectorOption.DsoWeekdays:
                    AddDaysToDaysSelector(_weekdaySettings.GetWeekdays());
                    CheckedAll();
                    break;
                case TelnerenDaySelectorOption.DsoWeekends:
                    AddDaysToDaysSelector(_weekdaySettings.Weekends);
                    CheckedAll();
                    break;
                case TelnerenDaySelectorOption.DsoCustom:
                    AddDaysToDaysSelector(_weekdaySettings.GetEveryday());
                    break;
            }
            // The list is editable only at index 3 or higher, that is for DsoCustom, and an index
            // of -1 leaves it disabled.
            cblDaysSelector.Enabled = !(cbDayOptionSelector.SelectedIndex < 3);
        }

        private void CheckedAll()
        {
            for (var i = 0; i < cblDaysSelector.Items.Count; i++)
            {
                cblDaysSelector.SetItemChecked(i, true);
            }
        }
        private void AddDaysToDaysSelector(List<DayOfWeek> weekdays)
        {
            cblDaysSelector.Items.Clear();
            foreach (var weekday in weekdays)
            {
                cblDaysSelector.Items.Add(_weekDays[weekday]);
            }
        }
    }
}
