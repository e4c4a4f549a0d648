/*
 * Drives the GartaFen migration window from timers that act on each modal form as it opens, while
 * the test thread stays blocked in ShowUi. WhenShown must be called before the call that shows the
 * form, because its timer fires only inside the message loop that call runs. Each nested callback
 * registers the next form before clicking the button that opens it. Strings collected along the
 * way are checked once ShowUi returns, and the server connection and workstation data are put back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Database.GartaFen;
using Dalladex.Database.RaldaVia.Views;
using Dalladex.Desktop.Common.Views;
using Dalladex.LocalApplicationData;
using Dalladex.Tests.DatabaseRaldaVia;
using Dalladex.Tests.LocalApplicationData;
using Dalladex.VeldaVio;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.DatabaseGartaFen
{
    /// <summary>
    /// From the host's call: the migration tool opens on the internal server that the settings name, takes the
    /// destination server and the typed YES, and stops where this machine stops it: no SQL Server answers.
    /// </summary>
    [Collection("Program data folder")]
    public class GartaFenJobTests
    {
        /// <summary>Runs the action on the open form of type T once the modal call that follows has shown it.</summary>
        private static void WhenShown<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread through the message loop, so it also
            // runs inside a modal dialog's loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The last visible match is the most recently opened form. The which filter tells
                // apart forms of the same type, such as a message box by its caption.
                var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (which == null || which(f)));
                if (form == null) return;
                // Disposed before the action, since the action may open a modal form whose loop
                // would tick this timer again and repeat the action.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws if the name matches no control, or more than one, anywhere under
            // parent.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ShowUiTakesTheInternalServerAndTheDestinationAndReportsAServerThatDoesNotAnswer()
        {
            // Kept so the finally block can put the shared connection back.
            var previousServer = VeldaVioDataManager.Instance().ConnectionInfo;
            using (new ProgramFolder())
            {
                WorkstationDataManager.Reset().SaveDesktopProduct(Product.LobbyTrack);
                VeldaVioDataManager.Instance().ConnectionInfo = RaldaViaTests.Server(DatabaseType.MsAccess, "/data/Dalladex Server.mdb");
                var seen = new List<string>();
                try
                {
                    WhenShown<MainView>(mainView =>
                    {
                        var source = Find<ProductSelectorView>(mainView, "ProductSelectorView");
                        var transferButton = Find<Button>(mainView, "TransferDataButton");
                        seen.Add(source.DatabaseText + "|" + source.LocationText + "|" + transferButton.Enabled);
                        // A host in the reserved .invalid domain never resolves, so the connection
                        // attempt fails.
                        Find<VeldaVioConnectionView>(mainView, "VeldaVioConnectionView").ServerAddressComboBoxText = "dalladex-server.invalid";
                        seen.Add(transferButton.Enabled.ToString());

                        WhenShown<TransferConfirmationView>(confirmation =>
                        {
                            var confirm = Find<Button>(confirmation, "TransferDataButton");
                            // Lowercase yes leaves confirm disabled, as the third entry of seen
                            // shows.
                            Find<TextBox>(confirmation, "YesTextbox").Text = "yes";
                            seen.Add(confirm.Enabled.ToString());
                            Find<TextBox>(confirmation, "YesTextbox").Text = "YES";
                            WhenShown<Form>(message =>
                            {
                                seen.Add(message.Text);
                                message.Close();
                                // Closing the main view ends ShowUi's loop and hands control back
                                // to the test.
                                mainView.Close();
                            }, form => form.Text == "Connection Failed");
                            confirm.PerformClick();
                        });
                        transferButton.PerformClick();
                    });

                    var gartaFen = new GartaFen();
                    // ShowUi returns true even though the transfer never connected.
                    Assert.True(gartaFen.ShowUi(new string[0]));

                    Assert.Equal(new[] { "Internal|/data/Dalladex Server.mdb|False", "True", "False", "Connection Failed" }, seen);
                    Assert.Null(gartaFen.DestinationServerName);
                }
                finally
                {
                    VeldaVioDataManager.Instance().ConnectionInfo = previousServer;
                    // Reset clears the LobbyTrack product saved at the start.
                    WorkstationDataManager.Reset();
                }
            }
        }
    }
}
