/*
 * A WPF window that edits a turnstile's open and close commands, delay length and serial port
 * settings. The constructor that takes a configuration copies its values into the controls. After
 * the modal window returns true, the caller reads the values back with ReadValuesFromUi. The OK
 * handler checks the delay and then the port before closing, and Cancel closes with false. The
 * delay text is written and parsed with the current culture, so both directions agree.
 */
using System;
using System.Globalization;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.WorkstationDevices.Ui
{
  /// <summary>
  /// Interaction logic for TurnstileConfigurationWindow.xaml
  /// </summary>
  public partial class TurnstileConfigurationWindow : DalladexWindow
  {
    #region Constructors (2)

    public TurnstileConfigurationWindow()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);
    }

    public TurnstileConfigurationWindow(TurnstileConfiguration configuration) : this()
    {
      WriteValuesToUi(configuration);
    }

    #endregion Constructors

    #region Methods

    public TurnstileConfiguration ReadValuesFromUi()
    {
      // int.Parse throws on text that is not a whole number. The OK handler checks the same text
      // with the same culture and integer style, so after OK this parse succeeds.
      return new TurnstileConfiguration
      {
        OpenCommand = textBoxOpenCommand.Text,
        CloseCommand = textBoxCloseCommand.Text,
        DelayLength = int.Parse(textBoxDelayLength.Text, CultureInfo.CurrentCulture),
        PortSettings = comPortSettingsControl1.Parameters
      };
    }

    private void WriteValuesToUi(TurnstileConfiguration configuration)
    {
      // A null configuration falls back to the defaults of a new TurnstileConfiguration.
      var turnstileConfiguration = configuration ?? new TurnstileConfiguration();
      textBoxOpenCommand.Text = turnstileConfiguration.OpenCommand;
      textBoxCloseCommand.Text = turnstileConfiguration.CloseCommand;
      textBoxDelayLength.Text = turnstileConfiguration.DelayLength.ToString(CultureInfo.CurrentCulture);
      comPortSettingsControl1.Parameters = turnstileConfiguration.PortSettings;
    }

    /// <summary>
    /// The delay must be a whole number and the port must exist on this computer.
    /// </summary>
    private void ButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
    {
      int delayLength;
      // The integer style allows white space before and after the number and a leading sign.
      if (!int.TryParse(textBoxDelayLength.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out delayLength))
      {
        System.Windows.MessageBox.Show(
          UiLocalizationUtilities.Translate(Localization.DelayLengthNotANumberMessage),
          Title,
          System.Windows.MessageBoxButton.OK);
        // The window stays open, and focus goes back to the box that needs correcting.
        textBoxDelayLength.Focus();
      }
      else if (!comPortSettingsControl1.IsInputValid())
      {
        // The port check runs only after the delay has parsed, so the user sees at most one
        // message per click.
        System.Windows.MessageBox.Show(
          UiLocalizationUtilities.Translate(
            Localization.UnableToConnectToPortMessage,
            comPortSettingsControl1.GetComPortNumber().ToString()),
          UiLocalizationUtilities.Translate(Localization.UnableToConnectToPortTitle),
          System.Windows.MessageBoxButton.OK);
      }
      else
      {
        // The caller checks for a true result before it reads the values back from the controls.
        DialogResult = true;
        Hide();
      }
    }

    private void ButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
    {
      // A false result tells the caller to keep its settings as they were.
      DialogResult = false;
      Hide();
    }

    private void ButtonHelpClick(object sender, System.Windows.RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.FrmWsTurnstileControlSettingsHelpId);
    }

    #endregion Methods
  }
}
