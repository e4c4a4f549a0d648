using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalladex.Location
{
    /// <summary>
    /// Which days of the week a location counts as its weekend; the other days are its weekdays.
    /// </summary>
    public class WeekdaySettings
    {
        public List<DayOfWeek> Weekends { get; set; }

        public WeekdaySettings()
        {
            Weekends = new List<DayOfWeek> { DayOfWeek.Saturday, DayOfWeek.Sunday };
        }

        public void AssignObject(WeekdaySettings weekdaySettings)
        {
            Weekends = new List<DayOfWeek>(weekdaySettings.Weekends);
        }

        /// <summary>
        /// All seven days, Sunday first.
        /// </summary>
        public List<DayOfWeek> GetEveryday()
        {
            return Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList();
        }

        public List<DayOfWeek> GetWeekdays()
        {
            return GetEveryday().Where(day => !Weekends.Contains(day)).ToList();
        }
    }
}
