namespace Dalladex.Encoder.RfidReaderConfiguration.Ui {
  using System.Runtime.InteropServices;

  using Dalladex.Encoder.Common;
  using Dalladex.Encoder.RfidConfiguration;

  /// <summary>
  /// RFID Reader UI interface.
  /// </summary>
  [Guid("C0C9400B-5C87-44C3-AE4B-38EA2A6D6B1A")]
  [ComVisible(true)]
  public interface IVbRfidReaderConfigurationUi {
    /// <summary>
    /// Displayes the RFID configuration dialog.
    /// </summary>
    /// <param name="printerType"> The printer type to configure. </param>
    /// <param name="vbReaderSettings"> The reader settings to configure. </param>
    /// <returns> True if OK is pressed, false otherwise. </returns>
    bool ShowRfidConfigurationDialog(PrinterType printerType, ref VbRfidReaderConfiguration vbReaderSettings);
  }
}
