/*
 * Tests Vb6ActionHours: whether an action is allowed at the current moment from its days option,
 * selected days and start and end times, and how ActionHoursDialog edits those values. Saved
 * builds an instance from the XML the host stores, and one test reads a second format with
 * ReadObject's flag set to true. ShowConfigurationDialog shows the dialog modally on the test
 * thread. Just before it, WhenShown and ClickOkAndCloseTheMessage start WinForms timers whose Tick
 * handlers find the open form, set its controls by name through Find and press its buttons.
 * Outcomes depend on the real clock, so expected values are computed from DateTime.Now.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalladex.ActionRules.ActionHours;
using Dalladex.ActionRules.ActionHours.Views;
using Dalladex.Location;
using Xunit;

namespace Dalladex.Tests.ActionHours
{
    /// <summary>040's jobs: the allowed days and hours of an action, checked against the clock and set in the WinForms dialog.</summary>
    public class ActionHoursTests
    {
        /// <summary>
        /// Captured once when the class is first used, and compared with the day that the code
        /// under test reads from the clock.
        /// </summary>
        private static readonly DayOfWeek Today = DateTime.Now.DayOfWeek;

        /// <summary>An action rule as the host saved it; the days in this format's list are DayOfWeek numbers.</summary>
        private static Vb6ActionHours Saved(string start, string end, TelnerenDaySelectorOption option, params DayOfWeek[] days)
        {
            var hours = new Vb6ActionHours();
            // DaysOption is written as the enum's integer and each selected day as an item
            // element. The second argument false selects this format, and true selects the classic
            // format read further down.
            hours.ReadObject("<AccessHours><StartTime>" + start + "</StartTime><EndTime>" + end + "</EndTime><DaysOption>" + (int)option +
                             "</DaysOption><SelectedDaysList>" + string.Concat(days.Select(d => "<item>" + (int)d + "</item>")) +
                             "</SelectedDaysList></AccessHours>", false);
            return hours;
        }

        /// <summary>Runs the action on the open form of type T once the modal call that follows has shown it.</summary>
        private static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A WinForms Timer ticks through the message loop that the modal dialog runs, on the
            // same thread, so the handler can touch the dialog's controls while
            // ShowConfigurationDialog is still waiting.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Ticks that come before the dialog is visible find nothing and return, so the
                // timer keeps polling every 100 ms.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Disposing before the action stops further ticks, so the action runs only once
                // even if it opens another modal loop.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Find with true searches nested containers, and Single throws unless exactly one
            // control has that name.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void AnActionIsAllowedNowOnlyOnASelectedDayWithinItsHours()
        {
            var weekdays = new VbWeekdaySettings();
            // Only today's day, over the whole day, allows the action, except at the first or last
            // second, which the exclusive bounds tested below refuse.
            Assert.True(Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoCustom, Today).IsAccessAllowedNow(weekdays));
        }

        [Fact]
        public void TheDaysAndHoursChosenInTheDialogAreKeptOnOkAndDroppedOnCancel()
        {
            var hours = new Vb6ActionHours();
            var weekdays = new VbWeekdaySettings();
            // The day name in the current culture, as the checked list and GetSelectedDaysString
            // show it.
            var todayName = DateTime.Now.ToString("dddd");
            WhenShown<ActionHoursDialog>(dialog =>
            {
                // The combo box's item index equals the enum's integer value.
                Find<ComboBox>(dialog, "cbDayOptionSelector").SelectedIndex = (int)TelnerenDaySelectorOption.DsoCustom;
                var days = Find<CheckedListBox>(dialog, "cblDaysSelector");
                days.SetItemChecked(days.Items.IndexOf(todayName), true);
                Find<DateTimePicker>(dialog, "dtpStartTime").Value = DateTime.Today;
                // Today has no time part, so the end is 23:59 with zero seconds.
                Find<DateTimePicker>(dialog, "dtpEndTime").Value = DateTime.Today.AddHours(23).AddMinutes(59);
                dialog.AcceptButton.PerformClick();
            });
            // The handler queued above runs while this modal call waits, and true means the dialog
            // closed with OK.
            Assert.True(hours.ShowConfigurationDialog(weekdays));
            Assert.Equal(TelnerenDaySelectorOption.DsoCustom, hours.GetDaysOption());
            // Each selected day name is followed by a space.
            Assert.Equal(todayName + " ", hours.GetSelectedDaysString());
            // The display string joins start and end in 12-hour hh:mm tt form with a dash between
            // them.
            Assert.Equal(DateTime.Today.ToString("hh:mm tt") + " - " + DateTime.Today.AddHours(23).AddMinutes(59).ToString("hh:mm tt"), hours.GetHoursDisplayString());

            // The state after OK is kept so it can be compared after the cancelled dialog.
            var saved = hours.WriteObject();
            WhenShown<ActionHoursDialog>(dialog =>
            {
                // The dialog opens with only the saved day checked.
                Assert.True(Find<CheckedListBox>(dialog, "cblDaysSelector").CheckedItems.Cast<string>().SequenceEqual(new[] { todayName }));
                Find<ComboBox>(dialog, "cbDayOptionSelector").SelectedIndex = (int)TelnerenDaySelectorOption.DsoWeekends;
                // Cancel must discard the switch to weekends.
                dialog.CancelButton.PerformClick();
            });
            Assert.False(hours.ShowConfigurationDialog(weekdays));
            Assert.Equal(saved, hours.WriteObject());
        }

        [Fact]
        public void ADayNotSelectedAStartAfterTheEndAndTheEdgesOfTheDayRefuseTheAction()
        {
            var weekdays = new VbWeekdaySettings();
            var otherDays = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().Where(d => d != Today).ToArray();
            Assert.False(Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoCustom, otherDays).IsAccessAllowedNow(weekdays));
            // Custom with no selected day refuses.
            Assert.False(Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoCustom).IsAccessAllowedNow(weekdays));
            // The presets take their days from the location's weekend: today is in exactly one of them.
            var weekend = Today == DayOfWeek.Saturday || Today == DayOfWeek.Sunday;
            Assert.Equal(weekend, Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoWeekends).IsAccessAllowedNow(weekdays));
            // The weekdays preset ignores the selected list: otherDays is passed, yet the result
            // follows only whether today is a weekday.
            Assert.Equal(!weekend, Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoWeekdays, otherDays).IsAccessAllowedNow(weekdays));
            Assert.True(Saved("00:00:00", "23:59:59", TelnerenDaySelectorOption.DsoEveryday).IsAccessAllowedNow(weekdays));

            // A start after the end never matches; the bounds are exclusive, so a rule from midnight to midnight, or one
            // that starts at the last second of the day, refuses every time.
            Assert.False(Saved("23:59:59", "00:00:00", TelnerenDaySelectorOption.DsoEveryday).IsAccessAllowedNow(weekdays));
            Assert.False(Saved("00:00:00", "00:00:00", TelnerenDaySelectorOption.DsoEveryday).IsAccessAllowedNow(weekdays));
            Assert.False(Saved("23:59:59", "23:59:59", TelnerenDaySelectorOption.DsoEveryday).IsAccessAllowedNow(weekdays));

            // The host's classic format numbers its days from Sunday = 1.
            var classic = new Vb6ActionHours();
            // DaysOption 3 with the day as an item1 element, numbered from Sunday = 1, so a
            // Wednesday (DayOfWeek 3) is written as 4.
            classic.ReadObject("<AccessHours><DaysOption>3</DaysOption><item1>" + ((int)Today + 1) + "</item1></AccessHours>", true);
            Assert.True(classic.IsAccessAllowedNow(weekdays));
            Assert.Equal(DateTime.Now.ToString("dddd") + " ", classic.GetSelectedDaysString());
        }

        [Fact]
        public void TheDialogStaysOpenWhileNoDayIsSelectedOrTheStartIsAfterTheEnd()
        {
            var hours = new Vb6ActionHours();
            // Counts the error messages the dialog shows before it finally closes.
            var messages = 0;
            WhenShown<ActionHoursDialog>(dialog =>
            {
                // Custom with no day checked is the first refusal.
                Find<ComboBox>(dialog, "cbDayOptionSelector").SelectedIndex = (int)TelnerenDaySelectorOption.DsoCustom;
                ClickOkAndCloseTheMessage(dialog, () =>
                {
                    messages++;
                    Assert.True(dialog.Visible);
                    // The weekdays preset fixes the days, but a start of 18:00 after an end of
                    // 08:00 is the second refusal.
                    Find<ComboBox>(dialog, "cbDayOptionSelector").SelectedIndex = (int)TelnerenDaySelectorOption.DsoWeekdays;
                    Find<DateTimePicker>(dialog, "dtpStartTime").Value = DateTime.Today.AddHours(18);
                    Find<DateTimePicker>(dialog, "dtpEndTime").Value = DateTime.Today.AddHours(8);
                    ClickOkAndCloseTheMessage(dialog, () =>
                    {
                        messages++;
                        Assert.True(dialog.Visible);
                        // An end equal to the start is not a start after the end, so OK now closes
                        // the dialog.
                        Find<DateTimePicker>(dialog, "dtpEndTime").Value = DateTime.Today.AddHours(18);
                        dialog.AcceptButton.PerformClick();
                    });
                });
            });
            Assert.True(hours.ShowConfigurationDialog(new VbWeekdaySettings()));
            // Exactly the two refusals above were shown.
            Assert.Equal(2, messages);
            Assert.Equal(TelnerenDaySelectorOption.DsoWeekdays, hours.GetDaysOption());
            Assert.Equal(DateTime.Today.AddHours(18).ToString("hh:mm tt") + " - " + DateTime.Today.AddHours(18).ToString("hh:mm tt"), hours.GetHoursDisplayString());
        }

        /// <summary>Presses OK, closes the error message that keeps the dialog open, then runs the next step.</summary>
        private static void ClickOkAndCloseTheMessage(Form dialog, Action next)
        {
            // The flag records that a message was seen and closed, so the next step waits until
            // the dialog has finished its refused OK before it runs.
            var closed = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The message box is found by its form's type name among the open forms.
                var message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (message != null)
                {
                    message.Close();
                    closed = true;
                }
                else if (closed && dialog.DialogResult == DialogResult.None)
                {
                    // The refused closing has returned.
                    timer.Dispose();
                    // The next step runs from this tick, after this timer has already been
                    // disposed.
                    next();
                }
            };
            timer.Start();
            // The timer is started first because the click shows the message modally and does not
            // return until the tick closes it.
            dialog.AcceptButton.PerformClick();
        }
    }
}
