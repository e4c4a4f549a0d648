/*
 * A WinForms dialog that edits the login. InitializeDialog copies saved settings into the three
 * boxes, and GetConnectiongSettings builds new settings from them. OK checks those new settings
 * before setting DialogResult, and Cancel closes the dialog through its own DialogResult.
 * InitializeDialog needs the constructor to have run first, because InitializeComponent creates
 * the boxes it writes into.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver.Views
{
    /// <summary>
    /// The DataDiver login. OK closes the dialog only when user name and password are entered and the website starts
    /// with https://.
    /// </summary>
    public class DataDiverConfigurationDialog : Form
    {
        private TextBox txtWebsite;
        private TextBox txtUserName;
        private TextBox txtPassword;

        public DataDiverConfigurationDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        public void InitializeDialog(DataDiverConnectionSettings connectionSettings)
        {
            txtWebsite.Text = connectionSettings.Website;
            txtUserName.Text = connectionSettings.UserName;
            txtPassword.Text = connectionSettings.Password;
        }

        public DataDiverConnectionSettings GetConnectiongSettings()
        {
            // User name and website are trimmed, but the password is taken as typed, so any spaces
            // in it are kept.
            return new DataDiverConnectionSettings
            {
                Website = txtWebsite.Text.Trim(),
                UserName = txtUserName.Text.Trim(),
                Password = txtPassword.Text
            };
        }

        private void OkClick(object sender, EventArgs e)
        {
            var connectionSettings = GetConnectiongSettings();
            if (string.IsNullOrEmpty(connectionSettings.UserName) || string.IsNullOrEmpty(connectionSettings.Password))
            {
                Messages.ShowMessageWatchListMissingConfigurationValues(WatchListTypes.DataDiver);
                return;
            }

            // An empty website also fails this test, so it gets the invalid-website message rather
            // than the missing-values one.
            if (!connectionSettings.Website.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Messages.ShowMessageInvalidWatchListWebsite();
                return;
            }

            // Setting DialogResult on the modal form closes it. The early returns above leave it
            // open so the entries can be corrected.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            txtWebsite = AddRow(layout, "Website:", "txtWebsite");
            txtUserName = AddRow(layout, "User Name:", "txtUserName");
            txtPassword = AddRow(layout, "Password:", "txtPassword");
            txtPassword.UseSystemPasswordChar = true;

            var btnOk = new Button { Name = "btnOk", Text = "OK" };
            btnOk.Click += OkClick;
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(440, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DataDiver Settings";
        }

        private static TextBox AddRow(TableLayoutPanel layout, string caption, string name)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            var textBox = new TextBox { Name = name, Width = 300 };
            layout.Controls.Add(textBox);
            return textBox;
        }
    }
}
