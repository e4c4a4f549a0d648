/*
 * Edits one LDAP connection in a modal WPF dialog. The constructor copies the given settings into
 * the fields, and ReadValuesFromUi copies the fields back into that same clone, so the Test, Reset
 * and OK handlers all work on whatever the user has typed so far. OK sets DialogResult only after
 * its checks pass, and the caller then reads the result with ReadValuesFromUi.
 */
using System;
using System.Windows;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Ldap.Views
{
  public partial class LdapSetup
  {
    // The dialog edits a deep clone, so Cancel leaves the caller's settings untouched
    private readonly LdapSettings _ldapSettings;

    public LdapSetup(LdapSettings ldapSettings)
    {
      // Basic initialize
      InitializeComponent();
      Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Icon_dalladex);
      this.LocalizeWindow();

      // A null argument starts the dialog from default settings instead of failing.
      _ldapSettings = (ldapSettings ?? new LdapSettings()).DeepClone();
      WriteValuesToUi(_ldapSettings);
    }

    #region Functions

    /// <summary>
    /// Returns the edited settings. Callers should use it only after DialogResult is true.
    /// </summary>
    public LdapSettings ReadValuesFromUi()
    {
      _ldapSettings.ServerName = serverNameTextBox.Text.Trim();
      _ldapSettings.Directory = directoryTextBox.Text.Trim();
      _ldapSettings.Query = queryTextBox.Text.Trim();
      // Any state other than the username/password button being checked, including neither button
      // checked, is read as Windows security.
      _ldapSettings.AuthenticationMethod = usernamePasswordRadioButton.IsChecked == true ? LdapAuthenticationMethod.UsernamePassword : LdapAuthenticationMethod.WindowsSecurity;
      _ldapSettings.UserName = userNameTextBox.Text.Trim();
      _ldapSettings.Password = passwordBox.Password;
      // Text that is empty or not a whole number is stored as 0, so "30s" in the timeout box
      // becomes a timeout of 0.
      int number;
      _ldapSettings.AdsiFlag = int.TryParse(adsiFlagTextBox.Text, out number) ? number : 0;
      _ldapSettings.ConnectTimeout = int.TryParse(connectTimeoutTextBox.Text, out number) ? number : 0;
      _ldapSettings.EncryptPassword = encryptPasswordCheckBox.IsChecked == true;
      return _ldapSettings;
    }

    private void WriteValuesToUi(LdapSettings ldapSettings)
    {
      serverNameTextBox.Text = ldapSettings.ServerName;
      directoryTextBox.Text = ldapSettings.Directory;
      queryTextBox.Text = ldapSettings.Query;
      windowsSecurityRadioButton.IsChecked = ldapSettings.AuthenticationMethod == LdapAuthenticationMethod.WindowsSecurity;
      usernamePasswordRadioButton.IsChecked = ldapSettings.AuthenticationMethod == LdapAuthenticationMethod.UsernamePassword;
      userNameTextBox.Text = ldapSettings.UserName;
      // A null password is shown as an empty box, so reading it back on OK stores an empty string
      // rather than null.
      passwordBox.Password = ldapSettings.Password ?? string.Empty;
      WriteAdvancedValuesToUi(ldapSettings);
    }

    private void WriteAdvancedValuesToUi(LdapSettings ldapSettings)
    {
      adsiFlagTextBox.Text = ldapSettings.AdsiFlag.ToString();
      connectTimeoutTextBox.Text = ldapSettings.ConnectTimeout.ToString();
      encryptPasswordCheckBox.IsChecked = ldapSettings.EncryptPassword;
    }

    #endregion

    #region Events

    /// <summary>
    /// The username and password are used only for the username/password method
    /// </summary>
    private void AuthenticationChanged(object sender, RoutedEventArgs e)
    {
      userNameTextBox.IsEnabled = usernamePasswordRadioButton.IsChecked == true;
      passwordBox.IsEnabled = usernamePasswordRadioButton.IsChecked == true;
    }

    /// <summary>
    /// Fills the server and directory from the Active Directory account of the current user
    /// </summary>
    private void DetectButtonClick(object sender, RoutedEventArgs e)
    {
      string serverName;
      string directory;
      // On failure a message is shown, and the server and directory boxes keep what they held.
      if (!LdapUtilities.DetectActiveDirectoryServer(out serverName, out directory))
      {
        Localization.ShowAdServerDetectionFailed();
        return;
      }

      serverNameTextBox.Text = serverName;
      directoryTextBox.Text = directory;
    }

    private void TestButtonClick(object sender, RoutedEventArgs e)
    {
      string errorMessage;
      // The test runs on the values currently typed, and this read also writes them into the
      // clone.
      var successful = LdapUtilities.TestConnection(ReadValuesFromUi(), out errorMessage);
      Localization.ShowConnectionTestResult(successful, errorMessage);
    }

    private void ResetButtonClick(object sender, RoutedEventArgs e)
    {
      if (!Localization.ShowResetValues())
      {
        return;
      }

      // Reading first keeps the basic fields the user has typed; only the advanced values are
      // reset and written back, and the basic fields are not redrawn.
      var ldapSettings = ReadValuesFromUi();
      ldapSettings.ResetAdvancedSettings();
      WriteAdvancedValuesToUi(ldapSettings);
    }

    /// <summary>
    /// A server name is required; a missing directory or username is accepted when the user agrees
    /// </summary>
    private void OkButtonClick(object sender, RoutedEventArgs e)
    {
      var ldapSettings = ReadValuesFromUi();
      if (string.IsNullOrEmpty(ldapSettings.ServerName))
      {
        Localization.ShowServerNameMissing();
        return;
      }

      // Declining the directory prompt returns here and leaves the dialog open for editing.
      if (string.IsNullOrEmpty(ldapSettings.Directory) && !Localization.ShowDirectoryMissing())
      {
        return;
      }

      // The username is checked only for the username/password method; Windows security needs no
      // username.
      if ((ldapSettings.AuthenticationMethod == LdapAuthenticationMethod.UsernamePassword) &&
          string.IsNullOrEmpty(ldapSettings.UserName) && !Localization.ShowUsernameMissing())
      {
        return;
      }

      DialogResult = true;
      Hide();
    }

    /// <summary>
    /// Launches our help file
    /// </summary>
    private void ButtonHelpClick(object sender, RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.FrmLdapSetupHelpId);
    }

    #endregion
  }
}
