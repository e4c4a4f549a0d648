using System;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Helpers
{
    /// <summary>
    /// Shows a stored date as the field's layout asks: date and time, the date or the time alone.
    /// </summary>
    public static class DateHelper
    {
        /// <summary>
        /// Text that is no date is shown as it is stored.
        /// </summary>
        public static string SetValidDateTimeField(string data, ColumnData columnData)
        {
            DateTime dateTime;
            if (string.IsNullOrEmpty(data) || !DateTime.TryParse(data, out dateTime))
            {
                return data;
            }

            if (columnData.IsDateAvailable && !columnData.IsTimeAvailable)
            {
                return dateTime.Date.ToString("M/d/yy");
            }

            if (columnData.IsTimeAvailable && !columnData.IsDateAvailable)
            {
                return dateTime.ToString("t");
            }

            return dateTime.Date.ToString("M/d/yy") + " " + dateTime.ToString("t");
        }
    }
}
