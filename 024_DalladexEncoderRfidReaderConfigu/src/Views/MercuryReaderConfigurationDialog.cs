namespace Dalladex.Encoder.RfidReaderConfiguration.Ui.Views {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using Dalladex.ComPort;
  using Dalladex.Desktop.Common;
  using Dalladex.Desktop.Common.Views.Templates;
  using Dalladex.Encoder.RfidConfiguration;
  using Dalladex.UiLocalization;
  using SyneRa;

  /// <summary>
  ///   Mercury reader configuration dialog.
  /// </summary>
  public partial class MercuryReaderConfigurationDialog : DialogView {
    /// <summary>
    ///   Initializes a new instance of the <see cref="MercuryReaderConfigurationDialog" /> class.
    /// </summary>
    public MercuryReaderConfigurationDialog() {
      this.InitializeComponent();

      UiLocalizationUtilities.LocalizeForm(this);
      this.Icon = DalladexResources.GetIcon(DalladexResources.Icons.Info);
      ToggleUi();
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="MercuryReaderConfigurationDialog" /> class.
    /// </summary>
    /// <param name="configuration">
    ///   Configuration to display:
    /// </param>
    public MercuryReaderConfigurationDialog(MercuryReaderConfiguration configuration) {
      this.InitializeComponent();
      // Values go in before localization and the enable pass; setting Checked here can raise
      // CheckedChanged, which only calls ToggleUi on controls that already exist.
      this.WriteValuesToUi(configuration);

      UiLocalizationUtilities.LocalizeForm(this);
      this.Icon = DalladexResources.GetIcon(DalladexResources.Icons.Info);
      // Called directly because the designer checks the COM port button before wiring its handler,
      // so no CheckedChanged event sets the initial enabled state.
      ToggleUi();
    }

    /// <summary>
    /// Fetches configuration from Ui. 
    /// </summary>
    /// <returns> Mercury reader configuration from UI. </returns>
    public MercuryReaderConfiguration GetConfiguration() {
      return this.ReadValuesFromUi();
    }

    /// <summary>
    /// Ensure visibility of fields.
    /// </summary>
    private void ToggleUi() {
      // Exactly one input area is enabled, matching whichever radio button is checked.
      this.NetworkAddressText.Enabled = this.NetworkOptionButton.Checked;
      // IsEnabled is the WPF property, since this control is hosted through the ElementHost.
      this.comPortSettingsControl1.IsEnabled = this.ComPortOptionButton.Checked;
    }

    /// <summary>
    /// Write values from configuraiton into Ui.
    /// </summary>
    /// <param name="configuration"> Mercury configuration. </param>
    private void WriteValuesToUi(MercuryReaderConfiguration configuration) {
      // Both buttons are set explicitly so the result does not depend on the designer default of
      // COM port checked.
      this.NetworkOptionButton.Checked = !configuration.UseComPort;
      this.ComPortOptionButton.Checked = configuration.UseComPort;
      this.NetworkAddressText.Text = configuration.NetworkAddress;

      this.comPortSettingsControl1.Parameters = configuration.PortSettings;
    }

    /// <summary>
    /// Read values from ui into a Mercury Configuration.
    /// </summary>
    /// <returns> Mercury reader configuration holding the network address and COM port settings. </returns>
    private MercuryReaderConfiguration ReadValuesFromUi() {
      // Both address and port settings are returned whichever mode is chosen; UseComPort decides
      // which one applies.
      return new MercuryReaderConfiguration {
        NetworkAddress = this.NetworkAddressText.Text,
        PortSettings = this.comPortSettingsControl1.Parameters,
        UseComPort = this.ComPortOptionButton.Checked
      };
    }

    /// <summary>
    /// Handle Com port check changes.
    /// </summary>
    /// <param name="sender"> Radio button Checked. </param>
    /// <param name="e"> Event arguments connected to the event. </param>
    private void ComPortOptionButtonCheckedChanged(object sender, EventArgs e) {
      ToggleUi();
    }

    /// <summary>
    /// Handle network option button checked changes.
    /// </summary>
    /// <param name="sender"> Radio button Checked. </param>
    /// <param name="e"> Event arguments connected to the event. </param>
    private void NetworkOptionButtonCheckedChanged(object sender, EventArgs e) {
      ToggleUi();
    }

    /// <summary>
    /// Display help for this dialog.
    /// </summary>
    /// <param name="sender"> Object sending message. </param>
    /// <param name="e"> Event arguments. </param>
    private void HelperButton_Click(object sender, EventArgs e) {
      DalladexHelp.OpenHelp(HelpContextId.MercuryConfigurationDialog);
    }
  }
}
