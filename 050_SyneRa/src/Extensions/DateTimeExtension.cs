using System;
using System.Globalization;
using SyneRa.Exceptions;

namespace SyneRa.Extensions {
  public static class DateTimeExtension
  {
    #region MS Access
    /// <summary>
    /// Strips the milliseconds from the date time, so that it fits the MS Access datetime format.
    /// </summary>
    /// <param name="dateTime">Date time.</param>
    /// <returns>Returns a DateTime object that does not contain Milliseconds</returns>
    public static DateTime ToMsAccess(this DateTime dateTime)
    {
      // Rebuilding from parts drops milliseconds and sets Kind to Unspecified.
      try
      {
        /* Date format USA: MM/dd/yyyy
           * Date format International: dd/MM/yyyy */
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
      }
      catch (Exception ex)
      {
        ex.HandleException();
        return dateTime;
      }
    }
    #endregion

    #region FIRST DATERANGE
    // this extension method is used for getting first day of the week based on calendar currently assigned to it..without hardcoding DateTime.Today.AddDays(-1 * (int)DateTime.Today.DayOfWeek + 1);
    public static DateTime GetFirstDayOfWeek(this DateTime date, CultureInfo culture)
    {
      var firstDay = culture.DateTimeFormat.FirstDayOfWeek;
      var firstDate = date.Date;

      // Steps back at most six days; if the date already is the first day it is returned as is.
      while (firstDate.DayOfWeek != firstDay)
      {
        firstDate = firstDate.AddDays(-1);
      }
      return firstDate;
    }

    // this extension method is used for getting last day of the week based on calendar day range availaible to it.. needed for Date-range type, example --1/1/2009 to 1/31/2009
    public static DateTime GetLastDayOfWeek(this DateTime date, CultureInfo culture)
    {
      var lastDate = GetFirstDayOfWeek(date, culture);
      // Six days after the first day gives the seventh and last day of that week.
      lastDate = lastDate.AddDays(6);
      return lastDate;
    }

    public static DateTime GetFirstDayOfMonth(this DateTime date)
    {
      return new DateTime(date.Year, date.Month, 1);
    }

    public static DateTime GetLastDayOfMonth(this DateTime date)
    {
      var firstDate = GetFirstDayOfMonth(date);
      // One month forward, then one day back, e.g. 15 Feb 2012 gives 1 Mar 2012 and then 29 Feb
      // 2012.
      firstDate = firstDate.AddMonths(1);
      return firstDate.AddDays(-1);
    }

    public static DateTime GetFirstDayOfYear(this DateTime date)
    {
      return new DateTime(date.Year, 1, 1);
    }

    public static DateTime GetLastDayOfYear(this DateTime date)
    {
      var firstDate = GetFirstDayOfYear(date);
      firstDate = firstDate.AddYears(1);
      return firstDate.AddDays(-1);
    }
    #endregion
    /// <summary>
    /// Gets the diff between two months.
    /// </summary>
    /// <param name="date1">The date1.</param>
    /// <param name="date2">The date2.</param>
    public static int MonthDiff(this DateTime date1, DateTime date2)
    {
      // Only year and month count, e.g. 1 Mar 2013 against 31 Jan 2013 gives 2.
      return (((date1.Month) - date2.Month) + (12 * (date1.Year - date2.Year)));
    }

    /// <summary>
    /// Removes the milliseconds.
    /// </summary>
    /// <param name="date">Date.</param>
    public static DateTime RemoveMilliseconds(this DateTime date)
    {
      // 10,000,000 ticks make one second, so this drops the whole sub-second part and keeps Kind.
      return (date.AddTicks(-(date.Ticks % 10000000)));
    }
  }
}
