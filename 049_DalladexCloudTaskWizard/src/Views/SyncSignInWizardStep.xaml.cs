/*
 * Collects an e-mail address and password and signs in through the shared ImportEventController
 * when the user moves on. ShowStep fills the fields and the save-password checkbox from values
 * held on the controller. ProcessData writes the edited values back to the controller before it
 * calls SignIn, so the controller carries the credentials between steps. The change handlers keep
 * Next enabled only while both fields are non-empty, and the result code from SignIn decides
 * whether the step advances or shows an error.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.TaskWizard.Controllers;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// Interaction logic for SyncSignInWizardStep.xaml
    /// </summary>
    public partial class SyncSignInWizardStep : UiWizardStepControl
    {
        #region Constructors

        public SyncSignInWizardStep()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #endregion

        #region Public Methods

        public override bool DoesFirstControlHaveFocus()
        {
            return emailTextBox.IsFocused;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return passwordPasswordBox.IsFocused;
        }

        public override void Initialize()
        {
            // The fields are blanked before the base class runs. ShowStep later overwrites them
            // with the controller's stored values.
            emailTextBox.Text = string.Empty;
            passwordPasswordBox.Password = string.Empty;

            base.Initialize();
        }

        public override bool IsBackButtonAllowed()
        {
            return false;
        }

        public override bool IsNextButtonEnabled()
        {
            return IsInputValid();
        }

        /// <summary>
        /// Both fields must be non-empty. Whitespace-only text counts as filled, because only null
        /// or empty is checked.
        /// </summary>
        private bool IsInputValid()
        {
            if (string.IsNullOrEmpty(emailTextBox.Text))
            {
                return false;
            }

            if (string.IsNullOrEmpty(passwordPasswordBox.Password))
            {
                return false;
            }

            return true;
        }

        public override void ShowStep()
        {
            // The error text is hidden each time the step is shown, so a message from an earlier
            // failed sign-in does not stay on screen.
            errorMessageTextBlock.Visibility = Visibility.Collapsed;

            emailTextBox.Text = ImportEventController.Instance.Email;
            passwordPasswordBox.Password = ImportEventController.Instance.Password;
            savePassword.IsChecked = ImportEventController.Instance.SavePassword;

            // The Next state is recomputed from the loaded values, since stored credentials may
            // already make the input valid.
            ToggleNextButton();

            emailTextBox.SelectAll();
            emailTextBox.Focus();
        }

        public override bool ProcessData()
        {
            ImportEventController.Instance.Email = emailTextBox.Text;
            ImportEventController.Instance.Password = passwordPasswordBox.Password;
            // IsChecked is a nullable bool, so an indeterminate (null) checkbox is stored as
            // false.
            ImportEventController.Instance.SavePassword = savePassword.IsChecked == true;

            // set mouse cursor to hour-glass (so user knows something is happening)
            Mouse.OverrideCursor = Cursors.Wait;

            // SignIn runs synchronously on the UI thread while the wait cursor is shown.
            var apiCommandResult = ImportEventController.Instance.SignIn();

            // set mouse cursor back to default
            Mouse.OverrideCursor = null;

            switch (apiCommandResult.ResultCode)
            {
                // Success means the call completed, and Data says whether the credentials were
                // accepted. The step returns true only when Data is true; otherwise it shows the
                // invalid-credentials message.
                case ResultCodes.Success:
                    if (apiCommandResult.Data == false)
                    {
                        errorMessageTextBlock.Text = UiLocalizationUtilities.Translate("Error: e-mail / password are not valid");
                    }

                    errorMessageTextBlock.Visibility = apiCommandResult.Data ? Visibility.Collapsed : Visibility.Visible;
                    return apiCommandResult.Data;
                // A connection failure shows its own message and returns false. Any other result
                // code also returns false and leaves the error text as it was.
                case ResultCodes.ConnectionError:
                    errorMessageTextBlock.Text = UiLocalizationUtilities.Translate("Error: unable to connect to Fentevik Online");
                    errorMessageTextBlock.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void ToggleNextButton()
        {
            // ShowStep and both change handlers call this, so the Next button always follows
            // IsInputValid.
            this.SendRequestEnableNextButton(this.IsInputValid());
        }

        #endregion

        #region Event Handlers

        private void EmailTextBoxTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            ToggleNextButton();
        }

        private void PasswordPasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            ToggleNextButton();
        }

        #endregion
    }
}
