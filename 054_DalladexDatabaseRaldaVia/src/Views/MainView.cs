/*
 * Runs the data transfer window. Init connects the ToggleView and the DbTransferController. The
 * Transfer Data button stays disabled until ToggleView raises its enable event with true. A click
 * runs a fixed sequence: the typed confirmation, a check of the destination string, the transfer
 * with the window's controls disabled, and then a message chosen from the controller's success
 * flag or the transfer services' cancelled flag. The controller's cancel and connection-error
 * handlers show their message boxes through Invoke, on the window's thread. TransferController
 * must be assigned before Init, because Init subscribes to its events and hands it to ToggleView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.DataTransfer;
using Dalladex.Database.RaldaVia.Controllers;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.RaldaVia.Views
{
    /// <summary>
    /// The tool's window: the steps to follow, the source and destination (ToggleView), and the
    /// Transfer Data button, which asks for the typed confirmation, checks the destination and
    /// runs the transfer in the controller's status window.
    /// </summary>
    public class MainView : Form, IView
    {
        private Label InstructionsLabel;
        private ToggleView ToggleView;
        private Label WarningLabel;
        private Button TransferDataButton;
        private Button CloseButton;

        public MainView()
        {
            InitializeComponent();
            // This runs only once InitializeComponent has created the controls; Init later sets
            // the main texts again through LocalizeView.
            UiLocalizationUtilities.LocalizeForm(this);
        }

        /// <summary>
        /// Must be set before Init; the source and destination chosen in the view are written to it.
        /// </summary>
        public DbTransferController TransferController { get; set; }

        #region IView Members
        public void Init()
        {
            // The handlers are attached before ToggleView.Init, so an enable event raised during
            // that Init still reaches the button.
            TransferDataButton.Enabled = false;
            ToggleView.EnableTransferButtonEvent += ToggleViewEnableTransferButtonEvent;
            TransferController.TransferCancelEvent += TransferControllerTransferCancelEvent;
            TransferController.ConnectionErrorEvent += TransferControllerConnectionErrorEvent;
            // ToggleView is set to basic mode and given the same controller before its own Init
            // runs.
            ToggleView.IsBasic = true;
            ToggleView.TransferController = TransferController;
            ToggleView.Init();

            LocalizeView();
        }

        public void LocalizeView()
        {
            Text = Captions.Title.Translate();
            // The three steps are joined into one label, one step per line.
            InstructionsLabel.Text = Captions.MainViewStep1.Translate() + Environment.NewLine +
                                     Captions.MainViewStep2.Translate() + Environment.NewLine +
                                     Captions.MainViewStep3.Translate();
            WarningLabel.Text = Captions.MainViewWarningLabel.Translate();
            TransferDataButton.Text = Captions.TransferDataButtonText.Translate();
            CloseButton.Text = Captions.CloseButton.Translate();
        }

        public void EnableControls(bool enable)
        {
            // Only the ToggleView and the Close button follow the flag; the transfer button keeps
            // whatever state ToggleView's event last set.
            ToggleView.EnableControls(enable);
            CloseButton.Enabled = enable;
        }
        #endregion

        #region Events
        private void ToggleViewEnableTransferButtonEvent(bool enable)
        {
            TransferDataButton.Enabled = enable;
        }

        private void TransferDataButtonClick(object sender, EventArgs e)
        {
            // The dialog is disposed before the transfer starts, and any result other than OK ends
            // the click with nothing changed.
            using (var confirmationView = new TransferConfirmationView())
            {
                confirmationView.Init();
                if (confirmationView.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            // The destination is checked only after confirmation; when the check fails, no
            // transfer runs and the controls are never disabled.
            if (!TransferController.IsValidDestinationString())
            {
                MessageBox.Show(this, Captions.MainViewUnableToConnectToDestinationServerMessage.Translate(),
                                Captions.MainViewUnableToConnectToDestinationServerMessageTitle.Translate(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The controls are disabled for the length of the TransferData call, with this window
            // as owner, and re-enabled before the outcome is reported.
            EnableControls(false);
            TransferController.TransferData(this);
            EnableControls(true);

            // Success is tested first; the shared DbTransferServices cancelled flag is read only
            // when TransferSuccess is false, and every other case is reported as a failure.
            if (TransferController.TransferSuccess)
            {
                MessageBox.Show(this, Captions.TransferSuccessful.Translate(), Captions.TransferSuccessfulTitle.Translate(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // DialogResult OK tells a caller that showed this window with ShowDialog that the
                // transfer succeeded.
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (DbTransferServices.Instance().IsCancelled)
            {
                MessageBox.Show(this, Captions.TransferCancelled.Translate(), Captions.DataTransferCancelledTitle.Translate(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show(this, Captions.TransferFailed.Translate(), Captions.TransferFailedTitle.Translate(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Raised on the transfer's thread when the user asks to cancel; the answer No withdraws the
        /// request.
        /// </summary>
        private void TransferControllerTransferCancelEvent(DbTransferServicesEventArgs e)
        {
            // Invoke waits for the user's answer, so e.Cancel is set before the handler returns to
            // the raising thread: Yes leaves it false and No sets it true.
            Invoke((MethodInvoker)(() =>
            {
                e.Cancel = MessageBox.Show(this, Captions.CancelTransferConfirmation.Translate(), Captions.CancelTransferConfirmationTitle.Translate(),
                                           MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
            }));
        }

        private void TransferControllerConnectionErrorEvent(DbTransferServicesEventArgs e)
        {
            // IsSourceError selects which of the two connection strings is reported; the string
            // passes through CleanConnectionStringForDisplay before it is shown.
            var connectionString = e.IsSourceError ? e.DataTransferInfo.SourceConnectionString : e.DataTransferInfo.DestinationConnectionString;
            Invoke((MethodInvoker)(() => MessageBox.Show(this, Captions.ConnectionErrorMessage.Translate(DatabaseConnectionInfo.CleanConnectionStringForDisplay(connectionString)),
                                                         Captions.MainViewError.Translate(), MessageBoxButtons.OK, MessageBoxIcon.Error)));
        }
        #endregion

        /// <summary>
        /// Top-docked controls are laid out from the last one added. InstructionsLabel therefore
        /// sits on top, then ToggleView, then WarningLabel, while the button panel docks at the
        /// bottom. In the right-to-left panel, CloseButton is added first and so lands rightmost.
        /// </summary>
        private void InitializeComponent()
        {
            InstructionsLabel = new Label { Dock = DockStyle.Top, Height = 64, Padding = new Padding(0, 0, 0, 8), Name = "InstructionsLabel" };
            ToggleView = new ToggleView { Dock = DockStyle.Top, AutoSize = true, Name = "ToggleView" };
            WarningLabel = new Label { Dock = DockStyle.Top, Height = 36, ForeColor = Color.Red, Name = "WarningLabel" };
            TransferDataButton = new Button { Size = new Size(122, 40), Name = "TransferDataButton", Text = "transfer data" };
            CloseButton = new Button { Size = new Size(122, 40), Name = "CloseButton", Text = "close" };
            TransferDataButton.Click += TransferDataButtonClick;
            CloseButton.Click += CloseButtonClick;
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 48, FlowDirection = FlowDirection.RightToLeft, WrapContents = false };
            buttonPanel.Controls.Add(CloseButton);
            buttonPanel.Controls.Add(TransferDataButton);

            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 400);
            Controls.Add(WarningLabel);
            Controls.Add(ToggleView);
            Controls.Add(InstructionsLabel);
            Controls.Add(buttonPanel);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainView";
            Padding = new Padding(8);
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
