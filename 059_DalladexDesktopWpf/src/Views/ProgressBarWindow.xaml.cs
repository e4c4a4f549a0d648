using System.ComponentModel;
using System.Windows;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    /// Runs a long task on a background worker while a modal window shows its progress. The work
    /// method reports progress as a percentage, with an optional status text as user state, and
    /// watches CancellationPending; the window closes when the work ends.
    /// </summary>
    public partial class ProgressBarWindow
    {
        private BackgroundWorker _worker;
        private object _argument;

        public ProgressBarWindow()
        {
            InitializeComponent();
            Loaded += ProgressBarWindowLoaded;
            Closing += ProgressBarWindowClosing;
        }

        /// <summary>
        /// The text above the progress bar.
        /// </summary>
        public string DialogText
        {
            get { return textBlockDialogText.Text; }
            set { textBlockDialogText.Text = value; }
        }

        /// <summary>
        /// Whether the user may stop the work with the Cancel button.
        /// </summary>
        public bool IsCancellingEnabled
        {
            get { return buttonCancel.Visibility == Visibility.Visible; }
            set { buttonCancel.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// True when the work ended cancelled: the user cancelled or the work set e.Cancel.
        /// </summary>
        public bool Cancelled { get; private set; }

        /// <summary>
        /// Shows the window modally and runs the work with the given argument; returns when the
        /// work has ended.
        /// </summary>
        public void RunWorkerThread(int argument, DoWorkEventHandler doWork)
        {
            Cancelled = false;
            _argument = argument;
            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.DoWork += doWork;
            _worker.ProgressChanged += WorkerProgressChanged;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            ShowDialog();
        }

        private void ProgressBarWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Started once the window is up, so the completion that closes it comes after it.
            if (_worker != null && !_worker.IsBusy)
            {
                _worker.RunWorkerAsync(_argument);
            }
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            if (e.UserState is string status)
            {
                textBlockStatus.Text = status;
            }
        }

        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cancelled = e.Cancelled;
            _worker = null;
            Close();
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            buttonCancel.IsEnabled = false;
            _worker?.CancelAsync();
        }

        private void ProgressBarWindowClosing(object sender, CancelEventArgs e)
        {
            // The window stays until the work has ended; closing it asks the work to stop when
            // cancelling is enabled.
            if (_worker != null && _worker.IsBusy)
            {
                e.Cancel = true;
                if (IsCancellingEnabled)
                {
                    ButtonCancelClick(sender, null);
                }
            }
        }
    }
}
