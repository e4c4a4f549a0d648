using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Holds the report date range; predefined ranges are recomputed from the current date each
    /// time SQL is built.
    /// </summary>
    public class ReportFilterDate : DalladexBaseClass<ReportFilterDate>
    {
        [ComVisible(true)]
        public enum LogChoiceDateRange
        {
            Custom,
            All,
            CurrentDay,
            Yesterday,
            CurrentWeek,
            PreviousWeek,
            CurrentMonth,
            PreviousMonth,
            CurrentYear,
            PreviousYear
        }

        public LogChoiceDateRange DateOption { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool AllowOverride { get; set; }

        public ReportFilterDate()
        {
            // Defaults to today from start to end of day, matching the CurrentDay option.
            StartDate = DateTime.Today.Date + DateHelper.GetStartOfDay();
            EndDate = DateTime.Today.Date + DateHelper.GetEndOfDay();
            DateOption = LogChoiceDateRange.CurrentDay;
        }

        public string GetSqlString()
        {
            // "All" adds no date condition, so callers must cope with an empty string.
            if (DateOption == LogChoiceDateRange.All)
            {
                return string.Empty;
            }

            // Make sure the date options are appropriate for a non-custom date option, before making the SQL for both predefined and custom dates.
            ApplyDateOption();

            string dateOfEventColName = "logPerson.DateOfEvent";
            // Both bounds are inclusive; EndDate carries the end-of-day time so events late on the
            // last day are kept.
            return "((" + dateOfEventColName + " >= " + Queries.EncloseDateTimeForSqlExpression(StartDate, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + ") AND (" + dateOfEventColName + " <= " +
                Queries.EncloseDateTimeForSqlExpression(EndDate, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + "))";
        }

        public string GetSqlStringForAttendance(bool useTableAlias)
        {
            if (DateOption == LogChoiceDateRange.All)
            {
                return string.Empty;
            }

            // Make sure the date options are appropriate for a non-custom date option, before making the SQL for both predefined and custom dates.
            ApplyDateOption();

            string dateColName;

            if (useTableAlias)
            {
                dateColName = "attendance.DateOut";
            }
            else
            {
                dateColName = "logAttendance.DateOut";
            }

            // Attendance is filtered on the DateOut column only, not the log event date.
            return "((" + dateColName + ">=" + Queries.EncloseDateTimeForSqlExpression(StartDate, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + ") AND (" +
                dateColName + "<=" + Queries.EncloseDateTimeForSqlExpression(EndDate, VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType) + ")) ";
        }

        public void ApplyDateOption()
        {
            // Custom and All keep the stored dates unchanged; every other option replaces them
            // with a whole-day range.
            if (DateOption == LogChoiceDateRange.Custom | DateOption == LogChoiceDateRange.All)
            {
                return;
            }

            StartDate = Utilities.GetRangeStartDate(DateOption).Date + DateHelper.GetStartOfDay();
            EndDate = Utilities.GetRangeEndDate(DateOption).Date + DateHelper.GetEndOfDay();
        }

        #region XML

        public override string XmlTag
        {
            get { return "ReportFilterDate"; }
        }

        /// <summary>
        ///     Reads a class value from the xml file.
        /// </summary>
        /// <param name="reader">The open XmlReader.</param>
        /// <param name="currentElement">The XML element being processed.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "DateOption":
                    // A missing or unreadable value falls back to All, unlike the constructor's
                    // CurrentDay.
                    DateOption = reader.ReadEnum(LogChoiceDateRange.All);
                    break;

                case "StartDate":
                    // An unreadable date falls back to the time of loading.
                    StartDate = reader.ReadDateTime(DateTime.Now);
                    break;

                case "EndDate":
                    EndDate = reader.ReadDateTime(DateTime.Now);
                    break;

                case "AllowOverride":
                    AllowOverride = reader.ReadBool(false);
                    break;
            }
        }

        /// <summary>
        ///     Writes class variable to the given XmlClassWriter. This list MUST be updated if new properties are added. (can be removed post Rev 7.30)
        /// </summary>
        /// <param name="xmlClassWriter">The open XmlClassWriter object.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("DateOption", DateOption);
            xmlClassWriter.WriteDateTime("StartDate", StartDate);
            xmlClassWriter.WriteDateTime("EndDate", EndDate);
            xmlClassWriter.WriteBool("AllowOverride", AllowOverride);
        }

        /// <summary>
        ///     Performs a deep clone of this object.<para> If the object will be used as base-class /</para>
        ///     abstract object it is ABSOLUTELY ESSENTIAL that the Clone() method is overriden in all derived classes to perform a true deep-clone.
        ///     <para>&#160;</para><para> Any object that is derived from this base class, should therefore include</para>
        ///     <para>public override Authorizations Clone()</para>
        ///     <para>Since the DalladexBaseClass object is derived from System.ICloneable,</para>
        ///     <para>performing the normal MemberwiseClone will only clone the base-class members (in this case, those lacking).</para>
        ///     <para>That is, MemberwiseClone will execute a shallow-copy of the object.</para>
        /// </summary>
        /// <returns>cloned object</returns>
        public override ReportFilterDate DeepClone()
        {
            return new ReportFilterDate
            {
                DateOption = DateOption,
                StartDate = StartDate,
                EndDate = EndDate,
                AllowOverride = AllowOverride
            };
        }
        #endregion
    }
}
