namespace Dalladex.Encoder.RfidReaderConfiguration.Ui {
  using System;
  using System.Runtime.InteropServices;

  using Common;
  using RfidConfiguration;

  /// <summary>
  ///   RF ID Reader Configuration.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("F77EC046-0AAC-4E13-A33A-E86B2B631B14")]
  public class VbRfidReaderConfigurationUi : IVbRfidReaderConfigurationUi {
    /// <summary>
    ///   Displays RF ID configuration dialog for Printer.
    /// </summary>
    /// <param name="printerType">
    ///   <para>
    ///     The printer.
    ///   </para>
    /// </param>
    /// <param name="vbReaderSettings">
    ///   Mercury configuration to pass to dialog.
    ///   Resulting reader settings are written into this instance.
    /// </param>
    /// <returns>
    ///   True if OK is pressed and settings sucessfuly configured.
    /// </returns>
    public bool ShowRfidConfigurationDialog(PrinterType printerType, ref VbRfidReaderConfiguration vbReaderSettings) {
      // A local copy of the reference lets the controller replace it without touching the COM
      // object unless OK is chosen.
      RfidReaderSettings settings = vbReaderSettings.ReaderSettings;
      if (!ConfigurationController.DisplayRfidConfigurationForPrinter(printerType, ref settings)) {
        return false;
      }

      // The controller hands back a new object instead of editing the old one, so without this
      // write the COM caller would never see the chosen values.
      vbReaderSettings.ReaderSettings = settings;
      return true;
    }
  }
}
