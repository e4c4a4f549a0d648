namespace Dalladex.Encoder.RfidReaderConfiguration.Ui {
  using SyneRa;
  using Dalladex.Encoder.Common;
  using Dalladex.Encoder.RfidConfiguration;
  using Dalladex.Encoder.RfidReaderConfiguration.Ui.Views;

  /// <summary>
  ///   Used to control the object model for the Rfid Reader Configuration Ui.
  /// </summary>
  public static class ConfigurationController  {
    /// <summary>
    ///   Display RFID Configuration for Printer.
    /// </summary>
    /// <param name="printer">
    ///   <para>
    ///     Printer type to get Rfid configuration for.
    ///   </para>
    /// </param>
    /// <param name="settings">
    ///   <para>
    ///     The settings.
    ///   </para>
    /// </param>
    public static bool DisplayRfidConfigurationForPrinter(PrinterType printer, ref RfidReaderSettings settings) {
      // Only the Mercury XPi RFID printer has a dialog here; any other printer type returns false
      // and leaves settings as passed.
      if (printer == PrinterType.Prima4) {
        // The cast throws if settings holds a reader settings type other than
        // MercuryReaderConfiguration.
        var mercuryConfiguration = (MercuryReaderConfiguration)settings;
        if (!ShowMercuryReaderConfigurationDialog(ref mercuryConfiguration)) {
          return false;
        }
        // Reached only after OK, so a cancelled dialog never replaces the caller's settings.
        settings = mercuryConfiguration.DeepClone();
        return true;
      }

      return false;
    }

    /// <summary>
    ///   Displays dialog to configure mercury settings used for flexing XPi RFID printers.
    /// </summary>
    /// <param name="settings">
    ///   Mercury reader configuration settings.
    /// </param>
    /// <returns>
    ///   True if OK is selected, false otherwise.
    /// </returns>
    public static bool ShowMercuryReaderConfigurationDialog(ref MercuryReaderConfiguration settings) {
      //
      // Create Settings Panel.
      //
      var configDialog = new MercuryReaderConfigurationDialog(settings);

      //
      // Display and Return
      //
      if (configDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        // The caller's reference is replaced by a new object read from the controls; on cancel it
        // keeps the instance passed in.
        settings = configDialog.GetConfiguration();
        return true;
      }

      return false;
    }
  }
}
