/*
 * Exposes an ActionHours rule to COM clients through an interface and a class with fixed GUIDs.
 * The class owns one ActionHours instance and forwards saving, loading, the access check and the
 * configuration dialog to it, turning the COM-side VbWeekdaySettings into WeekdaySettings with
 * GetWeekdaySettings. It also builds display strings for the hours and for the stored day list.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalladex.Location;

namespace Dalladex.ActionRules.ActionHours
{
    [ComVisible(true)]
    [Guid("75407E29-48CC-4FC7-8ADF-C0DE41A65462")]
    public interface IVb6ActionHours
    {
        string GetSaveTag();
        void AssignObject(IVb6ActionHours actionHours);
        void ReadObject(string buffer, bool useClassicRead);
        string WriteObject();
        TelnerenDaySelectorOption GetDaysOption();
        string GetHoursDisplayString(); 
        string GetSelectedDaysString();
        bool IsAccessAllowedNow(VbWeekdaySettings vbWeekdaySettings);
        bool ShowConfigurationDialog(VbWeekdaySettings vbWeekdaySettings);
    }

    [ComVisible(true)]
    [Guid("51DCC009-A977-408A-BB47-E0F32E5F1744")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6ActionHours : IVb6ActionHours
    {
        /// <summary>
        /// Replaced rather than edited in place by both AssignObject and ShowConfigurationDialog.
        /// </summary>
        private ActionHours _actionHours;

        public Vb6ActionHours() {
            _actionHours = new ActionHours();
        }
        public ActionHours GetActionHours() {
            return _actionHours;
        }
        public string GetSaveTag() {
            return ActionHours.SaveTag;
        }
         /// <summary>
         /// Casts to the concrete class, so an IVb6ActionHours from any other implementation throws
         /// InvalidCastException.
         /// </summary>
         public void AssignObject(IVb6ActionHours actionHours)
        {
            var vb6ActionHours = (Vb6ActionHours)actionHours;
            _actionHours = vb6ActionHours.GetActionHours().DeepClone();
        }

        public string WriteObject()
        {
            return _actionHours.WriteXml();
        }

        public void ReadObject(string buffer, bool useClassicRead)
        {
            _actionHours.ReadXml(buffer);
        }

        public TelnerenDaySelectorOption GetDaysOption() {
            return _actionHours.DaysOption;
        }

        /// <summary>
        /// Formats both times on a 12-hour clock with the current culture's AM/PM designators. For
        /// example, 09:30 and 17:00 give "09:30 AM - 05:00 PM" in an English culture. Any exception
        /// yields an empty string.
        /// </summary>
        public string GetHoursDisplayString() {
            try {
                var startTime = DateTime.Today.Add(_actionHours.StartTime).ToString("hh:mm tt");
                const string dash = @" - ";
                var endTime = DateTime.Today.Add(_actionHours.EndTime).ToString("hh:mm tt");
                return startTime + dash + endTime;
            } catch (Exception)  {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the stored SelectedDays without calling GetSelectedDays, so it lists only what is
        /// held. DayNames is indexed by the DayOfWeek value, Sunday first, and each name is
        /// followed by a space: Monday and Friday give "Monday Friday " in English.
        /// </summary>
        public string GetSelectedDaysString() {
            var result = string.Empty;
            for (var i = 0; i < _actionHours.SelectedDays.Count; i++) {
                result = result + CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(int)_actionHours.SelectedDays[i]]
                         + @" ";
            }
            return result;
        }
        public bool IsAccessAllowedNow(VbWeekdaySettings vbWeekdaySettings) {
            return _actionHours.IsAccessAllowedNow(vbWeekdaySettings.GetWeekdaySettings());
        }
        /// <summary>
        /// Passes the field by reference, so the dialog's instance replaces it even when the user
        /// cancels. Returns true only for OK.
        /// </summary>
        public bool ShowConfigurationDialog(VbWeekdaySettings vbWeekdaySettings) {
            return ShowDialogs.ShowActionHoursDialog(ref _actionHours, vbWeekdaySettings.GetWeekdaySettings())
                   == DialogResult.OK;
        }
    }
}
