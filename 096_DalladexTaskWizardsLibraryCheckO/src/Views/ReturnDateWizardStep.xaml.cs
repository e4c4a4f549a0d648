/*
 * Lets the user pick a fixed due date for the loan. ShowStep loads the controller's default date
 * into the picker, and each picker change refreshes a label showing hours or days from now.
 * ProcessData then writes the chosen date back to the controller as a Fixed due date.
 * IsStepAllowed skips the step entirely when due dates are disabled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Dalladex.UiWizard;
using SyneRa.Exceptions;
using static Dalladex.TaskWizards.LibraryCheckOut.LibraryCheckOutSettings;
using System.Globalization;
using Dalladex.UiLocalization;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    /// <summary>
    /// Interaction logic for ReturnDateWizardStep.xaml
    /// </summary>
    public partial class ReturnDateWizardStep : UiWizardStepControl
    {
        public ReturnDateWizardStep()
        {
            // TWO LINES BELOW ARE REQUIRED
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
            // Removing before adding guarantees this instance holds only one DateChanged
            // subscription.
            this.DueDatePicker.DateChanged -= DateChanged;
            this.DueDatePicker.DateChanged += DateChanged;
        }

        public override bool ProcessData()
        {
            // With no value in the picker, the due date defaults to tomorrow (today plus one day).
            DateTime selectedDate = DueDatePicker.GetTime() != null ? DueDatePicker.GetTime().GetValueOrDefault() : DateTime.Today.AddDays(1);
            // The Fixed style carries the date itself, so the period count of 0 and the Days unit
            // are only filler arguments.
            LibraryCheckOutController.Instance.SetDueDate(DueDateStyles.Fixed, selectedDate, 0, LoanPeriodUnitOptions.Days);
            return true;
        }
        public override bool IsStepAllowed()
        {
            return LibraryCheckOutController.Instance.IsDueDateEnabled();
        }
        public override void ShowStep()
        {
            DueDatePicker.SetValues(LibraryCheckOutController.Instance.GetDefaultDueDate());
        }

        public override void SetFocus()
        {
            DueDatePicker.Focus();
        }

        public override bool DoesFirstControlHaveFocus()
        {
            return DueDatePicker.DoesFirstControlHaveFocus();
        }

        public override bool DoesLastControlHaveFocus()
        {
            return DueDatePicker.DoesLastControlHaveFocus();
        }

        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            SetFocus();
        }

        /// <summary>
        /// The label is computed relative to the current time. If nothing is picked, today at
        /// midnight is used; that is not after Now, so TotalHours is negative and the label is
        /// cleared. For example, 5.7 hours ahead is truncated to 5 and shown as hours. 30 hours
        /// ahead is 1.25 days, which rounds to 1 and is shown as days.
        /// </summary>
        private void DateChanged()
        {
            var selectedDate = DueDatePicker.GetTime() != null ? DueDatePicker.GetTime().GetValueOrDefault(): DateTime.Today;
            var diff = selectedDate - DateTime.Now;

            if (diff.TotalHours < 0)
            {
                TextBlockDuration.Text = string.Empty;
            }
            else if (diff.TotalHours< 24)
            {
                
                var diffHours = (int)diff.TotalHours;
                // The count is formatted with the invariant culture and inserted at the <ST>
                // placeholder of the translated pattern.
                TextBlockDuration.Text = UiLocalizationUtilities.Translate("(<ST> Hours)", diffHours.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                
                var diffDay = (int)Math.Round(diff.TotalDays);
                TextBlockDuration.Text = UiLocalizationUtilities.Translate("(<ST> Days)", diffDay.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
