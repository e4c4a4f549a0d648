/*
 * Builds SQL command strings for reports on person logs, activity charts and attendance records.
 * All values are concatenated into the text, so every method returns a finished string. The log
 * query is a fixed FROM clause followed by one WHERE fragment from each filter object. The chart
 * query is one SELECT whose columns are correlated COUNT subqueries, one per time slot, optionally
 * grouped by card source and location. The attendance queries filter logAttendance on completed
 * rows and add per-row running totals or grouped totals of HoursWorked. Nothing is stored between
 * calls, and the only order that matters is how each method appends its fragments.
 */
using System;
using System.Collections.Generic;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Stateless set of query builders; every member is static and depends only on its arguments,
    /// the current culture and the data manager's database type.
    /// </summary>
    internal static class Queries
    {
        /// <summary>
        /// Identifier columns added after the display columns when a caller asks for table keys.
        /// The trailing space keeps the next appended text from running into the last name.
        /// </summary>
        private const string ListOfLogTableKeys = "logPerson.ActionID, logPerson.FlagID, logPerson.ResultID, logPerson.UserID, logPerson.LocationID, logPerson.CardSourceID ";
        /// <summary>
        /// FROM clause for log queries. The inner select left-joins card source and visit, so logs
        /// with no matching card source or visit still appear, with a null [Group] or
        /// [Pre-Registration Code]. The outer comma join to defAction, defResult, resLocation and
        /// accUser, with equality tests, drops any log whose action, result, location or user has
        /// no matching row. The string ends inside a WHERE clause, so callers can only extend it
        /// with AND conditions.
        /// </summary>
        private const string PersonLogsFromStatement = "(SELECT logPerson.ID, logPerson.ActionID, logPerson.ResultID, logPerson.DateOfEvent, logPerson.UserID, logPerson.LocationID, logPerson.CardSourceID, logPerson.CardHolderID, logPerson.LookupField1, logPerson.LookupField2, logPerson.LookupField3, logPerson.LookupField4, logPerson.ReportField1, logPerson.ReportField2, logPerson.ReportField3, logPerson.ReportField4, logPerson.ReportField5, logPerson.ReportField6, logPerson.ReportField7, logPerson.ReportField8, logPerson.HostBorrowerID, logPerson.HostBorrowerLookupField1, logPerson.HostBorrowerLookupField2, logPerson.HostBorrowerLookupField3, logPerson.HostBorrowerLookupField4, logPerson.HostBorrowerReportField1, logPerson.HostBorrowerReportField2, logPerson.HostBorrowerReportField3, logPerson.HostBorrowerReportField4, logPerson.HostBorrowerReportField5, logPerson.HostBorrowerReportField6, logPerson.HostBorrowerReportField7, logPerson.HostBorrowerReportField8, logPerson.Comments, logPerson.FlagID, logPerson.VisitId, logPerson.NdaSignedOn, logPerson.SessionName, resCardSource.Name As [Group], " +
                                                           "Visit.PreRegCode AS [Pre-Registration Code] FROM (logPerson LEFT JOIN resCardSource ON logPerson.CardSourceID=resCardSource.ID) LEFT JOIN Visit ON logPerson.VisitId=Visit.ID) As logPerson, defAction, defResult, resLocation, accUser WHERE (logPerson.LocationID=resLocation.ID) AND (logPerson.ActionID=defAction.ID) AND (logPerson.ResultID=defResult.ID) AND (logPerson.UserID=accUser.ID)";

        #region Sub-query strings

        #region SQL string conversion utilities

        /// <summary>
        /// Returns null, not an empty string, when the input is empty, so callers must check for
        /// null. A null input throws because Length is read first. For example, "A=1" becomes
        /// "(A=1)".
        /// </summary>
        public static string EncaseSqlStringInParenthesis(string sqlString)
        {
            string parenthesisString = null;
            if (sqlString.Length > 0)
            {
                parenthesisString = "(" + sqlString + ")";
            }
            return parenthesisString;
        }

        /// <summary>
        /// The database-specific delimiter is placed on both sides of a year-month-day, 24-hour
        /// timestamp, so the same literal works in comparisons for each DatabaseType the utilities
        /// support.
        /// </summary>
        public static string EncloseDateTimeForSqlExpression(DateTime dateTimeValue, DatabaseType dbType)
        {
            return DatabaseUtilities.GetDateTimeIdentifierPrefixForDbType(dbType) +
                   String.Format("{0:yyyy-MM-dd HH:mm:ss}", dateTimeValue) +
                   DatabaseUtilities.GetDateTimeIdentifierPrefixForDbType(dbType);
        }

        #region Report display column methods

        /// <summary>
        /// Maps a display column to the SQL expression used in the select list. Values with no case
        /// here return null. Only log ID, location name, cardholder ID, card source name and
        /// pre-registration code can be aliased to their localized caption. The alias stops them
        /// from clashing with same-named columns from other tables. Every other column is returned
        /// bare.
        /// </summary>
        public static string GetNameForLogDefinitionColumn(Utilities.ReportDisplayColumns displayColumnIndex, bool renameAmbiguousFields, bool cardSourceNameAlreadyMapped = false)
        {
            string columnName = null;

            switch (displayColumnIndex)
            {
                case Utilities.ReportDisplayColumns.PersonLogId:
                    columnName = "logPerson.ID";
                    if (renameAmbiguousFields)
                    {
                        columnName += " as [" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    break;
                case Utilities.ReportDisplayColumns.Date:
                    columnName = "logPerson.DateOfEvent";
                    break;
                case Utilities.ReportDisplayColumns.Action:
                    columnName = "defAction.Action";
                    break;
                case Utilities.ReportDisplayColumns.Result:
                    columnName = "defResult.Result";
                    break;
                case Utilities.ReportDisplayColumns.LocationName:
                    columnName = "resLocation.Name";
                    if (renameAmbiguousFields)
                    {
                        columnName += " as [" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    break;
                case Utilities.ReportDisplayColumns.CardHolderId:
                    columnName = "logPerson.CardHolderID";
                    if (renameAmbiguousFields)
                    {
                        columnName += " as [" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    break;
                case Utilities.ReportDisplayColumns.UserName:
                    columnName = "accUser.UserName";
                    break;
                case Utilities.ReportDisplayColumns.UserFullName:
                    columnName = "accUser.FullName";
                    break;
                case Utilities.ReportDisplayColumns.CardSourceId:
                    columnName = "logPerson.CardSourceID";
                    break;
                case Utilities.ReportDisplayColumns.CardSourceName:
                    columnName = "resCardSource.Name";
                    if (renameAmbiguousFields)
                    {
                        columnName += " as [" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    // This check runs after the rename, so when both flags are set, the aliased
                    // expression is discarded and only the bracketed caption is returned. That
                    // caption refers to a column name that already exists in the result.
                    if (cardSourceNameAlreadyMapped)
                    {
                        columnName = "[" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    break;
                case Utilities.ReportDisplayColumns.SessionName:
                    columnName = "logPerson.SessionName";
                    break;
                case Utilities.ReportDisplayColumns.LookupField1:
                    columnName = "logPerson.LookupField1";
                    break;
                case Utilities.ReportDisplayColumns.LookupField2:
                    columnName = "logPerson.LookupField2";
                    break;
                case Utilities.ReportDisplayColumns.LookupField3:
                    columnName = "logPerson.LookupField3";
                    break;
                case Utilities.ReportDisplayColumns.LookupField4:
                    columnName = "logPerson.LookupField4";
                    break;
                case Utilities.ReportDisplayColumns.ReportField1:
                    columnName = "logPerson.ReportField1";
                    break;
                case Utilities.ReportDisplayColumns.ReportField2:
                    columnName = "logPerson.ReportField2";
                    break;
                case Utilities.ReportDisplayColumns.ReportField3:
                    columnName = "logPerson.ReportField3";
                    break;
                case Utilities.ReportDisplayColumns.ReportField4:
                    columnName = "logPerson.ReportField4";
                    break;
                case Utilities.ReportDisplayColumns.ReportField5:
                    columnName = "logPerson.ReportField5";
                    break;
                case Utilities.ReportDisplayColumns.ReportField6:
                    columnName = "logPerson.ReportField6";
                    break;
                case Utilities.ReportDisplayColumns.ReportField7:
                    columnName = "logPerson.ReportField7";
                    break;
                case Utilities.ReportDisplayColumns.ReportField8:
                    columnName = "logPerson.ReportField8";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerId:
                    columnName = "logPerson.HostBorrowerID";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerLookupField1:
                    columnName = "logPerson.HostBorrowerLookupField1";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerLookupField2:
                    columnName = "logPerson.HostBorrowerLookupField2";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerLookupField3:
                    columnName = "logPerson.HostBorrowerLookupField3";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerLookupField4:
                    columnName = "logPerson.HostBorrowerLookupField4";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField1:
                    columnName = "logPerson.HostBorrowerReportField1";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField2:
                    columnName = "logPerson.HostBorrowerReportField2";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField3:
                    columnName = "logPerson.HostBorrowerReportField3";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField4:
                    columnName = "logPerson.HostBorrowerReportField4";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField5:
                    columnName = "logPerson.HostBorrowerReportField5";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField6:
                    columnName = "logPerson.HostBorrowerReportField6";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField7:
                    columnName = "logPerson.HostBorrowerReportField7";
                    break;
                case Utilities.ReportDisplayColumns.HostBorrowerReportField8:
                    columnName = "logPerson.HostBorrowerReportField8";
                    break;
                case Utilities.ReportDisplayColumns.Comments:
                    columnName = "logPerson.Comments";
                    break;
                case Utilities.ReportDisplayColumns.VisitPreRegCode:
                    columnName = "Visit.PreRegCode";
                    if (renameAmbiguousFields)
                    {
                        // Unlike the other renames, this replaces the expression instead of
                        // appending an alias. The result is only the bracketed caption.
                        columnName = "[" + Localization.GetCaptionForLogDefinitionDisplayColumn(displayColumnIndex, false) + "]";
                    }
                    break;
            }

            return columnName;
        }
        #endregion
        #endregion

        #region Log query command string
        /// <summary>
        /// Builds the full person-log query in this order: select list, optional key columns, the
        /// fixed FROM clause, a cardholder condition, then one AND clause for each filter that
        /// returns a non-empty fragment, and finally a newest-first sort. A filter whose fragment
        /// is empty or null adds nothing, so an unset filter does not restrict rows.
        /// </summary>
        public static string GenerateLogPersonCommandString(ReportFilters reportFilters, int currentLocationId, int currentCardSourceId, string currentCardholderId, int currentUserId,
            bool includeTableKeys, int edition, List<int> availableCardSourceIds)
        {
            string commandString;
            // With edition 0, the result is capped at 200 rows. Because of the ORDER BY at the
            // end, those are the 200 highest log IDs.
            if (edition == 0)
            {
                commandString = "SELECT TOP 200 ";
            }
            else
            {
                commandString = "SELECT ";
            }

            commandString += reportFilters.ColumnFilter.GetSqlString(true);

            if (includeTableKeys)
            {
                commandString += ", " + ListOfLogTableKeys;
            }

            // The FROM constant already ends in WHERE conditions, so everything appended after it
            // must start with AND.
            commandString += " FROM " + PersonLogsFromStatement;

            // Make the where completely optional so that any command will guarantee to return a value for the where, vs returning nothing
            commandString += " And (1=1) ";

            // filter on cardholder Id, if provided
            commandString += GetCardHolderMatchCondition(currentCardholderId);


            String whereString;
            whereString = reportFilters.ActionFilter.GetSqlString();
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            whereString = reportFilters.SessionFilter.GetSqlString();
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }


            whereString = reportFilters.CardSourceFilter.GetSqlString(currentCardSourceId, false, availableCardSourceIds);
            if (!String.IsNullOrEmpty(whereString))
            {
                // Logs whose card source ID is -1 pass the card source filter whatever sources it
                // allows. The whole OR is bracketed so it cannot bind with the surrounding ANDs.
                commandString += " AND (" + whereString + " OR (logPerson.CardSourceID=-1))";
            }

            whereString = reportFilters.DateFilter.GetSqlString();
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            whereString = reportFilters.LocationFilter.GetSqlString(currentLocationId, false);
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            whereString = reportFilters.UserFilter.GetSqlString(currentUserId);
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            whereString = reportFilters.FlagFilter.GetSqlString();
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            whereString = reportFilters.SearchFieldFilter.GetSqlString(false);
            if (!String.IsNullOrEmpty(whereString))
            {
                commandString += " AND " + whereString;
            }

            // The host/borrower search condition is applied only while at least one of the two
            // lookup features is enabled. If both are off, any value in that filter is ignored.
            if (SyneRa.Features.Instance().AllowHostLookup() || SyneRa.Features.Instance().AllowBorrowerLookup())
            {
                whereString = reportFilters.HostBorrowerSearchFieldFilter.GetSqlString(true);
                if (!String.IsNullOrEmpty(whereString))
                {
                    commandString += " AND " + whereString;
                }
            }
            // Sorting by ID descending lists the most recently inserted logs first.
            commandString += " ORDER BY logPerson.ID DESC";

            return commandString;
        }

        /// <summary>
        /// Returns an empty string for a null or empty ID, so no cardholder restriction is added.
        /// Otherwise each single quote is doubled to keep the value inside the SQL literal. For
        /// example, ab'c becomes 'ab''c'. The clause ends with a space so later fragments can be
        /// appended directly.
        /// </summary>
        private static string GetCardHolderMatchCondition(string cardholderId)
        {
            if (string.IsNullOrEmpty(cardholderId)) return String.Empty;
            return "AND (logPerson.CardHolderID='" + cardholderId.Replace("'", "''") + "') ";
        }
        #endregion

        #region Chart query string
        /// <summary>
        /// Builds the chart query from the SELECT produced by GetSelectStatementForChartQuery. When
        /// card sources or locations are charted, the outer query cross-joins those tables. This
        /// method then restricts them with the card source and location filters and groups by their
        /// name and ID, so each source or location pair yields one row of counts. An empty string
        /// means there is no action filter and no query to run.
        /// </summary>
        public static string GenerateChartCommandString(ChartFilters chartDefinition, int currentCardSourceId, int currentLocationId, List<int> availableCardSourceIds)
        {
            string fieldNameIdList = string.Empty;

            // The definition is passed by reference, but the select builder only reads it.
            string commandString = GetSelectStatementForChartQuery(ref chartDefinition);
            if (string.IsNullOrEmpty(commandString))
            {
                return String.Empty;
            }

            bool includeCardSources = chartDefinition.IncludeCardSources();
            bool includeLocations = chartDefinition.IncludeLocations();

            if (includeCardSources || includeLocations)
            {
                // The (1=1) lets every following filter start with AND, whether or not an earlier
                // one added text.
                commandString += " WHERE (1=1) ";

                if (includeCardSources)
                {
                    fieldNameIdList = "cardSource.Name, cardSource.ID";
                    string cardSourceString = chartDefinition.CardSourceFilter.GetSqlString(currentCardSourceId, true, availableCardSourceIds);
                    // If includingAll sources, sqlString will be empty so don't want to check for "all-card-source" flag
                    if (!String.IsNullOrEmpty(cardSourceString))
                    {
                        commandString += " AND " + cardSourceString;
                    }
                }

                if (includeLocations)
                {
                    string locationString = chartDefinition.LocationFilter.GetSqlString(currentLocationId, true);
                    if (!String.IsNullOrEmpty(locationString))
                    {
                        commandString += " AND " + locationString;
                    }
                    // A comma is added only when card source fields are already in the list. With
                    // both enabled, the result is "cardSource.Name, cardSource.ID, location.Name,
                    // location.ID".
                    if (!String.IsNullOrEmpty(fieldNameIdList))
                    {
                        fieldNameIdList += ", ";
                    }
                    fieldNameIdList += "location.Name, location.ID";
                }

                // GROUP BY clause to include card source fields as they are not included in the aggregrate functions
                commandString += " GROUP BY " + fieldNameIdList;
            }

            return commandString;
        }

        /// <summary>
        /// Assembles "SELECT [cardSource.Name, ][location.Name, ]&lt;count columns&gt; FROM
        /// logPerson[, resCardSource AS cardSource][, resLocation AS location]". The table aliases
        /// are appended after the count builder has written " FROM logPerson", so they join that
        /// FROM list and become visible to the correlated subqueries. An empty action filter
        /// returns an empty string and stops the whole chart query.
        /// </summary>
        private static String GetSelectStatementForChartQuery(ref ChartFilters chartDefinition)
        {
            string selectString = "SELECT ";
            
            string actionString = chartDefinition.ActionFilter.GetSqlString();
            if (String.IsNullOrEmpty(actionString))
            {
                return String.Empty;
            }

            bool includeCardSources = chartDefinition.IncludeCardSources();
            bool includeLocations = chartDefinition.IncludeLocations();
            
            if (includeCardSources)
            {
                selectString += "cardSource.Name, ";
            }

            if (includeLocations)
            {
                selectString += "location.Name, ";
            }

            selectString += BuildCountStatementsForChartQuery(chartDefinition, actionString, includeCardSources, includeLocations);

            if (includeCardSources)
            {
                selectString += ", resCardSource AS cardSource";
            }

            if (includeLocations)
            {
                selectString += ", resLocation AS location";
            }

            return selectString;
        }

        /// <summary>
        /// Produces the comma-joined list of count columns, one per time slot, followed by " FROM
        /// logPerson". In the default mode each slot is one interval between the filter's start and
        /// end dates. In hourly-totals mode there are exactly 24 columns, each covering the whole
        /// date range restricted to one hour of the day.
        /// </summary>
        private static string BuildCountStatementsForChartQuery(ChartFilters chartFilters, string actionSqlString, bool includeCardSources, bool includeLocations)
        {
            if ((chartFilters == null) || string.IsNullOrEmpty(actionSqlString))
            {
                return string.Empty;
            }

            // Check format of ShortDatePattern to determine if the DateSeparator is valid for the d/c/m/n date string
            string dateFormat  = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string dateSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;

            // A period separator is swapped for a hyphen in both the pattern and the separator, so
            // column aliases built from dates contain no periods. For example, "dd.MM.yyyy"
            // becomes "dd-MM-yyyy".
            if (dateSeparator.Equals("."))
            {
                dateFormat = dateFormat.Replace(dateSeparator, "-");
                dateSeparator = "-";
            }

            string actionCountString = string.Empty;

            // For normal hour breakdown, build list of action count strings for each hour defined by filter 
            if (!chartFilters.ShowHourlyTotals)
            {
                ChartFilters.ChartIntervals interval = chartFilters.Interval;
                DateTime startDate = chartFilters.DateFilter.StartDate;
                DateTime endDate = chartFilters.DateFilter.EndDate;
                bool useDateNames = chartFilters.UseDateNames();
                // Each step starts where the previous interval ended. DetermineIntervalEnd
                // receives endDate, so the final interval is bounded by it. If the start is not
                // before the end, no count columns are produced.
                for (DateTime intervalEnd; startDate < endDate; startDate = intervalEnd)
                {
                    intervalEnd = Utilities.DetermineIntervalEnd(startDate, interval, endDate);
                    actionCountString = StringExtension.AddItemToCsvString(actionCountString, GetCountStatementForChartQuery(actionSqlString, startDate, intervalEnd, interval, useDateNames, includeCardSources, includeLocations, dateFormat, dateSeparator));
                }
            }
            // Otherwise build list of action count strings aggregating/numbering based on hour
            else
            {
                DateTime startOfDay = chartFilters.DateFilter.StartDate;
                DateTime endOfDay = chartFilters.DateFilter.EndDate;

                // Every hour column receives the whole day range. The hour restriction comes from
                // the DATEPART test added in GetCountStatementForChartQuery when showHourlyTotals
                // is true.
                for (int hour = 0; hour < 24; hour++)
                {
                    actionCountString = StringExtension.AddItemToCsvString(actionCountString, GetCountStatementForChartQuery(actionSqlString, startOfDay, endOfDay, ChartFilters.ChartIntervals.Hours, false, includeCardSources, includeLocations, dateFormat, dateSeparator, chartFilters.ShowHourlyTotals, hour));
                }
            }

            // This FROM belongs to the outer SELECT that contains the count columns, not to any of
            // the subqueries.
            actionCountString += " FROM logPerson";
            return actionCountString;
        }

        /// <summary>
        /// Returns one aliased scalar subquery counting logs that match the action filter within
        /// the half-open range [intervalStart, intervalEnd). The exclusive end means an event
        /// exactly on a boundary is counted only in the later interval. When card sources or
        /// locations are included, the subquery is correlated to the outer cardSource and location
        /// rows.
        /// </summary>
        private static string GetCountStatementForChartQuery(string actionSqlString, DateTime intervalStart, DateTime intervalEnd, ChartFilters.ChartIntervals interval, bool useDateNames, bool includeCardSources, bool includeLocations, string dateFormat, string dateSeparator, bool showHourlyTotals = false, int hourNumber = 0)
        {
            if (string.IsNullOrEmpty(actionSqlString))
            {
                return String.Empty;
            }

            string countStatement = "(SELECT COUNT(logPerson.ID) FROM logPerson WHERE " + actionSqlString + " AND (logPerson.DateOfEvent>=" + EncloseDateTimeForSqlExpression(intervalStart, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + ") AND (logPerson.DateOfEvent<" + EncloseDateTimeForSqlExpression(intervalEnd, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + ")" ;

            // For Microsoft Access use single 'h' as the DATEPART hour format
            string datepartHourFormat = (VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType == DatabaseType.MsAccess) ? "h" : "hh";
            if (showHourlyTotals)
            {                
                // Keeps events whose hour of day is hourNumber. For example, hour 13 adds
                // "DATEPART(...) >=13" and "DATEPART(...) <14".
                countStatement += " AND (DATEPART(\"" + datepartHourFormat + "\",logPerson.DateOfEvent) >=" + hourNumber +") AND (DATEPART(\"" + datepartHourFormat + "\",logPerson.DateOfEvent) <" + (hourNumber + 1) + ") ";
            }

            if (includeCardSources)
            {
                countStatement += " AND (logPerson.CardSourceID=cardSource.ID)";
            }

            if (includeLocations)
            {
                countStatement += " AND (logPerson.LocationID=location.ID)";
            }
            // The alias names the slot. Two slots that produce the same name give duplicate column
            // aliases.
            countStatement += ") AS " + GetActionCountIntervalName(intervalStart, interval, useDateNames, showHourlyTotals, dateFormat, dateSeparator, hourNumber);

            return countStatement;
        }

        /// <summary>
        /// Derives the bracketed column alias for a slot. Years use the invariant year number.
        /// Months use the culture's month name, or month and year joined by the separator. Days use
        /// the culture's day name, or the short date pattern. Hours use a short time string. An
        /// interval with no case here yields "[]".
        /// </summary>
        private static string GetActionCountIntervalName(DateTime intervalStart, ChartFilters.ChartIntervals interval, bool useDateNames, bool showHourlyTotals, string dateFormat, string dateSeparator, long hourNumber)
        {
            string actionCountName = string.Empty;

            switch (interval)
            {
                case ChartFilters.ChartIntervals.Years:
                    actionCountName = intervalStart.Year.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case ChartFilters.ChartIntervals.Months:
                    // With date names, slots in different years share one month name, so their
                    // aliases collide.
                    actionCountName = useDateNames ?
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(intervalStart.Month) :
                        intervalStart.ToString("MM" + dateSeparator + "yyyy");
                    break;
                case ChartFilters.ChartIntervals.Days:
                    actionCountName = useDateNames ?
                        System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(intervalStart.DayOfWeek) :
                        intervalStart.ToString(dateFormat);
                    break;
                case ChartFilters.ChartIntervals.Hours:
                    // In hourly-totals mode every slot has the same start, so the name comes from
                    // hourNumber instead. For example, hour 13 on today's date formats as the
                    // culture's short time for 1 PM.
                    actionCountName = showHourlyTotals ?
                        DateTime.Today.AddHours(hourNumber).ToShortTimeString() :
                        intervalStart.ToShortTimeString();
                    break;
            }

            return "["+ actionCountName + "]";
        }
        #endregion
        #endregion

        #region Attendance query string
        /// <summary>
        /// Lists the completed attendance records of one cardholder in one card source, where both
        /// DateIn and DateOut are set, oldest first. A null filter returns an empty string. A null
        /// cardholder key is matched as an empty ID. The date condition is added only when the
        /// filter produces one.
        /// </summary>
        public static string GetAttendanceQueryForCardHolderOverTime(long cardSourceId, string cardHolderPk, ReportFilterDate dateFilter)
        {
            if (dateFilter == null)
            {
                return String.Empty;
            }

            string whereString = dateFilter.GetSqlStringForAttendance(false);
            // The card source ID is a number and is inserted bare. The cardholder key has its
            // single quotes doubled to stay inside its literal.
            string queryString = "SELECT logAttendance.ID, logAttendance.CardSourceID, logAttendance.CardHolderID, logAttendance.LookupField1, logAttendance.LookupField2, logAttendance.LookupField3, logAttendance.LookupField4, logAttendance.ReportField1, logAttendance.ReportField2, logAttendance.ReportField3, logAttendance.ReportField4, logAttendance.ReportField5, logAttendance.ReportField6, logAttendance.ReportField7, logAttendance.ReportField8, logAttendance.DateIn, logAttendance.DateOut, logAttendance.HoursWorked FROM logAttendance WHERE (logAttendance.CardSourceID=" + cardSourceId + ") AND (logAttendance.CardHolderID='" + (cardHolderPk ?? String.Empty).Replace("'", "''") + "') AND (logAttendance.DateIn is not NULL) AND (logAttendance.DateOut is not NULL)";

            if (!String.IsNullOrEmpty(whereString))
            {
                queryString += " AND " + whereString;
            }

            return queryString + " ORDER BY logAttendance.DateIn, logAttendance.DateOut";
        }

        /// <summary>
        /// Same selection as the per-cardholder listing, but returns one row holding the SUM of
        /// HoursWorked as AccumulatedHours. In SQL, SUM over no rows gives NULL, not zero.
        /// </summary>
        public static string GetTotalHoursWorkedQueryForCardHolderOverTime(long cardSourceId, string cardHolderPk, ReportFilterDate dateFilter)
        {
            if (dateFilter == null)
            {
                return String.Empty;
            }

            string whereString = dateFilter.GetSqlStringForAttendance(false);
            string queryString = "SELECT SUM(HoursWorked) as [AccumulatedHours] FROM logAttendance WHERE (logAttendance.CardSourceID=" + cardSourceId + ") AND (logAttendance.CardHolderID='" + (cardHolderPk ?? String.Empty).Replace("'", "''") + "') AND (logAttendance.DateIn is not NULL) AND (logAttendance.DateOut is not NULL)";

            if (!String.IsNullOrEmpty(whereString))
            {
                queryString += " AND " + whereString;
            }

            return queryString;
        }

        /// <summary>
        /// Lists completed attendance rows for every cardholder in a card source, each with a
        /// running total. For each row, the subquery sums HoursWorked of that cardholder's
        /// completed rows with an ID up to and including the row's own, restricted by the plain
        /// date condition. The outer rows are restricted by the previous-row variant of the date
        /// condition instead.
        /// </summary>
        public static string GetAttendanceQueryForGroupOverTime(long cardSourceId, ReportFilterDate dateFilter)
        {
            if (dateFilter == null)
            {
                return String.Empty;
            }

            string whereStringWithPreviousRow = dateFilter.GetSqlStringForAttendance(true);
            string whereString = dateFilter.GetSqlStringForAttendance(false);

            // Accumulation follows ID order, not DateIn order. The running total matches the
            // displayed sequence only where IDs increase with check-in time.
            string sumCommand = "SELECT attendance.ID, attendance.CardSourceID, attendance.CardHolderID, attendance.LookupField1, attendance.LookupField2, attendance.LookupField3, attendance.LookupField4, attendance.ReportField1, attendance.ReportField2, attendance.ReportField3, attendance.ReportField4, attendance.ReportField5, attendance.ReportField6, attendance.ReportField7, attendance.ReportField8, attendance.DateIn, attendance.DateOut, attendance.HoursWorked, (SELECT SUM(HoursWorked) FROM logAttendance WHERE (logAttendance.ID<=attendance.ID) AND (logAttendance.CardHolderID=attendance.CardHolderID) AND (logAttendance.CardSourceID=attendance.CardSourceID) AND (logAttendance.DateIn is not NULL) AND (logAttendance.DateOut is not NULL)";
            if (!String.IsNullOrEmpty(whereString))
            {
                sumCommand += " AND " + whereString;
            }
            sumCommand += ") AS [AccumulatedHours] FROM logAttendance AS [attendance] WHERE (attendance.CardSourceID=" + cardSourceId + ") AND (attendance.DateIn is not NULL) AND (attendance.DateOut is not NULL)";
            if (!String.IsNullOrEmpty(whereStringWithPreviousRow))
            {
                sumCommand += " AND " + whereStringWithPreviousRow;
            }
            // Sorting by cardholder and then by the first two lookup fields keeps each person's
            // rows together before they are ordered by time.
            return sumCommand + " ORDER BY attendance.CardHolderID, attendance.LookupField2, attendance.LookupField1, attendance.DateIn, attendance.DateOut";
        }

        /// <summary>
        /// Returns one row per cardholder with the total HoursWorked. The total is split further by
        /// every lookup or report field that has a caption in the dictionary. The correlated
        /// subquery matches the outer row on cardholder, card source and those same fields, so each
        /// group's sum covers only rows sharing all the grouped values.
        /// </summary>
        public static string GetTotalHoursQueryForGroupOverTime(int cardSourceId, ReportFilterDate dateFilter, TokenValueDictionary variableLogCaptionsList)
        {
            if (dateFilter == null)
            {
                return String.Empty;
            }

            string initialSearch, sumSearch, groupBy;

            string whereStringWithPreviousRow = dateFilter.GetSqlStringForAttendance(true);
            string whereString = dateFilter.GetSqlStringForAttendance(false);

            GenerateAttendanceSumStringsForReportFields(variableLogCaptionsList, out initialSearch, out sumSearch,
                out groupBy);

            // initialSearch starts with a comma, or is empty, so it extends the select list
            // directly. sumSearch starts with AND and relies on the space before it.
            string sumCommand = "SELECT attendance.CardHolderID" + initialSearch + ", (SELECT SUM(HoursWorked) FROM logAttendance WHERE(logAttendance.CardHolderID=attendance.CardHolderID) AND (logAttendance.CardSourceID=attendance.CardSourceID) AND (logAttendance.DateIn is not NULL) AND (logAttendance.DateOut is not NULL) " + sumSearch;

            if (!String.IsNullOrEmpty(whereString))
            {
                sumCommand += " AND " + whereString;
            }

            sumCommand += ") AS [AccumulatedHours] FROM logAttendance AS attendance WHERE (attendance.CardSourceID=" +
                          cardSourceId + ") AND (attendance.DateIn is not NULL) AND (attendance.DateOut is not NULL)";
            
            if (!String.IsNullOrEmpty(whereStringWithPreviousRow))
            {
                sumCommand += " AND " + whereStringWithPreviousRow;
            }
            // The GROUP BY includes every selected column and every column the subquery correlates
            // on, which aggregate queries require.
            return sumCommand + " GROUP BY attendance.CardSourceID, attendance.CardHolderID" + groupBy;
        }
        
        /// <summary>
        /// Fills three matching fragments from the active fields: select columns, equality
        /// conditions for the sum subquery, and GROUP BY columns. All three start empty, so a null
        /// dictionary or one with no captions leaves the query unsplit. A field counts as active
        /// when the value stored under its enum index, as an invariant string, is non-empty.
        /// </summary>
        private static void GenerateAttendanceSumStringsForReportFields(TokenValueDictionary reportFieldCaptionsList, out string selectString, out string sumString, out string groupByString)
        {
            selectString = string.Empty;
            sumString = string.Empty;
            groupByString = string.Empty;

            if (reportFieldCaptionsList == null)
            {
                return;
            }

            // For each active report field, add them to the select statement, sum statement and group by, appending or starting search strings as needed
            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.RegisteredCardFields.CustomField1Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                // This branch assigns rather than appends, which is safe only because it is the
                // first check and all three outputs are still empty.
                selectString = ", attendance.LookupField1";
                sumString = "AND (logAttendance.LookupField1=attendance.LookupField1) ";
                groupByString = ", attendance.LookupField1";
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.RegisteredCardFields.CustomField2Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.LookupField2";
                sumString += "AND (logAttendance.LookupField2=attendance.LookupField2) ";
                // Later fields are prepended to the GROUP BY fragment but appended to the other
                // two. With lookup fields 1 and 2 and report field 1 active, the select gets ",
                // attendance.LookupField1, attendance.LookupField2, attendance.ReportField1". The
                // GROUP BY gets ", attendance.ReportField1, attendance.LookupField2,
                // attendance.LookupField1".
                groupByString = ", attendance.LookupField2" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.RegisteredCardFields.CustomField3Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.LookupField3";
                sumString += "AND (logAttendance.LookupField3=attendance.LookupField3) ";
                groupByString = ", attendance.LookupField3" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.RegisteredCardFields.CustomField4Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.LookupField4";
                sumString += "AND (logAttendance.LookupField4=attendance.LookupField4) ";
                groupByString = ", attendance.LookupField4" + groupByString;
            }

            // Report fields are keyed by the ReportFields enum, and lookup fields by
            // RegisteredCardFields, both from the same dictionary.
            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field1Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField1";
                sumString += "AND (logAttendance.ReportField1=attendance.ReportField1) ";
                groupByString = ", attendance.ReportField1" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field2Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField2";
                sumString += "AND (logAttendance.ReportField2=attendance.ReportField2) ";
                groupByString = ", attendance.ReportField2" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field3Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField3";
                sumString += "AND (logAttendance.ReportField3=attendance.ReportField3) ";
                groupByString = ", attendance.ReportField3" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field4Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField4";
                sumString += "AND (logAttendance.ReportField4=attendance.ReportField4) ";
                groupByString = ", attendance.ReportField4" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field5Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField5";
                sumString += "AND (logAttendance.ReportField5=attendance.ReportField5) ";
                groupByString = ", attendance.ReportField5" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field6Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField6";
                sumString += "AND (logAttendance.ReportField6=attendance.ReportField6) ";
                groupByString = ", attendance.ReportField6" + groupByString;
            }

            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field7Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField7";
                sumString += "AND (logAttendance.ReportField7=attendance.ReportField7) ";
                groupByString = ", attendance.ReportField7" + groupByString;
            }

            // The last field checked ends up first in the GROUP BY fragment.
            if (!String.IsNullOrEmpty(reportFieldCaptionsList.GetValueForToken(((int)DatabaseUtilities.ReportFields.Field8Idx).ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                selectString += ", attendance.ReportField8";
                sumString += "AND (logAttendance.ReportField8=attendance.ReportField8) ";
                groupByString = ", attendance.ReportField8" + groupByString;
            }
        }
        #endregion
    }
}
