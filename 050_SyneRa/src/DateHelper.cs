using System;

namespace SyneRa
{
    public static class DateHelper
    {
        public static string GetUniqueId()
        {
            var uniqueId =
                String.Concat(DateTime.Now.ToString("yyMMddHHmmssFFF"));

            return uniqueId;
        }

        public static TimeSpan GetStartOfDay()
        {
            var timeSpan = new TimeSpan(0, 0, 0);

            return timeSpan;
        }

        public static TimeSpan GetEndOfDay()
        {
            var timeSpan = new TimeSpan(23, 59, 59);

            return timeSpan;
        }
    }
}
