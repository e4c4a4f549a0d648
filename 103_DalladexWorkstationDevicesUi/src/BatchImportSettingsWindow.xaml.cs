/*
 * Edits batch import settings in a dialog. The parameterless constructor only localizes the window
 * and sets its icon, leaving both combos empty; LoadObjects uses that form. The settings
 * constructor fills the device combo with named scanners and the port combo with every ComPorts
 * value. It then shows or hides the device group based on the portable scanner feature and writes
 * the settings in. The device checkbox enables the device type and port controls together. OK and
 * Cancel set DialogResult and hide the window, and ReadValuesFromUi rebuilds a settings object
 * from the controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.ComPort;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.WorkstationDevices.Ui
{
  /// <summary>
  /// Interaction logic for BatchImportSettingsWindow.xaml
  /// </summary>
  public partial class BatchImportSettingsWindow : Window
  {
    #region Constructors (2)

    public BatchImportSettingsWindow()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);
      Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.AppFile);
    }

    public BatchImportSettingsWindow(BatchImportSettings importSettings) : this()
    {
      // Both combos are filled before WriteValuesToUi, because selecting stored values needs the
      // items to exist.
      FillDeviceTypeCombo();

      foreach (var port in Enum.GetValues(typeof(ComPorts)))
      {
        // Items are ComPorts enum values, and the selection is cast to int when read back.
        ComboPortNumber.Items.Add(port);
      }

      RearrangeUi();
      WriteValuesToUi(importSettings);
    }

    #endregion Constructors

    #region Methods (9)

    // Public Methods (1)

    public BatchImportSettings ReadValuesFromUi()
    {
      var updatedSettings = new BatchImportSettings
      {
        AllowLoadScansFromFile = CheckBoxAllowImportFromFile.IsChecked.GetValueOrDefault(),
        AllowLoadScansFromDevice = CheckBoxAllowImportFromDevice.IsChecked.GetValueOrDefault()
      };

      BatchImportSettings.BatchBarcodeReaderDevices deviceType;
      // If no device item is selected or its tag doesn't parse, deviceType is the zero enum
      // value.
      Enum.TryParse<BatchImportSettings.BatchBarcodeReaderDevices>(
        ComboDeviceType.GetTagFromSelectedItem(), out deviceType);
      updatedSettings.DeviceType = deviceType;
      // This cast needs a selected port; WriteValuesToUi selects one whenever the combo has items.
      updatedSettings.PortNumber = (int)(ComboPortNumber.SelectedItem);
      return updatedSettings;
    }

    // Private Methods (8)

    private void WriteValuesToUi(BatchImportSettings settings)
    {
      CheckBoxAllowImportFromFile.IsChecked = settings.AllowLoadScansFromFile;
      CheckBoxAllowImportFromDevice.IsChecked = settings.AllowLoadScansFromDevice;
      ComboDeviceType.SelectIndexByItemTag(settings.DeviceType.ToString());
      // Casting the stored int to ComPorts lets it equal one of the enum items. A number outside
      // the enum leaves SelectedIndex at -1, so the first port is chosen instead.
      ComboPortNumber.SelectedItem = (ComPorts)settings.PortNumber;
      if (ComboPortNumber.SelectedIndex < 0)
      {
        ComboPortNumber.SelectedIndex = 0;
      }

      // Runs after the checkbox is loaded so the device controls' enablement matches it.
      ToggleUi();
    }

    private void FillDeviceTypeCombo()
    {
      // Clearing first keeps a repeated fill from duplicating items.
      ComboDeviceType.Items.Clear();
      var devices = EnumHelper.GetEnumValues<BatchImportSettings.BatchBarcodeReaderDevices>();
      foreach (var device in devices)
      {
        // A device becomes an item only if it has a non-empty name. GetBatchImportScannerName
        // returns one only for Opticon2001, so every other value is skipped.
        var scannerName = Localization.GetBatchImportScannerName(device);
        if (!String.IsNullOrEmpty(scannerName))
        {
          var item = new ComboBoxItem
          {
            Content = scannerName,
            Tag = device
          };
          ComboDeviceType.Items.Add(item);
        }
      }
    }

    private void RearrangeUi()
    {
      // Without the portable scanner feature the whole device-import group is collapsed and the
      // file-only description is shown.
      if (Features.Instance().AllowPortableScanner())
      {
        TextBlockDescription.Text =
          UiLocalizationUtilities.Translate(Localization.BatchImportDescriptionWithScanner);
        GridImportFromDevice.Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        TextBlockDescription.Text =
          UiLocalizationUtilities.Translate(Localization.BatchImportDescriptionWithoutScanner);
        GridImportFromDevice.Visibility = System.Windows.Visibility.Collapsed;
      }
    }

    private void ToggleUi()
    {
      // The device type and port controls all follow this checkbox, and an indeterminate state
      // counts as unchecked.
      TextBlockDeviceType.IsEnabled = CheckBoxAllowImportFromDevice.IsChecked.GetValueOrDefault();
      ComboDeviceType.IsEnabled = TextBlockDeviceType.IsEnabled;
      TextBlockPortNumber.IsEnabled = TextBlockDeviceType.IsEnabled;
      ComboPortNumber.IsEnabled = TextBlockPortNumber.IsEnabled;
    }

    private void CheckBoxAllowImportFromDeviceClick(object sender, RoutedEventArgs e)
    {
      ToggleUi();
    }

    private void ButtonOkClick(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
      Hide();
    }

    private void ButtonCancelClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Hide();
    }

    private void ButtonHelpClick(object sender, RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.SettingsBatchImportWpfWindow);
    }

    #endregion Methods
  }
}
