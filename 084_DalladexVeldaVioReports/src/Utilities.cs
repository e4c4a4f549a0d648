/*
 * Static helpers for the log reports. They map field numbers to logPerson column names, decide
 * whether a log action type is available for the running product and feature set read from
 * Features.Instance(), turn a named date range into start and end dates, build preset
 * ReportFilters objects, and supply chart helpers that size time buckets and list the action types
 * each chart counts. GetAllColumnsUsedList walks ReportOrderedColumns, converts each value through
 * GetLogDisplayColumnForLogOrderedColumn, and keeps a display column only when a caption is
 * produced for it. The five time-based Build*ReportFilters methods each set one date option and
 * then share SetCommonBuiltInReportFilters, while the evacuation preset sets its own date range
 * and scope. Nothing is stored between calls, and feature checks are read again on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database;
using Dalladex.VeldaVio.Reports;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// All members are static, and the nested enums are reached from outside as
    /// Utilities.ReportDisplayColumns and so on, which is why some case labels below spell out the
    /// Utilities prefix.
    /// </summary>
    public static class Utilities
    {
        #region Support Functions

        /// <summary>
        /// Maps lookup field numbers 1 to 4 to a logPerson column, picking the
        /// HostBorrower-prefixed column when isForHostBorrowerFields is set. For example, 2 with
        /// both flags true gives logPerson.HostBorrowerLookupField2, and 3 with both flags false
        /// gives LookupField3.
        /// </summary>
        public static String GetLogPersonLookupFieldColumnName(int fieldNumber, bool isForHostBorrowerFields, bool includeTableName)
        {
            var retVal = String.Empty;

            switch (fieldNumber)
            {
                case 1:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerLookupField1" : "LookupField1";
                    break;
                case 2:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerLookupField2" : "LookupField2";
                    break;
                case 3:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerLookupField3" : "LookupField3";
                    break;
                case 4:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerLookupField4" : "LookupField4";
                    break;
            }

            // Any number outside 1 to 4, such as 0, 5 or a negative value, returns here before the
            // table prefix is added, so the caller gets an empty string and never a bare
            // "logPerson." prefix.
            if (String.IsNullOrEmpty(retVal)) { return String.Empty; }

            if (includeTableName)
            {
                retVal = String.Concat("logPerson", ".", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Same scheme as the lookup mapping but for report fields 1 to 8. For example, 8 with the
        /// host flag set and no table name gives HostBorrowerReportField8, while 0 or 9 gives an
        /// empty string whatever the flags are.
        /// </summary>
        public static String GetLogPersonReportFieldColumnName(int fieldNumber, bool isForHostBorrowerFields, bool includeTableName)
        {
            var retVal = String.Empty;

            switch (fieldNumber)
            {
                case 1:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField1" : "ReportField1";
                    break;
                case 2:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField2" : "ReportField2";
                    break;
                case 3:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField3" : "ReportField3";
                    break;
                case 4:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField4" : "ReportField4";
                    break;
                case 5:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField5" : "ReportField5";
                    break;
                case 6:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField6" : "ReportField6";
                    break;
                case 7:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField7" : "ReportField7";
                    break;
                case 8:
                    retVal = (isForHostBorrowerFields) ? "HostBorrowerReportField8" : "ReportField8";
                    break;
            }
            
            if (String.IsNullOrEmpty(retVal)) { return String.Empty; }

            if (includeTableName)
            {
                retVal = String.Concat("logPerson", ".", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Returns whether an action type can appear in the log. The check depends on the product
        /// and licensed features, not on any log data.
        /// </summary>
        public static bool IsActionTypeAvailableForLog(ActionType action)
        {
            // For the DalladexPrint product every action, including Unknown and ReportsReset, is
            // reported as available before the switch is reached.
            if (Features.Instance().Product == Product.DalladexPrint)
            {
                return true;
            }

            switch (action)
            {
                // Outside DalladexPrint these two are never available.
                case ActionType.Unknown:
                case ActionType.ReportsReset:
                    {
                        return false;
                    }

                // Add, Delete, AlarmReset and Print break out of the switch and so reach the final
                // return true, the same as any value the switch does not name.
                case ActionType.Add:
                    break;
                case ActionType.Delete:
                    break;
                case ActionType.AlarmReset:
                    break;
                case ActionType.Print:
                    break;

                // Granted and denied check-in and check-out entries depend only on
                // AllowCheckInOut.
                case ActionType.CheckInAccessGranted:
                case ActionType.CheckOutAccessGranted:
                case ActionType.CheckOutAccessDenied:
                case ActionType.CheckInAccessDenied:
                    {
                        return Features.Instance().AllowCheckInOut();
                    }

                case ActionType.CheckInOut_TooSoon:
                    {
                        return false;
                    }

                case ActionType.EquipmentCheckOut:
                case ActionType.EquipmentCheckIn:
                    {
                        return Features.Instance().IsAssetManagement();
                    }

                case ActionType.ConnectionOnline:
                    break;
                
                // InsufficientMemory is grouped with the forced-out and not-back person events, so
                // it follows AllowTimeAndAttendance rather than being always on.
                case ActionType.PersonCheckInOut_ForcedOut:
                case ActionType.PersonCheckInOut_NotBack:
                case ActionType.InsufficientMemory:
                    {
                        return Features.Instance().AllowTimeAndAttendance();
                    }   
                
                // These equipment events use the same IsAssetManagement check as the equipment
                // check-in and check-out cases above.
                case ActionType.EquipmentCheckInOut_ForcedOut:
                case ActionType.EquipmentCheckOut_InsufficientPrivilege:
                    {
                        return Features.Instance().IsAssetManagement();
                    }
                
                case ActionType.AlarmError:
                case ActionType.PowerFailure:
                    {
                        return false;
                    }
                
                // These person check-out events are gated by IsInventoryManagement, not by the
                // asset-management check used for the equipment events.
                case ActionType.PersonCheckOut_TooSoon:
                case ActionType.PersonCheckOut_DidNotCheckInWithingTime:
                case ActionType.PersonCheckOut_Forced:
                    {
                        return Features.Instance().IsInventoryManagement();
                    }

                case ActionType.NetworkSecurityReport:
                    break;
                
                case ActionType.FenceReboot:
                    break;
                
                case ActionType.Visit_Search:
                case ActionType.Visit_Found:
                case ActionType.Visit_NotFound:
                    {
                        return Features.Instance().AllowVisits();
                    }

                // Remote relay events are tied to AllowSignInOut. GetActionListForChartAction maps
                // the sign-in and sign-out charts onto these same three types.
                case ActionType.RemoteRelayAccessGranted:
                case ActionType.RemoteRelayAccessDenied:
                case ActionType.RemoteRelayLockdownException:
                    {
                        return Features.Instance().AllowSignInOut();
                    }
            }
            // Reached by the break cases and by any ActionType value the switch does not name, so
            // a new enum member counts as available until it gets its own case.
            return true;
        }

        /// <summary>
        /// Turns a named range into the first moment of that range. Every calendar option is
        /// computed from DateTime.Today, so it falls at midnight, and All gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetRangeStartDate(ReportFilterDate.LogChoiceDateRange dateRangeOption)
        {
            switch (dateRangeOption)
            {
                case ReportFilterDate.LogChoiceDateRange.All:
                    {
                        return DateTime.MinValue;
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentDay:
                    {
                        return DateTime.Today;
                    }
                case ReportFilterDate.LogChoiceDateRange.Yesterday:
                    {
                        return DateTime.Today.AddDays(-1);
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousWeek:
                    {
                        // Stepping back seven days from the first day of the current week keeps
                        // the same weekday, so the previous week's start is found without applying
                        // the culture's week rule a second time.
                        DateTime previousWeekStart = DateTime.Today.GetFirstDayOfWeek(CultureInfo.CurrentCulture);
                        previousWeekStart = previousWeekStart.AddDays(-7);
                        return previousWeekStart;
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentWeek:
                    {
                        return DateTime.Today.GetFirstDayOfWeek(CultureInfo.CurrentCulture);
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousMonth:
                    {
                        // The first day is taken before subtracting a month, and every month has a
                        // day 1, so AddMonths cannot clamp the result to a shorter month here.
                        return DateTime.Today.GetFirstDayOfMonth().AddMonths(-1);
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentMonth:
                    {
                        return DateTime.Today.GetFirstDayOfMonth();
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousYear:
                    {
                        // A first day of the year minus one year is still a first day of the year,
                        // so the order of the two calls does not change the result.
                        return DateTime.Today.GetFirstDayOfYear().AddYears(-1);
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentYear:
                    {
                        return DateTime.Today.GetFirstDayOfYear();
                    }
            }

            // Custom and any option not listed above fall through to the current moment, time of
            // day included.
            return DateTime.Now;
        }

        /// <summary>
        /// Counterpart of GetRangeStartDate that returns the closing day of each named range. All
        /// returns DateTime.MinValue just as the start method does, and CurrentDay and Yesterday
        /// return the same midnight values as the start method, so for those options start and end
        /// are equal.
        /// </summary>
        public static DateTime GetRangeEndDate(ReportFilterDate.LogChoiceDateRange dateRangeOption)
        {
            switch (dateRangeOption)
            {
                case ReportFilterDate.LogChoiceDateRange.All:
                    {
                        return DateTime.MinValue;
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentDay:
                    {
                        return DateTime.Today;
                    }
                case ReportFilterDate.LogChoiceDateRange.Yesterday:
                    {
                        return DateTime.Today.AddDays(-1);
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousWeek:
                    {
                        // The previous week's end is this week's last day less seven days, which
                        // keeps the weekday the culture treats as the end of the week.
                        DateTime previousWeekEnd = DateTime.Today.GetLastDayOfWeek(CultureInfo.CurrentCulture);
                        previousWeekEnd = previousWeekEnd.AddDays(-7);
                        return previousWeekEnd;
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentWeek:
                    {
                        return DateTime.Today.GetLastDayOfWeek(CultureInfo.CurrentCulture);
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousMonth:
                    {
                        // Here the month is stepped back first and its last day taken afterwards.
                        // The reverse order would go wrong because AddMonths keeps the day number:
                        // from the 30th, the last day of a 30-day month, AddMonths(-1) lands on
                        // the 30th of a 31-day month, which is not its last day.
                        return DateTime.Today.AddMonths(-1).GetLastDayOfMonth();
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentMonth:
                    {
                        return DateTime.Today.GetLastDayOfMonth();
                    }
                case ReportFilterDate.LogChoiceDateRange.PreviousYear:
                    {
                        // The final date of a year falls on the same month and day in every year,
                        // so subtracting a year afterwards still gives the previous year's last
                        // day.
                        return DateTime.Today.GetLastDayOfYear().AddYears(-1);
                    }
                case ReportFilterDate.LogChoiceDateRange.CurrentYear:
                    {
                        return DateTime.Today.GetLastDayOfYear();
                    }
            }
            // Same fallback to the current moment as the start method, for Custom and any unlisted
            // option.
            return DateTime.Now;
        }
        
        /// <summary>
        /// The report result columns have a hard coded order. They have order numbers.
        /// Location name and user name are not part of the hard coded order but they have
        /// an order number assigned to them.
        /// This function creates a list of columns for which there is data. We don't enable
        /// user name and location name if they are not being used.
        /// </summary>
        public static List<ReportDisplayColumns> GetAllColumnsUsedList()
        {
            // The result keeps the order in which EnumHelper yields the ReportOrderedColumns
            // values, not the numbering of ReportDisplayColumns.
            List<ReportDisplayColumns> retVal = new List<ReportDisplayColumns>();

            // InfoBookmark and Count are visited as well. They map to Unknown through the default
            // branch of the mapper, so whether they are kept depends on the caption Localization
            // returns for Unknown.
            foreach (ReportOrderedColumns orderedColumn in EnumHelper.GetEnumValues<ReportOrderedColumns>())
            {
                ReportDisplayColumns displayColumn = Utilities.GetLogDisplayColumnForLogOrderedColumn(orderedColumn);

                // An empty caption marks a column for exclusion. Each gated case below leaves it
                // empty when its feature is off, and the length check after the switch then drops
                // the column.
                String columnCaption = string.Empty;
          
                switch (orderedColumn)
                {
                    // User name columns are kept only when user accounts are allowed.
                    case ReportOrderedColumns.UserName:
                    case ReportOrderedColumns.UserFullName:
                        {
                            if (Features.Instance().AllowUserAccounts())
                            {
                                columnCaption = Localization
                                    .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                            }
                        }
                        break;
                    // The session column is tied to asset management.
                    case ReportOrderedColumns.SessionName:
                        {
                            if (Features.Instance().IsAssetManagement())
                            {
                                columnCaption = Localization
                                    .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                            }
                        }
                        break;
                    // The location column needs networking.
                    case ReportOrderedColumns.LocationName:
                        {
                            if (Features.Instance().AllowNetworking())
                            {
                                columnCaption = Localization
                                    .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                            }
                        }
                        break;

                    // The visit pre-registration code is kept only when visits are allowed.
                    case ReportOrderedColumns.VisitPreRegCode:
                        {
                            if (Features.Instance().AllowVisits())
                            {
                                columnCaption = Localization
                                    .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                            }
                        }
                        break;

                    case Utilities.ReportOrderedColumns.HostBorrowerLookupField1:
                    case Utilities.ReportOrderedColumns.HostBorrowerLookupField2:
                    case Utilities.ReportOrderedColumns.HostBorrowerLookupField3:
                    case Utilities.ReportOrderedColumns.HostBorrowerLookupField4:                    
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField1:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField2:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField3:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField4:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField5:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField6:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField7:
                    case Utilities.ReportOrderedColumns.HostBorrowerReportField8:
                    case Utilities.ReportOrderedColumns.HostBorrowerId:
                        {
                            // Every host and borrower column, HostBorrowerId included, is kept
                            // when either host lookup or borrower lookup is enabled. Both must be
                            // off to hide them.
                            if (Features.Instance().AllowHostLookup() ||
                                Features.Instance().AllowBorrowerLookup())
                            {
                                columnCaption = Localization
                                        .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                            }
                        }
                        break;

                    // Columns with no feature gate, such as Date, Action, Result, Comments and the
                    // person lookup and report fields, are kept whenever their caption is
                    // non-empty.
                    default:
                        {
                            columnCaption = Localization
                                .GetCaptionForLogDefinitionDisplayColumn(displayColumn, false);
                        }
                        break;

                }

                // The caption is requested only to decide inclusion. It is then discarded, and
                // only the display column is stored.
                if (columnCaption.Length > 0)
                {
                    retVal.Add(displayColumn);
                }
            }
                
            return retVal;

        }

        /// <summary>
        /// Translates an ordered column to the display column of the same name. The two enums
        /// number their members differently; for example Date is 2 in ReportOrderedColumns and 1 in
        /// ReportDisplayColumns, so a numeric cast between them would give the wrong column.
        /// InfoBookmark, Count and any unlisted value become Unknown, and no ordered column maps to
        /// the Equipment display columns, so those never come out of this method.
        /// </summary>
        private static ReportDisplayColumns GetLogDisplayColumnForLogOrderedColumn(ReportOrderedColumns orderedColumn)
        {
            ReportDisplayColumns retVal = ReportDisplayColumns.Unknown;

            switch (orderedColumn)
            {
                case ReportOrderedColumns.PersonLogId:
                    retVal = ReportDisplayColumns.PersonLogId;
                    break;
                case ReportOrderedColumns.Date:
                    retVal = ReportDisplayColumns.Date;
                    break;
                case ReportOrderedColumns.CardHolderId:
                    retVal = ReportDisplayColumns.CardHolderId;
                    break;
                case ReportOrderedColumns.LookupField1:
                    retVal = ReportDisplayColumns.LookupField1;
                    break;
                case ReportOrderedColumns.LookupField2:
                    retVal = ReportDisplayColumns.LookupField2;
                    break;
                case ReportOrderedColumns.CardSourceId:
                    retVal = ReportDisplayColumns.CardSourceId;
                    break;
                case ReportOrderedColumns.CardSourceName:
                    retVal = ReportDisplayColumns.CardSourceName;
                    break;
                case ReportOrderedColumns.LocationName:
                    retVal = ReportDisplayColumns.LocationName;
                    break;
                case ReportOrderedColumns.Action:
                    retVal = ReportDisplayColumns.Action;
                    break;
                case ReportOrderedColumns.Result:
                    retVal = ReportDisplayColumns.Result;
                    break;
                case ReportOrderedColumns.UserName:
                    retVal = ReportDisplayColumns.UserName;
                    break;
                case ReportOrderedColumns.UserFullName:
                    retVal = ReportDisplayColumns.UserFullName;
                    break;
                case ReportOrderedColumns.SessionName:
                    retVal = ReportDisplayColumns.SessionName;
                    break;
                case ReportOrderedColumns.LookupField3:
                    retVal = ReportDisplayColumns.LookupField3;
                    break;
                case ReportOrderedColumns.LookupField4:
                    retVal = ReportDisplayColumns.LookupField4;
                    break;
                case ReportOrderedColumns.ReportField1:
                    retVal = ReportDisplayColumns.ReportField1;
                    break;
                case ReportOrderedColumns.ReportField2:
                    retVal = ReportDisplayColumns.ReportField2;
                    break;
                case ReportOrderedColumns.ReportField3:
                    retVal = ReportDisplayColumns.ReportField3;
                    break;
                case ReportOrderedColumns.ReportField4:
                    retVal = ReportDisplayColumns.ReportField4;
                    break;
                case ReportOrderedColumns.ReportField5:
                    retVal = ReportDisplayColumns.ReportField5;
                    break;
                case ReportOrderedColumns.ReportField6:
                    retVal = ReportDisplayColumns.ReportField6;
                    break;
                case ReportOrderedColumns.ReportField7:
                    retVal = ReportDisplayColumns.ReportField7;
                    break;
                case ReportOrderedColumns.ReportField8:
                    retVal = ReportDisplayColumns.ReportField8;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerId:
                    retVal = ReportDisplayColumns.HostBorrowerId;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerLookupField1:
                    retVal = ReportDisplayColumns.HostBorrowerLookupField1;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerLookupField2:
                    retVal = ReportDisplayColumns.HostBorrowerLookupField2;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerLookupField3:
                    retVal = ReportDisplayColumns.HostBorrowerLookupField3;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerLookupField4:
                    retVal = ReportDisplayColumns.HostBorrowerLookupField4;
                    break;
 
                case Utilities.ReportOrderedColumns.HostBorrowerReportField1:
                    retVal = ReportDisplayColumns.HostBorrowerReportField1;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField2:
                    retVal = ReportDisplayColumns.HostBorrowerReportField2;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField3:
                    retVal = ReportDisplayColumns.HostBorrowerReportField3;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField4:
                    retVal = ReportDisplayColumns.HostBorrowerReportField4;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField5:
                    retVal = ReportDisplayColumns.HostBorrowerReportField5;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField6:
                    retVal = ReportDisplayColumns.HostBorrowerReportField6;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField7:
                    retVal = ReportDisplayColumns.HostBorrowerReportField7;
                    break;
                case Utilities.ReportOrderedColumns.HostBorrowerReportField8:
                    retVal = ReportDisplayColumns.HostBorrowerReportField8;
                    break;

                case Utilities.ReportOrderedColumns.Comments:
                    retVal = ReportDisplayColumns.Comments;
                    break;

                case Utilities.ReportOrderedColumns.VisitPreRegCode:
                    retVal = ReportDisplayColumns.VisitPreRegCode;
                    break;

                default:
                    retVal = ReportDisplayColumns.Unknown;
                    break;
            }

            return retVal;
        }

        #endregion

        #region Chart Functions

        /// <summary>
        /// Computes where one chart bucket that starts at intervalStart ends. The result is then
        /// capped at rangeEnd, so the last bucket never runs past the requested range.
        /// </summary>
        public static DateTime DetermineIntervalEnd(DateTime intervalStart, 
            ChartFilters.ChartIntervals interval, DateTime rangeEnd)
        {
            DateTime intervalEnd;
            switch (interval)
            {
                case ChartFilters.ChartIntervals.Years:
                    {
                        // For years and months the start is advanced by one unit and then moved to
                        // the first day of that period. A bucket that begins mid-period, such as
                        // on the 15th, therefore ends at the next period boundary rather than on
                        // the 15th of the next month.
                        intervalEnd = intervalStart.AddYears(1);
                        intervalEnd = intervalEnd.GetFirstDayOfYear();
                    }
                    break;
                case ChartFilters.ChartIntervals.Months:
                    {
                        intervalEnd = intervalStart.AddMonths(1);
                        intervalEnd = intervalEnd.GetFirstDayOfMonth();
                    }
                    break;
                case ChartFilters.ChartIntervals.Days:
                    {
                        // Days and hours add a fixed span without snapping. A bucket starting at
                        // 10:30 ends at 10:30 the next day, or at 11:30 the same day for Hours.
                        intervalEnd = intervalStart.AddDays(1);
                    }
                    break;
                case ChartFilters.ChartIntervals.Hours:
                    {
                        intervalEnd = intervalStart.AddHours(1);
                    }
                    break;
                default:
                    {
                        // Any interval not listed is treated as one day.
                        intervalEnd = intervalStart.AddDays(1);
                    }
                    break;
            }

            // Example: with a start of 22:00, the Hours interval and a rangeEnd of 22:40, the end
            // becomes 22:40 instead of 23:00.
            if (rangeEnd < intervalEnd)
            {
                intervalEnd = rangeEnd;
            }

            return intervalEnd;
        }

        #endregion

        #region Common Filoaded Reports

        /// <summary>
        /// Builds the evacuation preset: current location, every cardholder group, all actions, all
        /// users, all columns, and only actions flagged Succeed. Unlike the other presets it covers
        /// all groups and users rather than the current ones, and its date range is either
        /// everything or the last 24 hours.
        /// </summary>
        public static ReportFilters BuildEvacuationReportFilter(bool last24HoursOnly)
        {
            var evacReportFilters = new ReportFilters();

            // The helper receives the variable by ref but only changes the object's DateFilter, so
            // the instance created above is the one returned.
            SetEvacuationReportDateRange(ref evacReportFilters, last24HoursOnly);            
            evacReportFilters.LocationFilter.LocationOption = 
                LogChoiceLocation.CurrentLocation;
            evacReportFilters.CardSourceFilter.CardSourceOption = 
                ReportFilterCardSources.LogChoiceCardSources.AllCardholderGroups;
            evacReportFilters.ActionFilter.ActionChoice = 
                ReportFilterActions.LogChoiceActions.AllActions;
            evacReportFilters.UserFilter.UserOption = 
                ReportFilterUsers.LogChoiceUser.AllUsers;
            evacReportFilters.ColumnFilter.ColumnOption = 
                ReportFilterDbColumns.LogChoiceColumns.AllColumns;
            evacReportFilters.FlagFilter.FlagOption = 
                ActionTypeFlag.Succeed;            

            return evacReportFilters;
        }

        /// <summary>
        /// Today's preset. The five time-based presets differ only in the date option set here;
        /// their shared scope comes from SetCommonBuiltInReportFilters.
        /// </summary>
        public static ReportFilters BuildTodaysReportFilters()
        {
            var todaysReportFilters = new ReportFilters();

            todaysReportFilters.DateFilter.DateOption = 
                ReportFilterDate.LogChoiceDateRange.CurrentDay;
            SetCommonBuiltInReportFilters(ref todaysReportFilters);

            return todaysReportFilters;
        }

        public static ReportFilters BuildThisWeeksReportFilters()
        {
            var thisWeeksReportFilters = new ReportFilters();

            thisWeeksReportFilters.DateFilter.DateOption =
                ReportFilterDate.LogChoiceDateRange.CurrentWeek;
            SetCommonBuiltInReportFilters(ref thisWeeksReportFilters);

            return thisWeeksReportFilters;
        }

        public static ReportFilters BuildThisMonthsReportFilters()
        {
            var thisMonthsReportFilters = new ReportFilters();

            thisMonthsReportFilters.DateFilter.DateOption =
                ReportFilterDate.LogChoiceDateRange.CurrentMonth;
            SetCommonBuiltInReportFilters(ref thisMonthsReportFilters);

            return thisMonthsReportFilters;
        }

        public static ReportFilters BuildThisYearsReportFilters()
        {
            var thisYearsReportFilters = new ReportFilters();

            thisYearsReportFilters.DateFilter.DateOption =
                ReportFilterDate.LogChoiceDateRange.CurrentYear;
            SetCommonBuiltInReportFilters(ref thisYearsReportFilters);

            return thisYearsReportFilters;
        }

        /// <summary>
        /// With All, both range helpers return DateTime.MinValue.
        /// </summary>
        public static ReportFilters BuildAllTimeReportFilters()
        {
            var allTimeReportFilters = new ReportFilters();

            allTimeReportFilters.DateFilter.DateOption =
                ReportFilterDate.LogChoiceDateRange.All;
            SetCommonBuiltInReportFilters(ref allTimeReportFilters);

            return allTimeReportFilters;
        }

        /// <summary>
        /// A null filter is ignored.
        /// </summary>
        public static void SetEvacuationReportDateRange(ref ReportFilters evacReportFilters, 
            bool last24HoursOnly)
        {
            if (evacReportFilters == null) { return; }

            // Without the 24-hour limit, only the option changes, and any StartDate and EndDate
            // already on the filter are left as they were.
            if (last24HoursOnly == false)
            {
                evacReportFilters.DateFilter.DateOption =
                    ReportFilterDate.LogChoiceDateRange.All;
            }
            else
            {
                // Custom has no case in GetRangeStartDate or GetRangeEndDate, so the explicit
                // StartDate and EndDate set here are the only bounds this code gives it.
                evacReportFilters.DateFilter.DateOption =
                    ReportFilterDate.LogChoiceDateRange.Custom;
                // DateTime.Now is read twice, so EndDate can be slightly later than StartDate plus
                // 24 hours.
                evacReportFilters.DateFilter.StartDate = DateTime.Now.AddHours(-24);
                evacReportFilters.DateFilter.EndDate = DateTime.Now;
            }

            return;
        }

        /// <summary>
        /// Sets the scope shared by the built-in presets: current cardholder group, current
        /// location, current user, every action and result, and all columns. It does not touch
        /// DateFilter, so the caller's date option gives the same result whether it is set before
        /// or after this call.
        /// </summary>
        private static void SetCommonBuiltInReportFilters(ref ReportFilters builtInReportFilters)
        {
            if (builtInReportFilters == null) { return; }

            builtInReportFilters.CardSourceFilter.CardSourceOption =
                ReportFilterCardSources.LogChoiceCardSources.CurrentCardholderGroup;
            builtInReportFilters.LocationFilter.LocationOption =
                LogChoiceLocation.CurrentLocation;
            builtInReportFilters.ActionFilter.ActionChoice =
                ReportFilterActions.LogChoiceActions.AllActions;
            builtInReportFilters.ActionFilter.ActionResult =
                ReportFilterActions.LogChoiceResults.AllResults;
            builtInReportFilters.UserFilter.UserOption =
                ReportFilterUsers.LogChoiceUser.CurrentUser;
            builtInReportFilters.ColumnFilter.ColumnOption =
                ReportFilterDbColumns.LogChoiceColumns.AllColumns;

            return;
        }

        #endregion

        /// <summary>
        /// Returns the action types a chart counts. Any chart action not named in the switch
        /// returns an empty list rather than an error.
        /// </summary>
        public static List<ActionType> GetActionListForChartAction(
            ChartFilters.ChartActions chartAction)
        {
            var retVal = new List<ActionType>();

            switch (chartAction)
            {
                // The successful and failed variants of a chart get the same list, so this list
                // alone does not separate granted entries from denied ones.
                case ChartFilters.ChartActions.CheckInByDate:
                case ChartFilters.ChartActions.CheckInByHour:
                case ChartFilters.ChartActions.FailedCheckInsByDate:
                case ChartFilters.ChartActions.FailedCheckInsByHour:
                    {
                        // Check-in charts also count CheckInOut_TooSoon, while check-out charts
                        // have no matching too-soon entry.
                        retVal.Add(ActionType.CheckInAccessGranted);
                        retVal.Add(ActionType.CheckInOut_TooSoon);
                        retVal.Add(ActionType.CheckInAccessDenied);
                    }
                    break;
                case ChartFilters.ChartActions.CheckOutByDate:
                case ChartFilters.ChartActions.CheckOutByHour:
                case ChartFilters.ChartActions.FailedCheckOutsByDate:
                case ChartFilters.ChartActions.FailedCheckOutsByHour:
                    {
                        retVal.Add(ActionType.CheckOutAccessGranted);
                        retVal.Add(ActionType.CheckOutAccessDenied);
                    }
                    break;
                case ChartFilters.ChartActions.RecordsAddedByDate:
                case ChartFilters.ChartActions.RecordsAddedByHour:
                    {
                        retVal.Add(ActionType.Add);
                    }
                    break;
                case ChartFilters.ChartActions.CardsPrintedByDate:
                case ChartFilters.ChartActions.CardsPrintedByHour:
                    {
                        retVal.Add(ActionType.Print);
                    }
                    break;
                // Sign-in charts count only RemoteRelayAccessGranted.
                case ChartFilters.ChartActions.SignInByDate:
                case ChartFilters.ChartActions.SignInByHour:
                case ChartFilters.ChartActions.FailedSignInByDate:
                case ChartFilters.ChartActions.FailedSignInByHour:
                    {
                        retVal.Add(ActionType.RemoteRelayAccessGranted);
                    }
                    break;
                // Sign-out charts count the denied and lockdown-exception relay types.
                case ChartFilters.ChartActions.SignOutByDate:
                case ChartFilters.ChartActions.SignOutByHour:
                case ChartFilters.ChartActions.FailedSignOutByDate:
                case ChartFilters.ChartActions.FailedSignOutByHour:
                    {
                        retVal.Add(ActionType.RemoteRelayAccessDenied);
                        retVal.Add(ActionType.RemoteRelayLockdownException);

                    }
                    break;
            }

            return retVal;
        }

        #region APIs

        /// <summary>
        /// Values are implicit from -1 for Unknown, so PersonLogId is 0 and Count is 43, the number
        /// of real columns. Because the enum is visible to COM, inserting a member renumbers every
        /// member after it, Count included, as COM clients see them.
        /// </summary>
        [ComVisible(true)]
        public enum ReportDisplayColumns
        {
            Unknown = -1,
            PersonLogId,
            Date,
            Action,
            Result,
            LocationName,
            UserName,
            UserFullName,
            CardSourceId,
            CardSourceName,
            CardHolderId,
            SessionName,
            LookupField1,
            LookupField2,
            LookupField3,
            LookupField4,
            Comments,
            EquipmentLogId,
            EquipmentAssetId,
            EquipmentName,
            EquipmentDueDate,
            EquipmentOwner,
            ReportField1,
            ReportField2,
            ReportField3,
            ReportField4,
            ReportField5,
            ReportField6,
            ReportField7,
            ReportField8,
            HostBorrowerId,
            HostBorrowerLookupField1,
            HostBorrowerLookupField2,
            HostBorrowerLookupField3,
            HostBorrowerLookupField4,
            HostBorrowerReportField1,
            HostBorrowerReportField2,
            HostBorrowerReportField3,
            HostBorrowerReportField4,
            HostBorrowerReportField5,
            HostBorrowerReportField6,
            HostBorrowerReportField7,
            HostBorrowerReportField8,
            VisitPreRegCode,
            Count,
        }

        /// <summary>
        /// Numbered 0 for InfoBookmark to 39 for Count in declaration order, which differs from
        /// ReportDisplayColumns. The code above therefore converts between the two by name through
        /// GetLogDisplayColumnForLogOrderedColumn and never by value.
        /// </summary>
        [ComVisible(true)]
        public enum ReportOrderedColumns
        {
            InfoBookmark,
            PersonLogId,
            Date,
            LookupField1,
            LookupField2,
            CardSourceId,
            CardSourceName,
            LocationName,
            Action,
            Result,
            UserName,
            UserFullName,
            SessionName,
            LookupField3,
            LookupField4,
            ReportField1,
            ReportField2,
            ReportField3,
            ReportField4,
            ReportField5,
            ReportField6,
            ReportField7,
            ReportField8,
            CardHolderId,
            HostBorrowerLookupField1,
            HostBorrowerLookupField2,
            HostBorrowerLookupField3,
            HostBorrowerLookupField4,
            HostBorrowerReportField1,
            HostBorrowerReportField2,
            HostBorrowerReportField3,
            HostBorrowerReportField4,
            HostBorrowerReportField5,
            HostBorrowerReportField6,
            HostBorrowerReportField7,
            HostBorrowerReportField8,
            HostBorrowerId,
            VisitPreRegCode,
            Comments,
            Count,
        }

        /// <summary>
        /// Unlike the two enums above, this one is not marked ComVisible. It is numbered 0 for Id
        /// through 18 for AccumulatedHours.
        /// </summary>
        public enum AttendanceReportColumns
        {
            Id,
            CardSourceId,
            CardholderId,
            LookupField1,
            LookupField2,
            LookupField3,
            LookupField4,
            ReportField1,
            ReportField2,
            ReportField3,
            ReportField4,
            ReportField5,
            ReportField6,
            ReportField7,
            ReportField8,
            DateIn,
            DateOut,
            HoursWorked,
            AccumulatedHours,
        }

        #endregion
    }
}
