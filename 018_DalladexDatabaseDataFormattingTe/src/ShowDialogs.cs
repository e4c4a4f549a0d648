/*
 * Shows the image path setup dialog for a column format. The form is filled from the current
 * settings, and only on OK is the caller's reference replaced with the form's edited copy. On
 * cancel the reference is left as it was.
 */
using System.Collections.Generic;
using Dalladex.Database.DataFormattingTextFieldFormatting.Views;
using Dalladex.UiLocalization;
using System.Windows.Forms;

namespace Dalladex.Database.DataFormattingTextFieldFormatting
{
    public static class ShowDialogs
    {
        public static DialogResult ShowImagePathSetupDialog(ref DbTextColumnFormat columnFormatting, IEnumerable<string> databaseFields, IEnumerable<string> captureDevices)
        {
            var form = new ImagePathFormatSetupForm(databaseFields, captureDevices);

            form.WriteValuesToUi(columnFormatting);

            var result = form.ShowDialog();

            if (result == DialogResult.OK)
                columnFormatting = form.ReadValuesFromUi();

            return result;
        }

    }
}
