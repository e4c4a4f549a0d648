/*
 * Shows this module's error message boxes and the configuration dialog, and runs each text through
 * UiLocalizationUtilities.Translate first.
 */
using System.Windows.Forms;

using Dalladex.ActionRules.ActionHours.Views;
using Dalladex.Location;

using Dalladex.UiLocalization;

namespace Dalladex.ActionRules.ActionHours
{
    public static class ShowDialogs
    {
        internal static void ShowMessageStartTimeAfterEndTime()
        {
            MessageBox.Show( 
                UiLocalizationUtilities.Translate(Localization.InvalidStartEndTimeMessage), 
                UiLocalizationUtilities.Translate(Localization.InvalidStartEndTimeTitle), 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Error);
        }

        internal static void ShowMessageAtLeastOneDayMustBeSelected()
        {
            MessageBox.Show(
                UiLocalizationUtilities.Translate(Localization.NoDaysSelectedMessage),
                UiLocalizationUtilities.Translate(Localization.NoDaysSelectedTitle),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Always replaces hours with the dialog's result, whichever button closed it. On OK the
        /// dialog has read its controls into its copy. Otherwise that copy is still the DeepClone
        /// made in InitaializeDialog, so the caller gets a new instance carrying the original
        /// values.
        /// </summary>
        internal static DialogResult ShowActionHoursDialog(ref ActionHours hours, WeekdaySettings weekdaySettings)
        {
            var frmActionHourse = new ActionHoursDialog();
            frmActionHourse.InitaializeDialog(hours, weekdaySettings);

            var result = frmActionHourse.ShowDialog();
            hours = frmActionHourse.GetActionHours();

            return result;
        }
    }
}
