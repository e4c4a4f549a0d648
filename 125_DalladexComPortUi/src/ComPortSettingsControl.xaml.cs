/*
 * Shows serial port settings in five combo boxes, and each item keeps its enum value in Tag. The
 * constructor fills the lists and then selects default settings. The Parameters getter reads the
 * selected tags back into a new CommPortSettings, and its setter selects the items that match the
 * given settings.
 */
using System;
using System.Windows.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.ComPort.Ui
{
  /// <summary>
  /// Edits serial port settings: port, baud rate, parity, data bits and stop bits.
  /// </summary>
  public partial class ComPortSettingsControl : UserControl
  {
    public ComPortSettingsControl()
    {
      InitializeComponent();
      // This runs before the items are added, so the walk does not translate the list captions;
      // the parity captions are translated one by one below.
      UiLocalizationUtilities.LocalizeUserControl(this);

      foreach (ComPorts port in Enum.GetValues(typeof(ComPorts)))
      {
        // The caption comes from the enum's numeric value: a member worth 3 shows as COM3.
        ComboPort.Items.Add(new ComboBoxItem { Content = "COM" + (int)port, Tag = port });
      }
      foreach (ComBaudRate baudRate in Enum.GetValues(typeof(ComBaudRate)))
      {
        ComboBaudRate.Items.Add(new ComboBoxItem { Content = ((int)baudRate).ToString(), Tag = baudRate });
      }
      foreach (var parity in Helper.GetEnumDescriptionDictionay<ComParity>())
      {
        ComboParity.Items.Add(new ComboBoxItem { Content = UiLocalizationUtilities.Translate(parity.Key), Tag = parity.Value });
      }
      foreach (ComDataBits dataBits in Enum.GetValues(typeof(ComDataBits)))
      {
        ComboDataBits.Items.Add(new ComboBoxItem { Content = ((int)dataBits).ToString(), Tag = dataBits });
      }
      foreach (var stopBits in Helper.GetEnumDescriptionDictionay<ComStopBits>())
      {
        ComboStopBits.Items.Add(new ComboBoxItem { Content = stopBits.Key, Tag = stopBits.Value });
      }

      // This must come after the filling: Select sets SelectedIndex to 0, which needs items, and
      // the getter casts SelectedItem, which fails while nothing is selected.
      Parameters = new CommPortSettings();
    }

    /// <summary>
    /// The settings shown; a value that no item holds selects the first item.
    /// </summary>
    public CommPortSettings Parameters
    {
      get
      {
        return new CommPortSettings
        {
          PortNumber = GetComPortNumber(),
          BaudRate = (ComBaudRate)GetSelectedTag(ComboBaudRate),
          Parity = (ComParity)GetSelectedTag(ComboParity),
          DataBits = (ComDataBits)GetSelectedTag(ComboDataBits),
          StopBits = (ComStopBits)GetSelectedTag(ComboStopBits)
        };
      }
      set
      {
        var settings = value ?? new CommPortSettings();
        // The tag holds a ComPorts value, and a boxed int never equals a boxed enum, so the number
        // is cast before matching.
        Select(ComboPort, (ComPorts)settings.PortNumber);
        Select(ComboBaudRate, settings.BaudRate);
        Select(ComboParity, settings.Parity);
        Select(ComboDataBits, settings.DataBits);
        Select(ComboStopBits, settings.StopBits);
      }
    }

    public int GetComPortNumber()
    {
      return (int)(ComPorts)GetSelectedTag(ComboPort);
    }

    /// <summary>
    /// The chosen port must exist on this computer.
    /// </summary>
    public bool IsInputValid()
    {
      return ComUtilities.IsPortValid(GetComPortNumber());
    }

    private static object GetSelectedTag(ComboBox comboBox)
    {
      return ((ComboBoxItem)comboBox.SelectedItem).Tag;
    }

    private static void Select(ComboBox comboBox, object value)
    {
      comboBox.SelectedIndex = 0;
      // Every item is checked, so when tags are duplicated the last match stays selected.
      foreach (ComboBoxItem item in comboBox.Items)
      {
        if (item.Tag.Equals(value))
        {
          comboBox.SelectedItem = item;
        }
      }
    }
  }
}
