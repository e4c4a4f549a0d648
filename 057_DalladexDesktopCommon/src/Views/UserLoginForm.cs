/*
 * Collects a user name and password in a fixed dialog. The login button closes it with OK only
 * when the user name is not blank, and Cancel or Esc closes it with Cancel without any check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// Asks for a user name and password. It only collects them: the caller reads UserId and
    /// Password afterwards and logs in with them.
    /// </summary>
    public class UserLoginForm : Form
    {
        private Label _instructionsLabel;
        private Label _userIdLabel;
        private TextBox _userIdTextBox;
        private Label _passwordLabel;
        private TextBox _passwordTextBox;
        private Button _loginButton;
        private Button _cancelButton;

        public UserLoginForm()
        {
            InitializeComponent();
        }

        public string Instructions
        {
            get { return _instructionsLabel.Text; }
            set { _instructionsLabel.Text = value; }
        }

        public string UserId
        {
            get { return _userIdTextBox.Text; }
            set { _userIdTextBox.Text = value; }
        }

        public string Password
        {
            get { return _passwordTextBox.Text; }
            set { _passwordTextBox.Text = value; }
        }

        /// <summary>
        /// Call before showing: InitializeComponent puts the untranslated localization keys into
        /// the texts, and this replaces them.
        /// </summary>
        public void Init()
        {
            Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormFormCaption);
            _instructionsLabel.Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormInstructions);
            _userIdLabel.Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormUsername);
            _passwordLabel.Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormPassword);
            _loginButton.Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormLogin);
            _cancelButton.Text = UiLocalizationUtilities.Translate(Localization.UserLoginFormCancel);
        }

        /// <summary>
        /// Log-in with no user name keeps the form open and says so.
        /// </summary>
        private void LoginButtonClick(object sender, EventArgs e)
        {
            // Trim makes a name of only spaces count as missing; the password is not checked, so
            // an empty one passes.
            if (string.IsNullOrEmpty(UserId.Trim()))
            {
                MessageBox.Show(this, UiLocalizationUtilities.Translate(Localization.UserLoginFormUsernameMissingMessage),
                    UiLocalizationUtilities.Translate(Localization.UserLoginFormUsernameMissingCaption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _userIdTextBox.Focus();
                return;
            }
            // Setting DialogResult on a modal form closes it and ShowDialog returns OK; the login
            // button has no DialogResult of its own, so a missing name keeps the form open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The cancel button's DialogResult closes the form without code, and as CancelButton it
        /// also answers Esc.
        /// </summary>
        private void InitializeComponent()
        {
            _instructionsLabel = new Label { Location = new Point(12, 9), Size = new Size(316, 36), Name = "_instructionsLabel" };
            _userIdLabel = new Label { Location = new Point(12, 54), Size = new Size(90, 20), Text = Localization.UserLoginFormUsername, Name = "_userIdLabel" };
            _userIdTextBox = new TextBox { Location = new Point(108, 51), Size = new Size(220, 23), TabIndex = 0, Name = "_userIdTextBox" };
            _passwordLabel = new Label { Location = new Point(12, 86), Size = new Size(90, 20), Text = Localization.UserLoginFormPassword, Name = "_passwordLabel" };
            _passwordTextBox = new TextBox { Location = new Point(108, 83), Size = new Size(220, 23), TabIndex = 1, UseSystemPasswordChar = true, Name = "_passwordTextBox" };
            _loginButton = new Button { Location = new Point(172, 120), Size = new Size(75, 28), TabIndex = 2, Text = Localization.UserLoginFormLogin, Name = "_loginButton" };
            _cancelButton = new Button { Location = new Point(253, 120), Size = new Size(75, 28), TabIndex = 3, Text = Localization.UserLoginFormCancel, DialogResult = DialogResult.Cancel, Name = "_cancelButton" };
            _loginButton.Click += LoginButtonClick;

            SuspendLayout();
            AcceptButton = _loginButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(340, 160);
            Controls.AddRange(new Control[] { _instructionsLabel, _userIdLabel, _userIdTextBox, _passwordLabel, _passwordTextBox, _loginButton, _cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserLoginForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Localization.UserLoginFormFormCaption;
            ResumeLayout(false);
        }
    }
}
