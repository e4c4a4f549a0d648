/*
 * Edits background scanner settings in a dialog. The constructor that takes settings copies them
 * into two checkboxes and a COM port settings control. It then enables the port control only while
 * listening to the COM port is checked. OK checks the port settings only when listening is on. If
 * they pass, OK sets DialogResult and hides the window instead of closing it. ReadValuesFromUi
 * builds a new settings object from whatever the controls currently hold.
 */
using System;
using Dalladex.ComPort;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.WorkstationDevices.Ui
{
  /// <summary>
  /// Interaction logic for BackgroundScannerSettingsWindow.xaml
  /// </summary>
  public partial class BackgroundScannerSettingsWindow : DalladexWindow
  {
    #region Constructors (2)

    public BackgroundScannerSettingsWindow()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);
      // The description's four <ST> placeholders are filled in order with the check-in, check-out,
      // checked-in and checked-out strings.
      TextBlockDescritpion.Text = UiLocalizationUtilities.Translate(
        Localization.BackgroundScanWindowDescription,
        Dalladex.Desktop.Common.Localization.GetCheckInStringForProduct(true, false),
        Dalladex.Desktop.Common.Localization.GetCheckOutStringForProduct(true, false),
        Dalladex.Desktop.Common.Localization.GetCheckedInStringForProduct(true, false),
        Dalladex.Desktop.Common.Localization.GetCheckedOutStringForProduct(true, false));
    }

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist and are localized before
    /// values are written into them.
    /// </summary>
    public BackgroundScannerSettingsWindow(BackgroundScannerSettings settings) : this()
    {
      WriteValuesToUi(settings);
    }

    #endregion Constructors

    #region Methods (8)

    // Public Methods (1)

    public BackgroundScannerSettings ReadValuesFromUi()
    {
      var updatedSettings = new BackgroundScannerSettings();

      // A failure while reading is passed to HandleException and the partly filled object is still
      // returned, with unreached fields left at their defaults.
      try
      {
        // An indeterminate (null) IsChecked converts to false.
        updatedSettings.ConvertDataFromHex = Convert.ToBoolean(checkBoxConvertToHex.IsChecked);
        updatedSettings.ListenToComPort = Convert.ToBoolean(checkBoxListenToCom.IsChecked);
        updatedSettings.PortSettings = comPortSettingsControl1.Parameters.DeepClone();
      }
      catch (Exception exception)
      {
        exception.HandleException();
      }

      return updatedSettings;
    }

    // Private Methods (7)

    private void WriteValuesToUi(BackgroundScannerSettings settings)
    {
      // A null argument falls back to a default settings instance.
      var backgroundScannerSettings = settings ?? new BackgroundScannerSettings();
      checkBoxConvertToHex.IsChecked = backgroundScannerSettings.ConvertDataFromHex;
      checkBoxListenToCom.IsChecked = backgroundScannerSettings.ListenToComPort;
      comPortSettingsControl1.Parameters = backgroundScannerSettings.PortSettings;

      // Runs after the checkbox is set so the port control's enabled state matches the loaded
      // value.
      ToggleUi();
    }

    /// <summary>
    /// Listening unchecked or indeterminate counts as valid without consulting the port control.
    /// </summary>
    private bool IsInputValid()
    {
      // If selected, is com port settings valid?
      return !checkBoxListenToCom.IsChecked.GetValueOrDefault() || comPortSettingsControl1.IsInputValid();
    }

    private void ToggleUi()
    {
      comPortSettingsControl1.IsEnabled = Convert.ToBoolean(checkBoxListenToCom.IsChecked);
    }

    /// <summary>
    ///   Review the entered com port settings; if the settings are valid,
    ///   hide the dialog and return true; if not, display a message
    ///   and keep the dialog open
    /// </summary>

    private void ButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
    {
      if (IsInputValid())
      {
        DialogResult = true;
        Hide();
      }
      else
      {
        // The dialog stays open with DialogResult unchanged, and the message names the port number
        // from the control.
        System.Windows.MessageBox.Show(
          UiLocalizationUtilities.Translate(
            Localization.UnableToConnectToPortMessage,
            comPortSettingsControl1.GetComPortNumber().ToString()),
          UiLocalizationUtilities.Translate(Localization.UnableToConnectToPortTitle),
          System.Windows.MessageBoxButton.OK);
      }
    }

    private void ButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
    {
      DialogResult = false;
      Hide();
    }

    private void ButtonHelpClick(object sender, System.Windows.RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.SettingsBackgroundScanningWpfWindow);
    }

    /// <summary>
    /// Each click re-syncs the port control's enabled state with the checkbox.
    /// </summary>
    private void CheckBoxListenToComClick(object sender, System.Windows.RoutedEventArgs e)
    {
      ToggleUi();
    }
    #endregion Methods
  }
}
