/*
 * Shows the matching watch list records in a read-only grid and records which button the operator
 * pressed. Allow and Deny each set a result code and close the modal form with OK. Closing the
 * form any other way leaves DialogClosedWithoutAction. Callers read GetResultCode after the dialog
 * returns.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database.Views
{
    /// <summary>
    /// Shows the local watch list records that match the person and takes the operator's decision: Allow, Deny, or
    /// closing the window without either.
    /// </summary>
    public class WatchListResultsDialog : Form
    {
        private DataGridView dgvResults;
        private WatchListResultCodes _resultCode = WatchListResultCodes.DialogClosedWithoutAction;

        public WatchListResultsDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        public void InitializeDataGrid(DataTable matchingRecords)
        {
            // The table is bound directly, so the grid shows its columns as they are.
            dgvResults.DataSource = matchingRecords;
        }

        public WatchListResultCodes GetResultCode()
        {
            return _resultCode;
        }

        private void AllowClick(object sender, EventArgs e)
        {
            _resultCode = WatchListResultCodes.PersonOnWatchListAllowed;
            DialogResult = DialogResult.OK;
        }

        private void DenyClick(object sender, EventArgs e)
        {
            _resultCode = WatchListResultCodes.PersonOnWatchListDenied;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            dgvResults = new DataGridView
            {
                Name = "dgvResults", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            var btnAllow = new Button { Name = "btnAllow", Text = "Allow" };
            btnAllow.Click += AllowClick;
            var btnDeny = new Button { Name = "btnDeny", Text = "Deny" };
            btnDeny.Click += DenyClick;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(btnDeny);
            buttons.Controls.Add(btnAllow);

            Controls.Add(dgvResults);
            Controls.Add(buttons);
            ClientSize = new Size(640, 300);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Watch List Matches";
        }
    }
}
