/*
 * COM callers see only the members of IVbWorkstationDevicesUis, because ClassInterfaceType.None
 * generates no class interface. Each Show method follows the same steps: build the window from the
 * settings held in the structure, show it modally, and on acceptance read the values back before
 * closing the window. Any exception goes to HandleException and comes back as false, so nothing is
 * thrown across the COM boundary.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.WorkstationDevices.Ui
{
  /// <summary>
  /// Opens the workstation device settings windows for VB6. Each window starts from the settings passed in; on OK
  /// the edited values are written back into them and true is returned, on Cancel they stay as they were.
  /// </summary>
  [Guid("5AAD790B-DF65-4BCE-875F-AD7F26F5C583")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class VbWorkstationDevicesUis : IVbWorkstationDevicesUis
  {
    public bool ShowTurnstileConfigurationWindow(ref VbTurnstileConfiguration vbConfiguration)
    {
      try
      {
        var window = new TurnstileConfigurationWindow(vbConfiguration.GetConfiguration());
        // ShowDialog returns a nullable bool, and both false and null count as not accepted.
        if (window.ShowDialog() != true)
        {
          return false;
        }

        // The values are read before Close, while the window's controls still hold them.
        vbConfiguration.SetConfiguration(window.ReadValuesFromUi());
        window.Close();
        return true;
      }
      catch (Exception e)
      {
        // After the exception is handled, the caller gets the same false as for a cancelled
        // window.
        e.HandleException();
        return false;
      }
    }

    public bool ShowBackgroundScanSettingsWindow(ref VbBackgroundScannerSettings vbSettings)
    {
      try
      {
        var window = new BackgroundScannerSettingsWindow(vbSettings.GetScannerSettings());
        if (window.ShowDialog() != true)
        {
          return false;
        }

        vbSettings.SetScannerSettings(window.ReadValuesFromUi());
        window.Close();
        return true;
      }
      catch (Exception e)
      {
        e.HandleException();
        return false;
      }
    }

    public bool ShowBatchImportSettingsWindow(ref VbBatchImportSettings vbSettings)
    {
      try
      {
        var window = new BatchImportSettingsWindow(vbSettings.GetSettings());
        if (window.ShowDialog() != true)
        {
          return false;
        }

        vbSettings.SetSettings(window.ReadValuesFromUi());
        window.Close();
        return true;
      }
      catch (Exception e)
      {
        e.HandleException();
        return false;
      }
    }

    public string GetBatchImportScannerName(BatchImportSettings.BatchBarcodeReaderDevices device)
    {
      return Localization.GetBatchImportScannerName(device);
    }
  }
}
