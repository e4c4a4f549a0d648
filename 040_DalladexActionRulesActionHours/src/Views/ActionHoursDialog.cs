/*
 * Lets the user edit an ActionHours rule. InitaializeDialog copies the rule and pushes its values
 * into the day selector and the two time pickers. When the form closes with OK, the inputs are
 * checked and read back into the copy, which GetActionHours returns and ShowDialogs hands to the
 * caller. A failed check shows an error message and keeps the form open.
 */
using System;
using System.Windows.Forms;

using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Templates;

using Dalladex.UiLocalization;

namespace Dalladex.ActionRules.ActionHours.Views
{
    public sealed partial class ActionHoursDialog : DialogView
    {
        /// <summary>
        /// Working copy returned by GetActionHours; it is never the instance that was passed in.
        /// </summary>
        private ActionHours _hours;
        public ActionHoursDialog() {
            InitializeComponent();
            HelperButton.Click += HelperButton_Click;
            InitializeObject();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        /// <summary>
        /// Clones into _hours but fills the UI from the passed rule, so GetSelectedDays refills
        /// that rule's own SelectedDays for the non-custom options.
        /// </summary>
        public void InitaializeDialog(ActionHours hours, Location.WeekdaySettings weekdaySettings) {
            _hours = hours.DeepClone();
            WriteValuesToUi(hours, weekdaySettings);
        }
        public ActionHours GetActionHours() {
            return _hours;
        }

        private void WriteValuesToUi(ActionHours hours, Location.WeekdaySettings weekdaySettings) {
            jDaysSelector1.WriteValuesToUi(hours.DaysOption, hours.GetSelectedDays(weekdaySettings), weekdaySettings);
            var startTime = hours.StartTime;
            // Uses today's date and drops the seconds, so both pickers share one date and compare
            // by time alone. The default end of 23:59:59 shows as 11:59 PM and reads back as
            // 23:59:00 unless the user edits it.
            var dtsStart = new DateTime(
                DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                startTime.Hours,
                startTime.Minutes,
                0);
            dtpStartTime.Value = dtsStart;
            dtpStartTime.Checked = true;
            var endTime = hours.EndTime;
            var dtsEnd = new DateTime(
                DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                endTime.Hours,
                endTime.Minutes,
                0);
            dtpEndTime.Value = dtsEnd;
            dtpEndTime.Checked = true;
        }

        private void ReadValuesFromUi(ref ActionHours actionHours) {

            // The cast to object forces a reference null test, bypassing any == operator the class
            // hierarchy may define.
            if ((object)actionHours == null) {
                actionHours = new ActionHours();
            }

            TelnerenDaySelectorOption daysOption;
            System.Collections.Generic.List<DayOfWeek> selectedDays;
            jDaysSelector1.ReadValuesFromUi(out daysOption, out selectedDays);
            actionHours.DaysOption = daysOption;
            // For every option except DsoCustom the control returns an empty list, so only custom
            // choices keep explicit days.
            actionHours.SelectedDays = selectedDays;

            actionHours.StartTime = dtpStartTime.Value.TimeOfDay;
            actionHours.EndTime = dtpEndTime.Value.TimeOfDay; 
        }

        private bool IsInputValid() {
            if (!jDaysSelector1.IsInputValid())
            {
                ShowDialogs.ShowMessageAtLeastOneDayMustBeSelected();
                return false;
            }
            // Equal times pass; only a start later than the end is rejected.
            if (DateTime.Compare(dtpStartTime.Value, dtpEndTime.Value) > 0) {
                ShowDialogs.ShowMessageStartTimeAfterEndTime();
                return false;
            }
            return true;
        }

        private void InitializeObject() {
            _hours = new ActionHours();
        }
        private void FrmActionHoursFormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel or close skips the checks and leaves _hours as the unedited clone.
            if (DialogResult != DialogResult.OK) {
                return;
            }
            if (!IsInputValid())
            {
                // Cancelling the close keeps the dialog open so the input can be corrected.
                e.Cancel = true;
                return;
            }
            ReadValuesFromUi(ref _hours);
        }
        private void HelperButton_Click(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.ActionHours);
        }
    }
}
