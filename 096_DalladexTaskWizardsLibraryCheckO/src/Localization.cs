/*
 * Holds the English captions for the check-out wizard and turns the two loan-period enums into
 * translated combo-box items. Each list builder walks every value of its enum, asks the matching
 * caption switch for a string, drops values that get an empty caption, and pairs the rest with the
 * translated text. GetProjectCaptions gathers every caption constant into one list, and
 * LoadObjects constructs each wizard view once.
 */
namespace Dalladex.TaskWizards.LibraryCheckOut
{
    using System.Collections.Generic;
    using SyneRa;
    using Dalladex.TaskWizards.LibraryCheckOut.Views;
    using Dalladex.UiLocalization;

    public static class Localization
    {
        /// <summary>
        /// Untranslated captions; the list builders below pass them through Translate when building
        /// combo items, and GetProjectCaptions collects them all.
        /// </summary>
        internal const string ResultWizardTitleSuccess = "Success";
        internal const string ResultWizardTitleFailed = "Failed";
        internal const string ResultWizardDescriptionSuccess = "Click Finish to continue.";
        internal const string ResultWizardDescriptionFailed = "Click Ok to continue.";
        internal const string ResultWizardDueDate = "Due Date";
        internal const string ScanItemsTitle = "Scan Items";
        internal const string ScanItemsDescription = "Scan your items and click Next after all items have been scanned.";
        internal const string ScanItemsUnableToFindRecord = "No record found. Please try again.";
        internal const string ScanItemsItemAlreadyScanned = "Item already scanned. Please scan another item or click Next if done.";
        internal const string CheckOutButton = "Check Out";
        internal const string ErrorNoFieldMappedTitle = "No Field Mapped";
        internal const string ErrorNoFieldMappedMsg = "Please select at least one field.";
        internal const string LoanPeriodUnitHoursCaption = "Hours";
        internal const string LoanPeriodUnitDaysCaption = "Days";
        internal const string LoanPeriodUnitWeeksCaption = "Weeks";
        internal const string LoanPeriodUnitMonthsCaption = "Months";
        internal const string LoanPeriodUnitYearsCaption = "Years";
        internal const string TimeOptionCaptionCurrentTime = "Current Time";
        internal const string TimeOptionCaptionSpecificTime = "Specific Time";
        /// <summary>
        /// The &lt;ST&gt; token stays in the caption as written; nothing in this file replaces it.
        /// </summary>
        internal const string DueDateDaySpanCaption = "(<ST> Days)";
        internal const string DueDateHourSpanCaption = "(<ST> Hours)";

        /// <summary>
        /// Gets a list of ValueDescription for the time period units combo box.
        /// </summary>
        /// <returns><see cref="ValueDescription"/>.</returns>
        public static IEnumerable<ValueDescription> GetValueDescriptionsForTimePeriodUnits()
        {
            var options = new List<ValueDescription>();

            // Items come out in the order GetEnumValues returns them, so the combo order follows
            // that helper rather than the caption list.
            foreach (LibraryCheckOutSettings.LoanPeriodUnitOptions option in EnumHelper.GetEnumValues<LibraryCheckOutSettings.LoanPeriodUnitOptions>())
            {
                var caption = GetLoanPeriodUnitCaption(option);
                // Only values that reach the default branch of GetLoanPeriodUnitCaption get an
                // empty caption. With the five current members nothing is dropped, but a new
                // member with no case would be left out of the combo.
                if (!string.IsNullOrEmpty(caption))
                {
                    // Value keeps the enum itself, so the selected item maps straight back to a
                    // LoanPeriodUnitOptions, while Description holds the translated caption.
                    options.Add(new ValueDescription {Value = option, Description = caption.Translate() });
                }
            }

            return options;
        }

        /// <summary>
        /// Gets the caption of the loan period unit.
        /// </summary>
        /// <returns>The caption.</returns>
        public static string GetLoanPeriodUnitCaption(LibraryCheckOutSettings.LoanPeriodUnitOptions unit)
        {
            // Returns the raw constant, not the translated text; callers such as
            // GetValueDescriptionsForTimePeriodUnits translate it.
            switch (unit)
            {
                case LibraryCheckOutSettings.LoanPeriodUnitOptions.Hours:
                    return LoanPeriodUnitHoursCaption; 
                case LibraryCheckOutSettings.LoanPeriodUnitOptions.Days:
                    return LoanPeriodUnitDaysCaption;
                case LibraryCheckOutSettings.LoanPeriodUnitOptions.Weeks:
                    return LoanPeriodUnitWeeksCaption;
                case LibraryCheckOutSettings.LoanPeriodUnitOptions.Months:
                    return LoanPeriodUnitMonthsCaption;
                case LibraryCheckOutSettings.LoanPeriodUnitOptions.Years:
                    return LoanPeriodUnitYearsCaption;
                // The empty string tells the list builders to skip this value.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets a list of ValueDescription for the loan time options.
        /// </summary>
        /// <returns><see cref="ValueDescription"/>.</returns>
        public static IEnumerable<ValueDescription> GetValueDescriptsionForTimeOptions()
        {
            var options = new List<ValueDescription>();
            // Works the same way as the unit list: for example CurrentTime gives "Current Time",
            // which is translated and added with the enum as its Value.
            foreach (LibraryCheckOutSettings.LoanPeriodTimeOptions option in EnumHelper.GetEnumValues<LibraryCheckOutSettings.LoanPeriodTimeOptions>())
            {
                var caption = GetTimeOptionCaption(option);
                if (!string.IsNullOrEmpty(caption))
                {
                    options.Add(new ValueDescription { Value = option, Description = caption.Translate() });
                }
            }

            return options;
        }

        /// <summary>
        /// Gets the time option caption.
        /// </summary>
        /// <returns>The caption.</returns>
        public static string GetTimeOptionCaption(LibraryCheckOutSettings.LoanPeriodTimeOptions option)
        {
            // Returns the untranslated caption; a new time option needs a case here or it will be
            // left out of the combo list.
            switch (option)
            {
                case LibraryCheckOutSettings.LoanPeriodTimeOptions.CurrentTime:
                    return TimeOptionCaptionCurrentTime;
                case LibraryCheckOutSettings.LoanPeriodTimeOptions.SpecificTime:
                    return TimeOptionCaptionSpecificTime;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the captions which can be translated for this module.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // Each of the 21 constants above appears here once, in a different order from their
            // declarations. A new caption constant has to be added to this list as well to be
            // included; a new list is built on every call.
            return new List<string>
            {
                ResultWizardDueDate,
                ResultWizardTitleSuccess,
                ResultWizardTitleFailed,
                ResultWizardDescriptionSuccess,
                ResultWizardDescriptionFailed,
                ScanItemsTitle,
                ScanItemsDescription,
                ScanItemsUnableToFindRecord,
                ScanItemsItemAlreadyScanned,
                CheckOutButton,
                ErrorNoFieldMappedMsg,
                ErrorNoFieldMappedTitle,
                LoanPeriodUnitHoursCaption,
                LoanPeriodUnitDaysCaption,
                LoanPeriodUnitWeeksCaption,
                LoanPeriodUnitMonthsCaption,
                LoanPeriodUnitYearsCaption,
                TimeOptionCaptionCurrentTime,
                TimeOptionCaptionSpecificTime,
                DueDateDaySpanCaption,
                DueDateHourSpanCaption
            };
        }

        /// <summary>
        /// Every instance is dropped as soon as it is built, so only what the seven constructors do
        /// has any effect.
        /// </summary>
        public static void LoadObjects()
        {
            new LibraryCheckOutWizard();
            new ManualUpdatesSettingsWindow();
            new ManualUpdatesWizardStep();
            new ResultWizardStep();
            new ReturnDateWizardStep();
            new ScanItemsWizardStep();
            new SettingsWindow();
        }
    }
}
