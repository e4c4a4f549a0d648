using System;
using System.Windows;
using System.Windows.Controls;
using Dalladex.TaskWizards.Scan.Controllers;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Names a new audit session, or renames the controller's current one. The host describes the
    /// record filter the session's items come from through GetRecordFilterDescription.
    /// </summary>
    public partial class SessionPropertiesWizardStep : UiWizardStepControl
    {
        public delegate void GetRecordFilterDescriptionHandler(object sender, GetRecordFilterDescriptionEventArgs e);
        public event GetRecordFilterDescriptionHandler GetRecordFilterDescription;

        /// <summary>
        /// The session name when the step was shown; empty for a new session.
        /// </summary>
        private string _originalSessionName = string.Empty;

        private bool IsNewSession => string.IsNullOrEmpty(_originalSessionName);

        public SessionPropertiesWizardStep()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        /// <summary>
        /// A name is taken when no other session of the card source has it; a rename may keep the
        /// current name.
        /// </summary>
        private bool IsSessionNameValid()
        {
            var name = sessionNameTextBox.Text.Trim();
            if (name.Length == 0)
            {
                return false;
            }
            if (!IsNewSession && name.Equals(_originalSessionName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return !ScanWizardController.Instance().IsSessionNameInUse(name);
        }

        public override void ShowStep()
        {
            _originalSessionName = ScanWizardController.Instance().SessionName ?? string.Empty;
            titleTextBlock.Text = UiLocalizationUtilities.Translate(IsNewSession ? Localization.SessionPropertiesNewSessionTitle : Localization.SessionPropertiesRenameSessionTitle);
            descriptionTextBlock.Text = UiLocalizationUtilities.Translate(IsNewSession ? Localization.SessionPropertiesNewSessionDescription : Localization.SessionPropertiesRenameSessionDescription);
            sessionNameTextBox.Text = _originalSessionName;

            var args = new GetRecordFilterDescriptionEventArgs();
            GetRecordFilterDescription?.Invoke(this, args);
            filterTextBlock.Text = args.SearchFilterString;
            filterTextBlock.Visibility = string.IsNullOrEmpty(args.SearchFilterString) ? Visibility.Collapsed : Visibility.Visible;

            SetNextButton();
        }

        /// <summary>
        /// Next reads Start or Update and is enabled while the name is valid.
        /// </summary>
        private void SetNextButton()
        {
            SendRequestSetNextButton(true, IsSessionNameValid(),
                UiLocalizationUtilities.Translate(IsNewSession ? Localization.SessionPropertiesNewSessionStartButton : Localization.SessionPropertiesNewSessionUpdateButton));
        }

        /// <summary>
        /// A new name goes to the controller; a rename also moves the session's items to it.
        /// </summary>
        public override bool ProcessData()
        {
            if (!IsSessionNameValid())
            {
                return false;
            }
            var controller = ScanWizardController.Instance();
            controller.SessionName = sessionNameTextBox.Text.Trim();
            if (!IsNewSession && !controller.RenameSession(_originalSessionName))
            {
                return false;
            }
            return base.ProcessData();
        }

        public override void SetFocus()
        {
            sessionNameTextBox.Focus();
            sessionNameTextBox.SelectAll();
        }

        public override bool DoesFirstControlHaveFocus()
        {
            return sessionNameTextBox.IsFocused;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return sessionNameTextBox.IsFocused;
        }

        private void SessionNameTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SetNextButton();
        }
    }
}
