/*
 * Holds an allowed-days-and-hours rule: a start and end time of day plus a day option that either
 * names a fixed set of days or uses an explicit day list. GetSelectedDays turns the option into
 * concrete days from the supplied WeekdaySettings, and IsAccessAllowedNow checks the current day
 * and clock time against the result. The rule writes itself to XML under the AccessHours tag in
 * WriteXml and is rebuilt one element at a time in ReadXmlElement. The dialog and the COM wrapper
 * both hold and edit instances of this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Location;

namespace Dalladex.ActionRules.ActionHours {
    public class ActionHours : DalladexBaseClass<ActionHours>
    {
        /// <summary>
        /// Tag name returned both by XmlTag and by the COM wrapper's GetSaveTag.
        /// </summary>
        public const string SaveTag = "AccessHours";

        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public TelnerenDaySelectorOption DaysOption { get; set; }
        /// <summary>
        /// Explicit day list, used as is for DsoCustom; for the other options GetSelectedDays
        /// overwrites it.
        /// </summary>
        public List<DayOfWeek> SelectedDays { get; set; }

        /// <summary>
        /// Defaults to every day from 00:00:00 to 23:59:59 with an empty day list, and the list
        /// stays empty until GetSelectedDays or reading fills it.
        /// </summary>
        public ActionHours() {
            SelectedDays = new List<DayOfWeek>();
            StartTime = DateUtils.TimeStartOfDay;
            EndTime = DateUtils.TimeEndOfDay;
            DaysOption = TelnerenDaySelectorOption.DsoEveryday;
            SelectedDays.Clear();
        }

        /// <summary>
        /// Refills SelectedDays in place and returns that same list, so anyone holding the list
        /// sees it change. For DsoCustom no case matches and the stored list comes back untouched.
        /// Example: with DsoEveryday and weekends of Saturday and Sunday, the result is those two
        /// days followed by whatever GetWeekdays returns.
        /// </summary>
        public List<DayOfWeek> GetSelectedDays(WeekdaySettings weekdaySettings) {
            switch (DaysOption) {
                case TelnerenDaySelectorOption.DsoWeekends:
                    SelectedDays.Clear();
                    SelectedDays.AddRange(weekdaySettings.Weekends);
                    break;
                case TelnerenDaySelectorOption.DsoWeekdays:
                    SelectedDays.Clear();
                    SelectedDays.AddRange(weekdaySettings.GetWeekdays());
                    break;
                case TelnerenDaySelectorOption.DsoEveryday:
                    SelectedDays.Clear();
                    SelectedDays.AddRange(weekdaySettings.Weekends);
                    SelectedDays.AddRange(weekdaySettings.GetWeekdays());
                    break;
            }
            return SelectedDays;
        }
        /// <summary>
        /// DateTime.Now is read separately for the day test and for each time test. Both time tests
        /// are strict, so the result is false at exactly StartTime or EndTime. Example: a 09:00 to
        /// 17:00 rule allows 12:30 but not 09:00:00 itself.
        /// </summary>
        public bool IsAccessAllowedNow(WeekdaySettings weekdaySettings) {
            return DateUtils.IsDaySelected(DateTime.Now.DayOfWeek, GetSelectedDays(weekdaySettings))
                   && IsCurrentTimeLaterThanStartTime()
                   && IsCurrentTimeEarlierThanEndTime();
        }
        private bool IsCurrentTimeLaterThanStartTime() {
            return DateTime.Now.TimeOfDay > StartTime;
        }
        private bool IsCurrentTimeEarlierThanEndTime() {
            return DateTime.Now.TimeOfDay < EndTime;
        }
        #region Implemenentation of DalladexBaseClass

        public override string XmlTag {
            get { return SaveTag; }
        }

        /// <summary>
        /// Reads the next part of the class definition from XML
        /// </summary>
        /// <param name="reader">The XmlReader that reads the XML fie</param>
        /// <param name="currentElement">The current element that is being read</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            try {
                switch (currentElement) {
                    case "StartTime":
                        // Only the time-of-day part of the read value is kept, and the date is
                        // discarded.
                        StartTime = reader.ReadDateTime(new DateTime(2000, 1, 1, 0, 0, 0)).TimeOfDay;
                        break;
                    case "EndTime":
                        EndTime = reader.ReadDateTime(new DateTime(2000, 1, 1, 23, 59, 59)).TimeOfDay;
                        break;
                    case "DaysOption":
                        DaysOption = reader.ReadEnum(TelnerenDaySelectorOption.DsoEveryday, 0);
                        break;
                    // Replaces SelectedDays with the integers listed under item elements, cast
                    // straight to DayOfWeek, where 0 is Sunday.
                    case "SelectedDaysList":
                        var ids = new List<int>();
                        XmlSimpleListReader.ProcessList(reader, ids, "item");
                        SelectedDays = ids.Cast<DayOfWeek>().ToList();
                        break;
                    // These per-item elements append to whatever SelectedDays already holds
                    // instead of replacing it.
                    case "item1":
                    case "item2":
                    case "item3":
                    case "item4":
                    case "item5":
                    case "item6":
                    case "item7":
                        SelectedDays.Add(reader.ReadEnum(DayOfWeek.Monday, -1));
                        break;
                }
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Writes the members of this class to XML
        /// </summary>
        /// <param name="xmlClassWriter">The XmlClassWriter used to construct the XML file in memory.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter) {
            // SelectedDaysList is written with item elements to match the SelectedDaysList case in
            // ReadXmlElement. The stored list is written even when DaysOption is not DsoCustom.
            xmlClassWriter.WriteTimeSpan("StartTime", StartTime);
            xmlClassWriter.WriteTimeSpan("EndTime", EndTime);
            xmlClassWriter.WriteEnum("DaysOption", DaysOption);
            xmlClassWriter.WriteSimpleList("SelectedDaysList", SelectedDays, "item");
        }

        #endregion
    }

}
