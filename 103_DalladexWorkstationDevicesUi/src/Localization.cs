using System;
using System.Collections.Generic;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.WorkstationDevices.Ui
{
  // Holder of this project's translatable strings
  public static class Localization
  {
    #region Shared Strings

    public const string LcdBackButtonCaption = "Back";
    public const string LcdNextButtonCaption = "Next";
    public const string LcdClearButtonCaption = "Clear";
    public const string LcdDoneButtonCaption = "Done";
    public const string UnableToParseNdaString = "Unable to parse Visit Agreement text, see dalladex.log for more information";
    public const string ParsingErrorTitle = "Error Generating Visit Agreement";

    #endregion Shared Strings

    #region Strings that only show on Navigation

    #region BatchImportSettingsWindow

    internal const string BatchBarcodeScannerOpticon2001 = "Opticon 2001";

    internal const string BatchImportDescriptionWithScanner = "Multiple record IDs can be loaded from a file or compatible barcode scanner. Configure the options below.";

    internal const string BatchImportDescriptionWithoutScanner = "Multiple record IDs can be loaded from a file. Configure the options below.";
    #endregion BatchImportSettingsWindow

    #region BackgroundScannerSettingsWindow

    /// <summary>
    /// The single &lt;ST&gt; placeholder receives the COM port number.
    /// </summary>
    public const string UnableToConnectToPortMessage = "Unable to connect to the device on serial port COM <ST>. Check that the device is plugged in and verify the settings.";
    public const string UnableToConnectToPortTitle = "Serial Port Connection Error";

    /// <summary>
    /// The four &lt;ST&gt; placeholders are filled in this order: check-in, check-out, checked-in
    /// and checked-out texts for the product.
    /// </summary>
    public const string BackgroundScanWindowDescription = "The background scan feature will continuously monitor keystrokes and a configured COM port for activity. When a scan occurs, the <ST> or <ST> event will be processed in the background, based on current status.<NL>For example, if the person is currently <ST> when the scan occurs, they will be <ST>.";

    #endregion BackgroundScannerSettingsWindow

    #region TurnstileConfigurationWindow

    internal const string DelayLengthNotANumberMessage = "The delay length must be a whole number.";

    #endregion TurnstileConfigurationWindow

    #endregion Strings that only show on Navigation

    #region Class Methods

    /// <summary>
    /// Retrieves the name of a barcode scanner, given its enum value
    /// </summary>
    public static String GetBatchImportScannerName(BatchImportSettings.BatchBarcodeReaderDevices device)
    {
      // Someday perhaps we will support more than one scanner and this
      // method will assist in providing a finite list of options
      switch (device)
      {
        // Only Opticon2001 has a name; every other value gets an empty string, which keeps it out
        // of the device combo.
        case BatchImportSettings.BatchBarcodeReaderDevices.Opticon2001:
          return BatchBarcodeScannerOpticon2001;
        default:
          return String.Empty;
      }
    }

    /// <summary>
    /// Marks all captions in this assembly as candidates for translation.
    /// </summary>
    public static List<String> GetProjectCaptions()
    {
      // Any new caption constant must be added here as well, or it is not offered for translation.
      return new List<String>
             {
               LcdBackButtonCaption,
               LcdNextButtonCaption,
               LcdClearButtonCaption,
               LcdDoneButtonCaption,
               UnableToParseNdaString,
               ParsingErrorTitle,
               BatchBarcodeScannerOpticon2001,
               BatchImportDescriptionWithScanner,
               BatchImportDescriptionWithoutScanner,
               UnableToConnectToPortMessage,
               UnableToConnectToPortTitle,
               BackgroundScanWindowDescription,
               DelayLengthNotANumberMessage
             };
    }

    /// <summary>
    /// Loads objects in the assembly, used to get the window titles into the localization
    /// dictionary.
    /// </summary>
    public static void LoadObjects()
    {
      // Create types we need to get into the translation dictionary
      new BackgroundScannerSettingsWindow();
      // Each constructor calls LocalizeWindow, and creating the windows here is what brings their
      // titles into the translation dictionary.
      new BatchImportSettingsWindow();
      new TurnstileConfigurationWindow();
    }
    #endregion Class Methods
  }
}
