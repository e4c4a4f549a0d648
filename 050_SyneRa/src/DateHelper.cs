/*
 * Time helpers: a timestamp-based id string, plus fixed start-of-day and end-of-day offsets.
 */
using System;

namespace SyneRa
{
    public static class DateHelper
    {
        public static string GetUniqueId()
        {
            // Uses local time, and FFF drops trailing zero fractions, so ids vary from 12 to 15
            // digits.
            return String.Concat(DateTime.Now.ToString("yyMMddHHmmssFFF"));
        }

        public static TimeSpan GetStartOfDay()
        {
            return new TimeSpan(0, 0, 0);
        }

        public static TimeSpan GetEndOfDay()
        {
            return new TimeSpan(23, 59, 59);
        }
    }
}
