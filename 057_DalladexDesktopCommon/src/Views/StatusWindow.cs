/*
 * Shows a modal progress window that runs its controller's StartProcess on a background thread
 * once shown. That thread drives two labelled progress bars and a log through the public setters,
 * each of which hands its work to the UI thread with a blocking Invoke. While IsProcessingInfo is
 * true, the close button and the close box raise CloseButtonEvent instead of closing, so the
 * handler decides how to stop. Init has to run before the window shows, because the controls start
 * with untranslated keys as their text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// A modal window that runs its controller's process once it is shown and shows its progress:
    /// two progress bars with labels and a log. The process runs on its own thread, so the window
    /// stays live; while it runs the close button reads Cancel and raises CloseButtonEvent
    /// instead of closing.
    /// </summary>
    public class StatusWindow : Form
    {
        /// <summary>
        /// Null when the parameterless constructor built the window; then OnShown starts nothing,
        /// and the window shows only what callers push into it.
        /// </summary>
        private readonly IStatusWindowController _controller;
        private bool _isProcessingInfo;

        private Label _primaryLabel;
        private ProgressBar _primaryProgressBar;
        private Label _secondaryLabel;
        private ProgressBar _secondaryProgressBar;
        private TextBox _logTextBox;
        private Button _copyLogButton;
        private Button _closeButton;

        public event CancelEventHandler CloseButtonEvent;

        public StatusWindow()
        {
            InitializeComponent();
        }

        public StatusWindow(IStatusWindowController controller, string title) : this()
        {
            _controller = controller;
            Text = title;
        }

        public void Init()
        {
            _copyLogButton.Text = UiLocalizationUtilities.Translate(Localization.StatusWindowCopyLogButton);
            IsProcessingInfo = false;
        }

        /// <summary>
        /// Sets the outer size of the window, borders included, not the client area; new hides the
        /// inherited Resize member of the same name.
        /// </summary>
        public new void Resize(int width, int height)
        {
            Size = new Size(width, height);
        }

        /// <summary>
        /// True while the process runs: the close button then asks to cancel.
        /// </summary>
        public bool IsProcessingInfo
        {
            get { return _isProcessingInfo; }
            set
            {
                // The flag is written on the caller's thread, and the button text on the UI
                // thread.
                _isProcessingInfo = value;
                OnUiThread(() => _closeButton.Text = UiLocalizationUtilities.Translate(value ? Localization.StatusWindowCancelButton : Localization.StatusWindowCloseButton));
            }
        }

        public void EnableCloseButton(bool enable)
        {
            OnUiThread(() => _closeButton.Enabled = enable);
        }

        public void AppendLogTextBox(string text)
        {
            OnUiThread(() => _logTextBox.AppendText(text));
        }

        public void SetPrimaryProgressBarLabel(string text) { OnUiThread(() => _primaryLabel.Text = text); }
        public void SetPrimaryProgressBarMinimum(int value) { OnUiThread(() => _primaryProgressBar.Minimum = value); }
        public void SetPrimaryProgressBarMaximum(int value) { OnUiThread(() => _primaryProgressBar.Maximum = value); }
        public void SetPrimaryProgressBarStep(int value) { OnUiThread(() => _primaryProgressBar.Step = value); }
        public void SetPrimaryProgressBarValue(int value) { OnUiThread(() => SetValue(_primaryProgressBar, value)); }
        /// <summary>
        /// SetValue clamps Value plus Step: with Minimum 0, Maximum 100, Step 10 and Value 95, the
        /// bar ends at 100, not 105, a value the bar would reject with an exception.
        /// </summary>
        public void IncrementPrimaryProgressBar() { OnUiThread(() => SetValue(_primaryProgressBar, _primaryProgressBar.Value + _primaryProgressBar.Step)); }

        public void SetSecondaryProgressBarLabel(string text) { OnUiThread(() => _secondaryLabel.Text = text); }
        public void SetSecondaryProgressBarMinimum(int value) { OnUiThread(() => _secondaryProgressBar.Minimum = value); }
        public void SetSecondaryProgressBarMaximum(int value) { OnUiThread(() => _secondaryProgressBar.Maximum = value); }
        public void SetSecondaryProgressBarStep(int value) { OnUiThread(() => _secondaryProgressBar.Step = value); }
        public void SetSecondaryProgressBarValue(int value) { OnUiThread(() => SetValue(_secondaryProgressBar, value)); }
        public void IncrementSecondaryProgressBar() { OnUiThread(() => SetValue(_secondaryProgressBar, _secondaryProgressBar.Value + _secondaryProgressBar.Step)); }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_controller == null)
            {
                return;
            }
            // Started after the base Shown so the window's handle exists for the Invokes; as a
            // background thread it does not keep the process alive once the window is gone.
            new Thread(RunProcess) { IsBackground = true, Name = "StatusWindow" }.Start();
        }

        /// <summary>
        /// Closing the window while the process runs asks to cancel, as the close button does.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only closes the user starts are held back; other reasons, such as Windows shutting
            // down, go through.
            if (IsProcessingInfo && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                OnCloseButtonEvent();
            }
            base.OnFormClosing(e);
        }

        private void RunProcess()
        {
            try
            {
                _controller.StartProcess();
            }
            catch (Exception ex)
            {
                // Caught here because an exception escaping a thread of its own would end the
                // process.
                ex.HandleException();
            }
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            if (IsProcessingInfo)
            {
                OnCloseButtonEvent();
                return;
            }
            Close();
        }

        private void OnCloseButtonEvent()
        {
            CloseButtonEvent?.Invoke(this, new CancelEventArgs());
        }

        private void CopyLogButtonClick(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects an empty string, so an empty log copies nothing.
            if (_logTextBox.TextLength > 0)
            {
                Clipboard.SetText(_logTextBox.Text);
            }
        }

        private static void SetValue(ProgressBar progressBar, int value)
        {
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
        }

        private void OnUiThread(Action action)
        {
            if (InvokeRequired)
            {
                // Invoke waits until the UI thread has run the action, so the worker thread blocks
                // while the UI thread is busy.
                Invoke(action);
                return;
            }
            action();
        }

        /// <summary>
        /// Docked controls lay out in reverse order of adding: the button panel, added last, takes
        /// the bottom first, then labels and bars stack from the top with the primary label
        /// highest, and the log, added first, fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            _primaryLabel = new Label { Dock = DockStyle.Top, Height = 20, Name = "_primaryLabel" };
            _primaryProgressBar = new ProgressBar { Dock = DockStyle.Top, Height = 20, Name = "_primaryProgressBar" };
            _secondaryLabel = new Label { Dock = DockStyle.Top, Height = 20, Name = "_secondaryLabel" };
            _secondaryProgressBar = new ProgressBar { Dock = DockStyle.Top, Height = 20, Name = "_secondaryProgressBar" };
            _logTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Name = "_logTextBox" };
            _copyLogButton = new Button { Size = new Size(90, 28), Text = Localization.StatusWindowCopyLogButton, Name = "_copyLogButton" };
            _closeButton = new Button { Size = new Size(90, 28), Text = Localization.StatusWindowCloseButton, Name = "_closeButton" };
            _copyLogButton.Click += CopyLogButtonClick;
            _closeButton.Click += CloseButtonClick;
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, WrapContents = false };
            buttonPanel.Controls.Add(_closeButton);
            buttonPanel.Controls.Add(_copyLogButton);

            SuspendLayout();
            ClientSize = new Size(384, 361);
            Controls.Add(_logTextBox);
            Controls.Add(_secondaryProgressBar);
            Controls.Add(_secondaryLabel);
            Controls.Add(_primaryProgressBar);
            Controls.Add(_primaryLabel);
            Controls.Add(buttonPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StatusWindow";
            Padding = new Padding(8);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
