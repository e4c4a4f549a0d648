/*
 * A WinForms dialog for the five-part login. InitializeDialog copies saved settings into the
 * boxes, GetConnectionSettings builds new settings from them, and OK checks that result before
 * closing. The check runs in two steps, completeness through AreConnectionSettingsConfigured and
 * then the https prefix, each with its own message. The dialog stays open after either message,
 * and Cancel closes it through its DialogResult without any checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad.Views
{
    /// <summary>
    /// The Amber Road login. OK closes the dialog only when website, user name, password, org code and partner ID are
    /// entered and the website starts with https://.
    /// </summary>
    public class AmberRoadConfigurationDialog : Form
    {
        private TextBox txtWebsite;
        private TextBox txtUserName;
        private TextBox txtPassword;
        private TextBox txtOrgCode;
        private TextBox txtPartnerId;

        public AmberRoadConfigurationDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        /// <summary>
        /// The card source's fields are handed in as well; the login does not use them.
        /// </summary>
        public void InitializeDialog(AmberRoadConnectionSettings connectionSettings, List<string> cardFields)
        {
            txtWebsite.Text = connectionSettings.Website;
            txtUserName.Text = connectionSettings.UserName;
            txtPassword.Text = connectionSettings.Password;
            txtOrgCode.Text = connectionSettings.OrgCode;
            txtPartnerId.Text = connectionSettings.PartnerID;
        }

        public AmberRoadConnectionSettings GetConnectionSettings()
        {
            // The new settings start with the default URL, but the initializer then replaces it
            // with the box's text. An emptied website box therefore gives an empty website.
            return new AmberRoadConnectionSettings
            {
                Website = txtWebsite.Text.Trim(),
                UserName = txtUserName.Text.Trim(),
                Password = txtPassword.Text,
                OrgCode = txtOrgCode.Text.Trim(),
                PartnerID = txtPartnerId.Text.Trim()
            };
        }

        private void OkClick(object sender, EventArgs e)
        {
            // Because the other fields are trimmed, a box holding only spaces counts as empty
            // here. The password is not trimmed, so a password of spaces alone passes.
            var connectionSettings = GetConnectionSettings();
            if (!connectionSettings.AreConnectionSettingsConfigured())
            {
                Messages.ShowMessageWatchListMissingConfigurationValues(WatchListTypes.AmberRoad);
                return;
            }

            if (!connectionSettings.Website.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Messages.ShowMessageInvalidWatchListWebsite();
                return;
            }

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            txtWebsite = AddRow(layout, "Website:", "txtWebsite");
            txtUserName = AddRow(layout, "User Name:", "txtUserName");
            txtPassword = AddRow(layout, "Password:", "txtPassword");
            txtPassword.UseSystemPasswordChar = true;
            txtOrgCode = AddRow(layout, "Org Code:", "txtOrgCode");
            txtPartnerId = AddRow(layout, "Partner ID:", "txtPartnerId");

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
            ClientSize = new Size(440, 210);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Amber Road Settings";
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
