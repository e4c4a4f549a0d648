/*
 * Drives the modal special-character dialog through Vb6SpecialCharacterConnector. A WinForms timer
 * is started just before each modal call. Once the dialog is shown, the timer finds it, reads or
 * picks a grid row and clicks OK or Cancel. The test then checks the string the call returned. The
 * empty-list test overwrites SpecialCharacters.xml beside the assembly and puts the saved text
 * back in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Barcode.InsertSpecialCharacter;
using Dalladex.Barcode.InsertSpecialCharacter.Views;
using Xunit;

namespace Dalladex.Tests.InsertSpecialCharacter
{
    /// <summary>042's job: the WinForms dialog that picks a special character for barcode data from SpecialCharacters.xml.</summary>
    public class SpecialCharacterTests
    {
        /// <summary>Runs the action on the dialog's grid once the modal call that follows has shown the dialog.</summary>
        private static void WhenShown(Action<InsertSpecialCharDialog, DataGridView> action)
        {
            // Tick is raised on the message loop that the modal dialog pumps, so it fires while
            // ShowSpecialCharacterDialog is still blocked; it polls every 100 ms.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<InsertSpecialCharDialog>().FirstOrDefault(f => f.Visible);
                // Until the dialog is visible the tick does nothing and the timer keeps polling.
                if (dialog == null) return;
                // Disposed before the action runs so that no later tick runs the action a second
                // time.
                timer.Dispose();
                // Find searches nested controls; Single throws if the grid is absent or found
                // twice.
                action(dialog, (DataGridView)dialog.Controls.Find("msgInsertSpecialChar", true).Single());
            };
            timer.Start();
        }

        [Fact]
        public void TheCharacterChosenInTheDialogIsReturnedOnOkAndNothingOnCancel()
        {
            ISpecialCharaterConnector connector = new Vb6SpecialCharacterConnector();
            // Captured by the lambda and read only after the modal call has returned.
            var lengths = string.Empty;
            WhenShown((dialog, grid) =>
            {
                // Each row holds one character, the white-space ones (tab, line feed, carriage return) too.
                lengths = string.Concat(grid.Rows.Cast<DataGridViewRow>().Select(r => ((string)r.Cells[0].Value).Length));
                // The group separator of GS1 and ISO/IEC 15434 data.
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((string)r.Cells[1].Value).StartsWith("GS "));
                // Making the group separator's cell current before OK is what decides which
                // character the call returns.
                grid.CurrentCell = row.Cells[0];
                dialog.AcceptButton.PerformClick();
            });
            Assert.Equal("\u001D", connector.ShowSpecialCharacterDialog());
            // One digit per row, so a three-row list gives "111"; the pattern also fails when the
            // list is empty.
            Assert.Matches("^1+$", lengths);

            WhenShown((dialog, grid) => dialog.CancelButton.PerformClick());
            // Cancel yields an empty string, not null.
            Assert.Equal(string.Empty, connector.ShowSpecialCharacterDialog());
        }

        [Fact]
        public void AnEmptyCharacterListReturnsNothingOnOk()
        {
            var file = Path.Combine(SystemUtils.AssemblyDirectory(), "SpecialCharacters.xml");
            var characters = File.ReadAllText(file);
            // A namespaced root with no rows, so the dialog opens with an empty grid.
            File.WriteAllText(file, "<Rows xmlns=\"NetFrameWork\" />");
            try
            {
                // Starts at -1 so that an action that never ran cannot pass as zero rows.
                var rows = -1;
                WhenShown((dialog, grid) =>
                {
                    rows = grid.Rows.Count;
                    dialog.AcceptButton.PerformClick();
                });
                Assert.Equal(string.Empty, new Vb6SpecialCharacterConnector().ShowSpecialCharacterDialog());
                Assert.Equal(0, rows);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the full list again.
                File.WriteAllText(file, characters);
            }
        }
    }
}
