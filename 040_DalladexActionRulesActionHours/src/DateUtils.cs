/*
 * Small date helpers: a day-membership test used by ActionHours, and the start and end of day that
 * ActionHours takes as its default hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalladex.ActionRules.ActionHours
{
    public static class DateUtils
    {
        /// <summary>
        /// A null list selects no day and returns false instead of throwing.
        /// </summary>
        public static bool IsDaySelected(DayOfWeek weekday, List<DayOfWeek> selectedDays)
        {
            if (selectedDays == null) {
                return false;
            }
            return selectedDays.Contains(weekday);
        }

        public static TimeSpan TimeStartOfDay = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Ends one second before midnight rather than at 24:00.
        /// </summary>
        public static TimeSpan TimeEndOfDay = new TimeSpan(23, 59, 59);
    }
}
