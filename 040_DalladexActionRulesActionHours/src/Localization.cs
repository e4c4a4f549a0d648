/*
 * Holds the English source text for this module's messages and day-option captions, which the
 * views and ShowDialogs pass through UiLocalizationUtilities.Translate before showing them.
 * GetProjectCaptions returns all eight captions, and LoadObjects builds one instance of each view.
 */
using System.Collections.Generic;

namespace Dalladex.ActionRules.ActionHours
{
    public static class Localization
    {
        internal const string NoDaysSelectedTitle      = "No Days Selected";
        internal const string NoDaysSelectedMessage    = "Please select one or more days.";

        internal const string InvalidStartEndTimeTitle   = "Start Time After End Time";
        internal const string InvalidStartEndTimeMessage = "The value set for the start time is after the value set for the end time. Please make the necessary adjustment.";

        /// <summary>
        /// Added to the option combo in this order, which must stay 0 to 3 to match
        /// TelnerenDaySelectorOption, because the control casts the combo index to that enum.
        /// </summary>
        internal const string DaysOptionEveryday = "Everyday";
        internal const string DaysOptionWeekdays = "Weekdays";
        internal const string DaysOptionWeekends = "Weekends";
        internal const string DaysOptionCustom   = "Selected Days";

        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string> { NoDaysSelectedTitle, NoDaysSelectedMessage, InvalidStartEndTimeTitle, InvalidStartEndTimeMessage, 
                 DaysOptionEveryday, DaysOptionWeekdays , DaysOptionWeekends, DaysOptionCustom };
        }

        /// <summary>
        /// Each constructor calls the localization utilities on its form or control, and the
        /// instances are not kept.
        /// </summary>
        public static void LoadObjects() {
            new Views.ActionHoursDialog();
            new Views.DaysSelectorCtl();
        }
    }
}
