/*
 * Edits an encoder's reader settings and one of three command lists in a WPF window: APDU
 * smart-card commands, DESFire commands or certificate requests. The constructor takes the lists
 * and the encoder object and fills every combo box from them. Setting _initialized at the end of
 * FillCardFamilyBox turns on the selection-change handlers. The add, insert, edit and delete links
 * open a properties dialog, change the list for the selected command type in place, and rebuild
 * the list box through FillCommandList. ReadValuesFromEncoderUi copies the combo box choices back
 * into the encoder before each properties dialog and when OK is pressed, and changing the command
 * type or card family clears the APDU list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using Dalladex.Encoder.ActiveDirectoryCertificateServices;
using Dalladex.Encoder.ActiveDirectoryCertificateServices.Ui;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Devices;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using static Dalladex.Encoder.PCSC.Pcsc;
using Dalladex.Encoder.SmartCommand;
using Control = System.Windows.Controls.Control;
using DESFireCommand = Dalladex.Encoder.MifareCommands.DESFireCommand;
using File = System.IO.File;
using MouseButtonEventHandler = System.Windows.Input.MouseButtonEventHandler;
using RoutedEventHandler = System.Windows.RoutedEventHandler;

namespace Dalladex.Encoder.Application
{
    /// <summary>
    /// Interaction logic for DalladexEncoderSettings.xaml
    /// </summary>
    public partial class DalladexEncoderSettings : Window
    {
        /// <summary>
        /// The APDU, DESFire and certificate-request lists are supplied by the caller and edited in
        /// place, so each insert, replace or delete changes the caller's objects directly.
        /// </summary>
        private readonly SmartCommandList _apduCommandList;
        /// <summary>
        /// Catalog of prototype DESFire commands used to seed new commands and to fill the DESFire
        /// dialog; InitDesFireCommands sets it to null unless the command type combo currently
        /// shows DESFire.
        /// </summary>
        private DesFireCommandList _allDesfireCommands;
        private readonly DesFireCommandList _encoderCommandList;
        private readonly AdcsCommandList _adcsCommandList;
        private readonly EncoderDevice _encoder;
        /// <summary>
        /// Record field names and values handed to every properties dialog; the certificate dialog
        /// receives only the keys.
        /// </summary>
        private readonly Dictionary<string, string> _recordFieldNameValueList;
        /// <summary>
        /// Card family currently in effect, kept so ComboBoxCardFamilySelectionChanged can tell a
        /// real family change from a repeated selection.
        /// </summary>
        private int _selectedCardFamily;
        /// <summary>
        /// Stays false while the card family combo is being refilled, so the two selection handlers
        /// return early and do not clear the list in response to programmatic changes.
        /// </summary>
        private bool _initialized;

        public ApplicationData.CommandTypes CommandType { get; private set; }

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public DalladexEncoderSettings()
        {
            // The window is localized after InitializeComponent because the controls it translates
            // exist only after that call.
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.APPICON);
        }

        public DalladexEncoderSettings(
            SmartCommandList apduCommandList,
            DesFireCommandList encoderCommandList,
            AdcsCommandList adcsCommandList,
            EncoderDevice encoder,
            ApplicationData.CommandTypes commandType,
            Dictionary<string, string> recordFieldNameValueList,
            bool disableEncoderLocationCheckbox,
            bool isEncoderInsidePrinter)
            : this()
        {
            // Runs before the fields are assigned, so _apduCommandList is still null here;
            // ClearList's null check covers this, and it only empties the list box and resets the
            // DESFire catalog.
            ClearList();

            _apduCommandList = apduCommandList;
            _encoderCommandList = encoderCommandList;
            _adcsCommandList = adcsCommandList;
            _encoder = encoder;
            _recordFieldNameValueList = recordFieldNameValueList;
            CommandType = commandType;

            // The family of the first APDU command becomes the starting family, so the card family
            // combo opens on the family the existing commands were built for.
            if (_apduCommandList.Count > 0)
            {
                SmartCommand.SmartCommand cmd = (SmartCommand.SmartCommand)_apduCommandList[0];
                _selectedCardFamily = cmd.GetFamily();
            }

            // Order matters: the combos must be filled before the toggles read them, and
            // InitDesFireCommands runs last because it depends on the command type combo that
            // WriteValuesToEncoderUi has just filled.
            WriteValuesToEncoderUi(disableEncoderLocationCheckbox, isEncoderInsidePrinter);
            ToggleEncoderStationUi();
            ToggleCardFamilyUi();
            AdjustSecureCommunicationVisibility();
            InitDesFireCommands();
        }

        private bool AddApduCommand(int newRowIndex)
        {
            // The new command is created for the family chosen in the card family combo, and the
            // same family is passed to the dialog.
            SmartCommand.SmartCommand smartCommand = ObjectBroker.ObjectBroker.CreateSmartCommand(
                new SmartCommandCommandType
                {
                    Family = GetSelectedFamilyFromUi()
                });

            // A cancelled dialog, or one whose ReadUi returns null, leaves the list unchanged and
            // reports false, so AddCommand leaves the selection where it was.
            if (!ShowApduCommandPropertiesDialog(ref smartCommand, GetSelectedFamilyFromUi()))
            {
                return false;
            }

            _apduCommandList.Insert(newRowIndex, smartCommand);
            FillCommandList();
            return true;
        }

        private bool AddDesFireCommand(int newRowIndex)
        {
            // Element 1 of the prototype catalog is deep-cloned, so later edits to the new command
            // do not change the catalog; this needs _allDesfireCommands to be non-null, which
            // holds only while DESFire is the selected command type.
            EncoderCommand smartCommand = _allDesfireCommands.Commands[1].DeepClone();

            if (!ShowDesFireCommandPropertiesDialog(ref smartCommand))
            {
                return false;
            }

            _encoderCommandList.Commands.Insert(newRowIndex, smartCommand);
            FillCommandList();
            return true;
        }
        
        private bool AddActiveDirectoryCertificateServicesCommand(int newRowIndex)
        {
            // A new certificate request starts from default values; the dialog decides what it
            // contains before it is inserted.
            CertificateRequestCommand command = new CertificateRequestCommand();

            if (!ShowCertificateRequestCommandPropertiesDialog(ref command))
            {
                return false;
            }

            _adcsCommandList.Insert(newRowIndex, command);
            FillCommandList();
            return true;
        }
        
        private void AddCommand(int newRowIndex)
        {
            //bounds checking
            newRowIndex = Math.Max(0, newRowIndex);
            newRowIndex = Math.Min(newRowIndex, commandListBox.Items.Count);

            bool added = false;
            // Dispatches on the type shown in the combo, not on CommandType; the two stay in step
            // because ComboBoxCommandTypeSelectionChanged updates CommandType whenever the combo
            // changes after initialization.
            switch (GetSelectedCommandType())
            {
                case ApplicationData.CommandTypes.Apdu:
                    added = AddApduCommand(newRowIndex);
                    break;

                case ApplicationData.CommandTypes.DesFire:
                    added = AddDesFireCommand(newRowIndex);
                    break;

                case ApplicationData.CommandTypes.ActiveDirectoryCertificateServices:
                    added = AddActiveDirectoryCertificateServicesCommand(newRowIndex);
                    break;
            }

            if (added)
            {
                // FillCommandList has already rebuilt the list box, so the new row exists at this
                // index and can be selected.
                commandListBox.SelectedIndex = newRowIndex;
            }

            // Brings this window back to the front after the modal properties dialog closes.
            Activate();
        }

        /// <summary>
        /// Empties the list box and the APDU list, then reloads or drops the DESFire catalog to
        /// match the command type combo; the DESFire and certificate lists are not touched here.
        /// </summary>
        private void ClearList()
        {
            commandListBox.Items.Clear();
            if (_apduCommandList != null)
            {
                _apduCommandList.Clear();
            }
            InitDesFireCommands();
        }

        private bool ShowApduCommandPropertiesDialog(ref SmartCommand.SmartCommand smartCommand, int family)
        {
            bool retValue = false;

            // Copies the current encoder settings from the UI into the shared encoder object
            // before the dialog opens.
            ReadValuesFromEncoderUi();
            using (SmartCommandPropertiesDialog dialog = new SmartCommandPropertiesDialog(smartCommand, _recordFieldNameValueList, family))
            {
                // The APDU and DESFire dialogs are Windows Forms dialogs compared with
                // DialogResult.OK, while the certificate dialog is a WPF window whose ShowDialog
                // returns a nullable bool.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    smartCommand = dialog.ReadUi();
                    retValue = smartCommand != null;
                }
            }

            return retValue;
        }

        private bool ShowDesFireCommandPropertiesDialog(ref EncoderCommand smartCommand)
        {
            bool retValue = false;

            ReadValuesFromEncoderUi();
            // The DESFire dialog receives the whole prototype catalog along with the command being
            // edited.
            using (DesFireCommandPropertiesDialog dialog = new DesFireCommandPropertiesDialog(_allDesfireCommands.Commands, smartCommand, _recordFieldNameValueList))
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    smartCommand = dialog.ReadUi();
                    retValue = smartCommand != null;
                }
            }

            return retValue;
        }
        
        private bool ShowCertificateRequestCommandPropertiesDialog(ref CertificateRequestCommand command)
        {
            bool retValue = false;

            ReadValuesFromEncoderUi();
            
            CertificateRequestCommandProperties dialog =
                new CertificateRequestCommandProperties(command, _recordFieldNameValueList.Keys);
            
            // Only an explicit true counts as acceptance; false or null leave the command
            // unchanged.
            if (dialog.ShowDialog() == true)
            {
                command = dialog.ReadUi();
                retValue = command != null;
            }
            
            return retValue;
        }
        
        private void FillCommandList()
        {
            // Rebuilds the list box from the list that matches CommandType. APDU and certificate
            // entries show their translated command names, and DESFire entries show their Name.
            commandListBox.Items.Clear();
            switch (CommandType)
            {
                case ApplicationData.CommandTypes.Apdu:
                    foreach (SmartCommand.SmartCommand command in _apduCommandList)
                    {
                        commandListBox.Items.Add(command.GetCommandName().Translate());
                    }
                    break;

                case ApplicationData.CommandTypes.DesFire:
                    foreach (EncoderCommand command in _encoderCommandList.Commands)
                    {
                        commandListBox.Items.Add(command.Name);
                    }
                    break;
                
                case ApplicationData.CommandTypes.ActiveDirectoryCertificateServices:
                    foreach (AdcsCommand command in _adcsCommandList)
                    {
                        commandListBox.Items.Add(command.GetCommandName().Translate());
                    }
                    break;
            }

            // Clearing the items resets SelectedIndex to -1, so after each rebuild the first row
            // is selected whenever the list is not empty.
            if ((commandListBox.Items.Count > 0) && (commandListBox.SelectedIndex < 0))
            {
                commandListBox.SelectedIndex = 0;
            }

            // Updates which of the add, insert, edit and delete links are visible for the new item
            // count.
            ToggleCommandListLinks();
        }

        private void WriteValuesToEncoderUi(bool disableEncoderLocationCheckbox, bool isEncoderInsidePrinter)
        {
            FillEncoderBox();

            //set the checkbox and disable it, if the client requires it
            if (disableEncoderLocationCheckbox)
            {
                encoderInPrinterCheckBox.IsEnabled = false;
                encoderInPrinterCheckBox.IsChecked = isEncoderInsidePrinter;
            }
            else
            {
                encoderInPrinterCheckBox.IsChecked = _encoder.IsEncoderInPrinter;
            }
            
            // Each Fill method puts its items in the same order that ReadValuesFromEncoderUi reads
            // back by index, so item positions and the index switches must be changed together.
            FillStationCombo();
            FillShareMode();
            FillProtocolType();
            FillCommandTypeBox();
            FillCardFamilyBox();
            FilliClassSecureCommunciationBox();
            FillCommandList();
        }

        private void FillEncoderBox()
        {
            encoderComboBox.Items.Clear();

            // Reader enumeration failures are passed to HandleException and do not stop the window
            // from opening; the combo then holds only what the code below adds.
            try
            {
                SmartCardManager manager = new SmartCardManager();
                IEnumerable<String> readers;
                readers = manager.ListReaders();

                foreach (string reader in readers)
                {
                    encoderComboBox.Items.Add(reader);
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }

            // The stored reader is selected if it is connected. A stored reader that is not found
            // is added with a translated "[Not Connected]" suffix, which ReadValuesFromEncoderUi
            // recognizes so the stored name is kept. With no stored name, a placeholder is added
            // if no readers were found.
            if (!string.IsNullOrEmpty(_encoder.Name) && encoderComboBox.Items.Contains(_encoder.Name))
            {
                encoderComboBox.SelectedIndex = encoderComboBox.Items.IndexOf(_encoder.Name);
            }
            else if (!string.IsNullOrEmpty(_encoder.Name))
            {
                string reader = _encoder.Name + " [Not Connected]".Translate();
                encoderComboBox.Items.Add(reader);
                encoderComboBox.SelectedIndex = encoderComboBox.Items.IndexOf(reader);
            }
            else
            {
                if (encoderComboBox.Items.Count < 1)
                {
                    encoderComboBox.Items.Add("No Device Found - Check Connection".Translate());
                }

                encoderComboBox.SelectedIndex = 0;
            }
        }

        private void FillStationCombo()
        {
            stationComboBox.Items.Add("MIFARE Card".Translate());
            stationComboBox.Items.Add("Proximity Card".Translate());
            stationComboBox.Items.Add("iClass Card".Translate());
            stationComboBox.Items.Add("Smart Card".Translate());
            stationComboBox.Items.Add("Custom Encoder".Translate());

            // Station values are mapped to combo positions 0 to 4, and any value not listed falls
            // back to MIFARE at index 0.
            switch (_encoder.Station)
            {
                case EncoderStation.Mifare:
                    stationComboBox.SelectedIndex = 0;
                    break;

                case EncoderStation.ProximityCard:
                    stationComboBox.SelectedIndex = 1;
                    break;

                case EncoderStation.iClass:
                    stationComboBox.SelectedIndex = 2;
                    break;

                case EncoderStation.SmartCard:
                    stationComboBox.SelectedIndex = 3;
                    break;

                case EncoderStation.CustomEncoder:
                    stationComboBox.SelectedIndex = 4;
                    break;

                default:
                    stationComboBox.SelectedIndex = 0;
                    break;
            }
        }

        private void FillShareMode()
        {
            shareModeComboBox.Items.Clear();
            shareModeComboBox.Items.Add("Shared".Translate());
            shareModeComboBox.Items.Add("Exclusive".Translate());
            shareModeComboBox.Items.Add("Direct".Translate());

            // Any share mode other than Shared or Direct, including Exclusive, selects index 1
            // (Exclusive).
            switch (_encoder.CardShareMode)
            {
                case CardShareMode.Shared:
                    shareModeComboBox.SelectedIndex = 0;
                    break;

                case CardShareMode.Direct:
                    shareModeComboBox.SelectedIndex = 2;
                    break;

                default:
                    shareModeComboBox.SelectedIndex = 1;
                    break;
            }
        }

        private void FillProtocolType()
        {
            protocolTypeComboBox.Items.Clear();
            protocolTypeComboBox.Items.Add("T0");
            protocolTypeComboBox.Items.Add("T1");
            protocolTypeComboBox.Items.Add("T0 | T1");

            // Any protocol other than T0 alone or T1 alone, including T0 | T1, selects index 2.
            switch (_encoder.CardProtocol)
            {
                case CardProtocol.T0:
                    protocolTypeComboBox.SelectedIndex = 0;
                    break;

                case CardProtocol.T1:
                    protocolTypeComboBox.SelectedIndex = 1;
                    break;

                default:
                    protocolTypeComboBox.SelectedIndex = 2;
                    break;
            }
        }

        private void FillCommandTypeBox()
        {
            commandTypeComboBox.Items.Clear();
            commandTypeComboBox.Items.Add("APDU");
            commandTypeComboBox.Items.Add("DESFire API");
            commandTypeComboBox.Items.Add("Active Directory Certificate Services".Translate());
            // The enum value is used directly as the combo index, so CommandTypes must stay
            // numbered 0, 1 and 2 in the order APDU, DESFire, ADCS, matching
            // GetSelectedCommandType.
            commandTypeComboBox.SelectedIndex = (int)CommandType;
        }

        private void FillCardFamilyBox()
        {
            // The handlers are held off while the combo is rebuilt, because clearing it and
            // setting SelectedIndex raise selection changes.
            _initialized = false;

            // ItemsSource is detached before Items.Clear, because WPF does not allow Items to be
            // modified while an ItemsSource is bound.
            cardFamilyComboBox.ItemsSource = null;
            cardFamilyComboBox.Items.Clear();

            // Card families apply only to APDU commands; for other command types the combo stays
            // empty and the family is 0.
            if (CommandType != ApplicationData.CommandTypes.Apdu)
            {
                _selectedCardFamily = 0;
                _initialized = true;
                return;
            }

            Dictionary<string, int> families;

            if (_apduCommandList.Count < 1)
            {
                // The combo has just been emptied, so GetSelectedFamilyFromUi returns 0 here, and
                // the family list comes from a fresh MccGetData command.
                _selectedCardFamily = GetSelectedFamilyFromUi();
                SmartCommand.SmartCommand mcc = new MccGetData();
                families = mcc.GetSupportedFamilies();
            }
            else
            {
                SmartCommand.SmartCommand cmd = (SmartCommand.SmartCommand)_apduCommandList[0];
                _selectedCardFamily = cmd.GetFamily();
                families = cmd.GetSupportedFamilies();
            }

            int index = 0;
            cardFamilyComboBox.ItemsSource = null;
            cardFamilyComboBox.Items.Clear();
            ArrayList list = new ArrayList();

            // Each family becomes a name and number pair with the number stored as an
            // invariant-culture string; if no family matches _selectedCardFamily, the first entry
            // (index 0) is selected.
            foreach (KeyValuePair<string, int> family in families)
            {
                int i = list.Add(new KeyValuePair<string, string>(family.Key, family.Value.ToString(CultureInfo.InvariantCulture)));
                if (family.Value == _selectedCardFamily)
                {
                    index = i;
                }
            }

            cardFamilyComboBox.ItemsSource = list;
            // The combo shows the family name and returns the number string as its value, which
            // GetSelectedFamilyFromUi converts back to an integer.
            cardFamilyComboBox.DisplayMemberPath = "Key";
            cardFamilyComboBox.SelectedValuePath = "Value";

            cardFamilyComboBox.SelectedIndex = index;
            _initialized = true;
        }

        private void FilliClassSecureCommunciationBox()
        {
            IClassSecureModeCombo.Items.Clear();
            IClassSecureModeCombo.Items.Add("Omnikey Sync API (recommended)");
            IClassSecureModeCombo.Items.Add("Omnikey 5x27 SDK");

            switch (_encoder.SecureCommunicationMode)
            {
                case SecureCommunicationMethod.OmniKeySyncApi:
                    IClassSecureModeCombo.SelectedIndex = 0;
                    break;

                case SecureCommunicationMethod.Omnikey5x27Sdk:
                    IClassSecureModeCombo.SelectedIndex = 1;
                    break;

                default:
                    shareModeComboBox.SelectedIndex = 0;
                    break;
            }
        }

        private void ReadValuesFromEncoderUi()
        {
            // The text shown in the combo is read instead of SelectedItem, so the placeholder and
            // the "[Not Connected]" entries can be told apart from real reader names.
            string readerName = encoderComboBox.Text;

            _encoder.IsEncoderInPrinter = encoderInPrinterCheckBox.IsChecked == true;

            if (readerName == "No Device Found - Check Connection".Translate())
            {
                _encoder.Name = "";
            }
            else if (!readerName.Contains(" [Not Connected]".Translate()))
            {
                _encoder.Name = readerName;
            }

            // If a combo has no selection (index -1), no case matches and the encoder keeps its
            // previous value for that setting.
            switch (stationComboBox.SelectedIndex)
            {
                case 0:
                    _encoder.Station = EncoderStation.Mifare;
                    break;

                case 1:
                    _encoder.Station = EncoderStation.ProximityCard;
                    break;

                case 2:
                    _encoder.Station = EncoderStation.iClass;
                    break;

                case 3:
                    _encoder.Station = EncoderStation.SmartCard;
                    break;

                case 4:
                    _encoder.Station = EncoderStation.CustomEncoder;
                    break;
            }

            switch (shareModeComboBox.SelectedIndex)
            {
                case 0:
                    _encoder.CardShareMode = CardShareMode.Shared;
                    break;

                case 1:
                    _encoder.CardShareMode = CardShareMode.Exclusive;
                    break;

                case 2:
                    _encoder.CardShareMode = CardShareMode.Direct;
                    break;
            }

            switch (protocolTypeComboBox.SelectedIndex)
            {
                case 0:
                    _encoder.CardProtocol = CardProtocol.T0;
                    break;

                case 1:
                    _encoder.CardProtocol = CardProtocol.T1;
                    break;

                case 2:
                    // Index 2 sets both protocol flags, which FillProtocolType maps back to index
                    // 2 through its default case.
                    _encoder.CardProtocol = CardProtocol.T0 | CardProtocol.T1;
                    break;
            }

            switch (IClassSecureModeCombo.SelectedIndex)
            {
                case 0:
                    _encoder.SecureCommunicationMode = SecureCommunicationMethod.OmniKeySyncApi;
                    break;

                case 1:
                    _encoder.SecureCommunicationMode = SecureCommunicationMethod.Omnikey5x27Sdk;
                    break;
            }
        }

        private ApplicationData.CommandTypes GetSelectedCommandType()
        {
            // No selection (-1) and index 0 both mean APDU.
            switch (commandTypeComboBox.SelectedIndex)
            {
                default:
                    return ApplicationData.CommandTypes.Apdu;
                case 1:
                    return ApplicationData.CommandTypes.DesFire;
                case 2:
                    return ApplicationData.CommandTypes.ActiveDirectoryCertificateServices;
            }
        }

        private void InitDesFireCommands()
        {
            _allDesfireCommands = null;

            if (GetSelectedCommandType() != ApplicationData.CommandTypes.DesFire)
            {
                return;
            }

            // The prototype catalog is loaded on a new DESFireCommand each time, so resetting it
            // never changes the caller's command list.
            DESFireCommand temp = new DESFireCommand();
            temp.LoadPrototypeCommands();
            _allDesfireCommands = temp;
        }

        private void ToggleCardFamilyUi()
        {
            // The combo's enabled state follows the type selected in the combo, while its
            // visibility follows the CommandType property.
            cardFamilyComboBox.IsEnabled = GetSelectedCommandType() == ApplicationData.CommandTypes.Apdu;
            cardFamilyTextBlock.Visibility = CommandType == ApplicationData.CommandTypes.Apdu
                                                  ? Visibility.Visible
                                                  : Visibility.Collapsed;
            cardFamilyComboBox.Visibility = CommandType == ApplicationData.CommandTypes.Apdu
                                                  ? Visibility.Visible
                                                  : Visibility.Collapsed;
        }

        private void ToggleEncoderStationUi()
        {
            // The station can be chosen only when the encoder is marked as installed in the
            // printer.
            labelEncoderStation.IsEnabled = encoderInPrinterCheckBox.IsChecked == true;
            stationComboBox.IsEnabled = encoderInPrinterCheckBox.IsChecked == true;
        }

        private void ToggleCommandListLinks()
        {
            // An empty list shows only the add link; a list with items shows insert-before,
            // insert-after, edit and delete instead.
            bool addVisible = commandListBox.Items.Count < 1;
            addTextBlock.Visibility = addVisible ? Visibility.Visible : Visibility.Collapsed;
            insertBeforeTextBlock.Visibility = addVisible ? Visibility.Collapsed : Visibility.Visible;
            insertAfterTextBlock.Visibility = addVisible ? Visibility.Collapsed : Visibility.Visible;
            editTextBlock.Visibility = addVisible ? Visibility.Collapsed : Visibility.Visible;
            deleteTextBlock.Visibility = addVisible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void AdjustSecureCommunicationVisibility()
        {
            // The secure communication controls are shown only for the iCLASS family.
            IclassSecureModeTextBlock.Visibility = GetSelectedFamilyFromUi() == (int)SmartCommand.SmartCommand.SmartCommandFamily.IClass ? Visibility.Visible : Visibility.Collapsed;
            IClassSecureModeCombo.Visibility = IclassSecureModeTextBlock.Visibility;
        }

        private int GetSelectedFamilyFromUi()
        {
            // Returns 0 when the combo has no families, which is the case for every non-APDU
            // command type; otherwise the selected pair's value string is parsed as a 16-bit
            // integer.
            if (cardFamilyComboBox.Items.Count < 1)
            {
                return 0;
            }

            return Convert.ToInt16(((KeyValuePair<string, string>)cardFamilyComboBox.SelectedItem).Value);
        }

        private void InsertBeforeClick(object sender, RoutedEventArgs e)
        {
            AddCommand(commandListBox.SelectedIndex);
        }

        private void InsertClick(object sender, RoutedEventArgs e)
        {
            // Used by the add link, which is shown only when the list is empty, so index 0 is the
            // only position.
            AddCommand(0);
        }

        private void InsertAfterClick(object sender, RoutedEventArgs e)
        {
            // With the last row selected, this index equals the item count, and AddCommand
            // appends.
            AddCommand(commandListBox.SelectedIndex + 1);
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is used as the index into the backing list; this relies on the list
            // box rows being in the same order as the list for the selected command type.
            int index = commandListBox.SelectedIndex;

            switch (GetSelectedCommandType())
            {
                case ApplicationData.CommandTypes.Apdu:
                    _apduCommandList.RemoveAt(index);
                    break;

                case ApplicationData.CommandTypes.DesFire:
                    _encoderCommandList.Commands.RemoveAt(index);
                    break;

                case ApplicationData.CommandTypes.ActiveDirectoryCertificateServices:
                    _adcsCommandList.RemoveAt(index);
                    break;
            }

            // Rebuilding the list box clears the selection, so FillCommandList selects the first
            // row again.
            FillCommandList();
        }
        
        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            int index = commandListBox.SelectedIndex;
            ApplicationData.CommandTypes commandType = GetSelectedCommandType();

            switch (commandType)
            {
                case ApplicationData.CommandTypes.Apdu:
                    SmartCommand.SmartCommand smartCommand = (SmartCommand.SmartCommand)_apduCommandList[index];
                    if (ShowApduCommandPropertiesDialog(ref smartCommand, GetSelectedFamilyFromUi()))
                    {
                        _apduCommandList[index] = smartCommand;
                        // FillCommandList moves the selection to row 0, so the edited entry is
                        // then selected again by matching its displayed text; if several rows have
                        // the same text, the first of them is chosen.
                        FillCommandList();
                        commandListBox.SelectedValue = smartCommand.GetCommandName().Translate();
                    }
                    break;

                case ApplicationData.CommandTypes.DesFire:
                    EncoderCommand encoderCommand = _encoderCommandList.Commands[index];
                    if (ShowDesFireCommandPropertiesDialog(ref encoderCommand))
                    {
                        _encoderCommandList.Commands[index] = encoderCommand;
                        FillCommandList();
                        commandListBox.SelectedValue = encoderCommand.Name;
                    }
                    break;
                
                case ApplicationData.CommandTypes.ActiveDirectoryCertificateServices:
                    CertificateRequestCommand adcsCommand = (CertificateRequestCommand)_adcsCommandList[index];
                    if (ShowCertificateRequestCommandPropertiesDialog(ref adcsCommand))
                    {
                        _adcsCommandList[index] = adcsCommand;
                        commandListBox.SelectedValue = adcsCommand.GetCommandName().Translate();
                    }
                    break;
            }

            Activate();
        }

        private void ComboBoxCommandTypeSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!_initialized)
            {
                return;
            }

            ApplicationData.CommandTypes commandType = GetSelectedCommandType();

            // A real type change clears the list box and the APDU list, reloads the DESFire
            // catalog for the new type, updates CommandType and then refills the family combo and
            // list from the new type's list.
            if (CommandType != commandType)
            {
                ClearList();

                CommandType = commandType;
                FillCardFamilyBox();
                FillCommandList();
                ToggleCardFamilyUi();
            }

            ToggleCardFamilyUi();
        }

        private void HelpButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string commonLibraryPath = AppFolderPaths.GetCommonLibraryFolder();
                // The help file is looked up in the common library folder and opened at its
                // configuration topic; any failure is passed to HandleException.
                string helpFilePath = Path.Combine(commonLibraryPath, "DalladexEncoderHelp.chm");

                Help.ShowHelp(null, "file://" + helpFilePath, "configuration.htm");
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        private void ComboBoxCardFamilySelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!_initialized)
            {
                return;
            }

            int smartCommandCardFamily = GetSelectedFamilyFromUi();
            // A different family clears the APDU commands and the list box; choosing the same
            // family again keeps them.
            if (smartCommandCardFamily != _selectedCardFamily)
            {
                ClearList();

                _selectedCardFamily = smartCommandCardFamily;
            }

            // The iCLASS secure-mode controls are re-evaluated on every family selection after
            // initialization, even when the family did not change.
            AdjustSecureCommunicationVisibility();
        }

        private void CheckBoxInstalledEncoderChecked(object sender, RoutedEventArgs e)
        {
            ToggleEncoderStationUi();
        }

        private void CommandListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ToggleCommandListLinks();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // The final UI values are written into the encoder object before the dialog reports
            // success to its caller.
            ReadValuesFromEncoderUi();

            DialogResult = true;
            Close();
        }
    }
}
