/*
 * Edits an encoder device's connection settings and its ordered list of smart commands. The
 * constructor loads the reader list and the encoder's share mode and protocol into three combo
 * boxes. It then builds one row per command in the list panel: a link label that opens the
 * command's properties and an X button that deletes it. The handlers look up commands by the table
 * row of the clicked control, so they rely on row n holding element n of _smartCommandList.
 * ReadValuesFromUI copies the combo selections back into _encoder, and it runs before every
 * properties dialog opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Devices;
using Dalladex.Encoder.ExtensionMethods;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommandControls;

namespace Dalladex.Encoder.Application
{
    public partial class SmartCommandListForm : PropertiesDialog
    {
        /// <summary>
        /// Shown when no reader is found and no name is stored; ReadValuesFromUI turns it back into
        /// an empty encoder name.
        /// </summary>
        private const string NoDeviceFound = "No Device Found - Check Connection";
        /// <summary>
        /// Appended to a stored name that is not among the current readers; a selection containing
        /// it leaves _encoder.Name unchanged.
        /// </summary>
        private const string DeviceNotConnected = " [Not Connected]";
        private Log Log { get; set; }
        private readonly SmartCommandList _smartCommandList;
        private readonly EncoderDevice _encoder;
        /// <summary>
        /// Passed unchanged to every SmartCommandPropertiesDialog this form opens.
        /// </summary>
        private readonly Dictionary<string,string> _recordFieldNameValueList;

        public SmartCommandListForm(Log log, SmartCommandList smartCommandList, EncoderDevice  encoder, Dictionary<string,string> recordFieldNameValueList)
        {
            // Must run first, because the steps below use the controls it creates.
            InitializeComponent();
            _smartCommandList = smartCommandList;
            _encoder = encoder;
            _recordFieldNameValueList = recordFieldNameValueList;
            Log = log;
            WriteValuesToEncoderUI();
            // Fixed widths of 300 and 30 replace the designer's 85/15 percent split.
            tableLayoutPanelList.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, 300);
            tableLayoutPanelList.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 30);
            tableLayoutPanelList.HorizontalScroll.Enabled = false;
            tableLayoutPanelList.VerticalScroll.Enabled = true;
            // Row 0 holds the designer's template label and X button. This call works on that row
            // before any command rows are added, while AddCommandToUi still reads sizes from those
            // template controls.
            tableLayoutPanelList.RemoveRow(0);
            FillUiWithList();
        }

        private void ButtonAddCommandClick(object sender, EventArgs e)
        {
            // A new command starts as MccGetData; it is added to the list and the UI only if the
            // dialog returns true.
            SmartCommand newSmartCommand = new MccGetData();
            if (ShowSmartCommandPropertiesDialog(ref newSmartCommand))
            {
                _smartCommandList.Add(newSmartCommand);
                AddCommandToUi(newSmartCommand);
            }
            // Brings this form back to the front after the modal dialog closes.
            Activate();
        }

        private void XButtonClick(object sender, EventArgs e)
        {
            // The table row of the clicked X button doubles as the list index, so the same index
            // is removed from both.
            int row = tableLayoutPanelList.GetRow((Control)sender);
            _smartCommandList.RemoveAt(row);
            tableLayoutPanelList.RemoveRow(row);
        }

        private void CommandLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int row = tableLayoutPanelList.GetRow((Control)sender);
            SmartCommand smartCommand = (SmartCommand)_smartCommandList[row];
            // The edited command is stored only when the dialog returns true; on cancel or a null
            // result the list entry stays as it was.
            if (ShowSmartCommandPropertiesDialog(ref smartCommand))
            {
                _smartCommandList[row] = smartCommand;
            }
            Activate();
        }

        private bool ShowSmartCommandPropertiesDialog(ref SmartCommand smartCommand)
        {
            bool updateSmartCommand = false;
            // Pushes the current combo selections into _encoder before the dialog opens.
            ReadValuesFromUI();
            using (var dialog = new SmartCommandPropertiesDialog(smartCommand,_recordFieldNameValueList) { Icon = Icon})
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // ReadUi may return null; that counts as no change, and because callers store
                    // the ref value only on true, a null never enters the list.
                    smartCommand = dialog.ReadUi();
                    updateSmartCommand = smartCommand != null;
                }
            }
            return updateSmartCommand;
        }

        private void AddCommandToUi(SmartCommand smartCommand)
        {
            // Size, padding and margin are copied from the designer's template label so new rows
            // match it.
            var newLabel = new LinkLabel
            {
                Size = new System.Drawing.Size(labelCommand.Size.Width, labelCommand.Size.Height),
                Padding = new Padding(labelCommand.Padding.All),
                Margin = new Padding(labelCommand.Margin.All),
                Text = smartCommand.GetCommandName()
            };

            var newButton = new Button
            {
                Size = new System.Drawing.Size(buttonDeleteCommand.Width,buttonDeleteCommand.Height),
                AutoSize = buttonDeleteCommand.AutoSize,
                AutoSizeMode = buttonDeleteCommand.AutoSizeMode,
                Text = "X"
            };

            newLabel.LinkClicked += CommandLabelLinkClicked;
            newButton.Click+=XButtonClick;
            // Each command gets a 30 pixel row. RowCount grows by one and both controls go into
            // the last row; for example, from RowCount 3 the pair lands in row 3.
            tableLayoutPanelList.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            tableLayoutPanelList.RowCount += 1;
            tableLayoutPanelList.Controls.Add(newLabel, 0, tableLayoutPanelList.RowCount - 1);
            tableLayoutPanelList.Controls.Add(newButton, 1, tableLayoutPanelList.RowCount - 1);
            tableLayoutPanelList.HorizontalScroll.Visible = false;
            tableLayoutPanelList.VerticalScroll.Visible = true;
        }

        private void FillUiWithList()
        {
            foreach (SmartCommand smartCommand in _smartCommandList) { AddCommandToUi(smartCommand); }
        }

        private void WriteValuesToEncoderUI()
        {
            FillEncoderBox();
            FillShareMode();
            FillProtocolType();
        }

        private void FillEncoderBox()
        {
            comboBoxEncoder.Items.Clear();
            try
            {
                var smartCardManager = new SmartCardManager();
                // An exception from listing readers is logged and the method falls through to the
                // selection logic with whatever items were added.
                var readerNames = smartCardManager.ListReaders();
                foreach (var reader in readerNames)
                {
                    comboBoxEncoder.Items.Add(reader);
                }
            }
            catch (Exception e)
            {
                Log.RecordMessage("SmartCommandListForm::FillEncoderBox ", LogBase.MessageType.Error);
                Log.RecordMessage(e, LogBase.MessageType.Error);
            }
            // Example: a stored name "ReaderA" that is in the list is selected. If it is missing,
            // "ReaderA [Not Connected]" is added and selected. With no stored name, the first
            // reader is selected, or NoDeviceFound when the list is empty.
            if (!String.IsNullOrEmpty(_encoder.Name) && comboBoxEncoder.Items.Contains(_encoder.Name))
            {
                comboBoxEncoder.SelectedIndex = comboBoxEncoder.Items.IndexOf(_encoder.Name);
            }
            else if (!String.IsNullOrEmpty(_encoder.Name))
            {
                //device connection setting did not find a reader that matched list of readers
                var notConnectedDeviceName = _encoder.Name + DeviceNotConnected;
                comboBoxEncoder.Items.Add(notConnectedDeviceName);
                comboBoxEncoder.SelectedIndex = comboBoxEncoder.Items.IndexOf(notConnectedDeviceName);
            }

            else
            {
                if (comboBoxEncoder.Items.Count < 1)
                {
                    comboBoxEncoder.Items.Add(NoDeviceFound);
                }
                comboBoxEncoder.SelectedIndex = 0;
            }
        }

        private void FillShareMode()
        {
            comboBoxShareMode.Items.Clear();
            comboBoxShareMode.Items.Add("Shared");
            comboBoxShareMode.Items.Add("Exclusive");
            comboBoxShareMode.Items.Add("Direct");
            // Item order must match the switch in ReadValuesFromUI; any mode other than Shared or
            // Direct selects Exclusive.
            switch (_encoder.CardShareMode)
            {
                case Pcsc.CardShareMode.Shared:
                    comboBoxShareMode.SelectedIndex = 0;
                    break;
                case Pcsc.CardShareMode.Direct:
                    comboBoxShareMode.SelectedIndex = 2;
                    break;
                default:
                    comboBoxShareMode.SelectedIndex = 1;
                    break;
            }
        }

        private void FillProtocolType()
        {
            comboBoxProtocolType.Items.Clear();
            comboBoxProtocolType.Items.Add("T0");
            comboBoxProtocolType.Items.Add("T1");
            comboBoxProtocolType.Items.Add("T0 | T1");
            // Any protocol value other than exactly T0 or T1, including their combination, selects
            // "T0 | T1".
            switch (_encoder.CardProtocol)
            {
                case Pcsc.CardProtocol.T0:
                    comboBoxProtocolType.SelectedIndex = 0;
                    break;
                case Pcsc.CardProtocol.T1:
                    comboBoxProtocolType.SelectedIndex = 1;
                    break;
                default:
                    comboBoxProtocolType.SelectedIndex = 2;
                    break;
            }
        }

        private void TableLayoutPanelListResize(object sender, EventArgs e)
        {
            // Runs on each resize of the list panel and sets the visibility of its two scroll bars
            // through handle-level calls.
            SystemUtils.ShowScrollBar(tableLayoutPanelList.Handle, 0, false);
            SystemUtils.ShowScrollBar(tableLayoutPanelList.Handle, 1, true);
        }

        protected override bool ReadValuesFromUI()
        {
            // Text of the selected item. The NoDeviceFound sentinel clears the name, and a "[Not
            // Connected]" entry keeps the stored name. Any other text becomes the reader name.
            string selectedString = comboBoxEncoder.Text;
            if (selectedString == NoDeviceFound)
            {
                _encoder.Name = "";
            }
            else if (!selectedString.Contains(DeviceNotConnected))
            {
                _encoder.Name = selectedString;
            }

            // Index order mirrors FillShareMode; with no selection (index -1) no case matches and
            // the mode is left unchanged.
            switch (comboBoxShareMode.SelectedIndex)
            {
                case 0:
                    _encoder.CardShareMode = Pcsc.CardShareMode.Shared;
                    break;
                case 1:
                    _encoder.CardShareMode = Pcsc.CardShareMode.Exclusive;
                    break;
                case 2:
                    _encoder.CardShareMode = Pcsc.CardShareMode.Direct;
                    break;
            }

            // Index order mirrors FillProtocolType; index 2 stores the bitwise OR of T0 and T1.
            switch (comboBoxProtocolType.SelectedIndex)
            {
                case 0:
                    _encoder.CardProtocol = Pcsc.CardProtocol.T0;
                    break;
                case 1:
                    _encoder.CardProtocol = Pcsc.CardProtocol.T1;
                    break;
                case 2:
                    _encoder.CardProtocol = Pcsc.CardProtocol.T0 | Pcsc.CardProtocol.T1;
                    break;
            }
            // Returns true whatever was selected.
            return true;
        }

        protected override void LinkLabelHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the help file in the assembly's directory at the configuration page; any
                // exception is caught and ignored, so a failure shows nothing.
                Help.ShowHelp(comboBoxEncoder,
                              "file://" + SystemUtils.AssemblyDirectory() + "\\DalladexEncoderHelp.chm",
                              "configuration.htm");
            }
            catch (Exception)
            {
            }
        }

    }
}
