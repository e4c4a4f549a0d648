/*
 * Configuration dialog for the C-CURE connector, backed by a settings file whose path is the
 * string passed to the constructor. Loading reads the card-source field names, the field mapping
 * and the advanced options from that file, then fills the text boxes and combo boxes. Save
 * validates the import path and required fields, copies the controls back into the mapping, and
 * rebuilds the accessmanager XML. The cardsourceproperties element is carried over from the file
 * on disk, and the XML is written back before DialogResult is set to true; Cancel closes the
 * window without setting it.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Base.Views;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using MessageBox = System.Windows.MessageBox;

namespace Dalladex.AccessControl.ShiCCure9000.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : Window, IAccessManagerUi
    {
        #region Private Fields

        /// <summary>
        /// Holds both fixed values (ImportPath, PersonnelType, ClearanceKey) and record-field
        /// mappings chosen in the combo boxes.
        /// </summary>
        private readonly SettingsMapping _settingsMapping = new SettingsMapping();
        private readonly CardSourceProperties _cards = new CardSourceProperties();
        /// <summary>
        /// Used both to load and to overwrite the settings; it is null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly string _settingsFileName;

        #endregion

        #region Constructor / Initialization

        public AccessManagerUi()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
            _settingsFileName = settingsXml;
            // Data must be loaded before WriteSettingsToUi, which reads the mapping and card list
            // filled here.
            InitData();

            var parent = SystemUtils.GetParentProgramName();
            // The XAML title text is treated as a format string, with the parent program name as
            // its argument.
            lblTitle.Text = string.Format(lblTitle.Text, parent).Trim();
            lblSettingsDirections.Text =
                UiLocalizationUtilities.Translate(Localization.DescriptionLabelCaption, parent, parent);
            lblLobbyTrackFields.Text = parent + @" " + UiLocalizationUtilities.Translate("Fields");

            WriteSettingsToUi();
        }

        private void InitData()
        {
            var xdoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            // With no readable file, the mapping and card list stay empty and the advanced-options
            // control is not initialised.
            if (xdoc == null)
                return;

            var node = xdoc.SelectSingleNode(@"/accessmanager/cardsourceproperties");
            if (node != null)
                _cards.ReadXml(new System.Xml.XmlNodeReader(node));

            node = xdoc.SelectSingleNode(@"/accessmanager/settings/data");
            if (node != null)
                _settingsMapping.LoadSettings(node);

            var advancedOptions = new AcsAdvancedOptions();
            node = xdoc.SelectSingleNode(@"/accessmanager/settings/" + advancedOptions.XmlTag);
            if (node != null)
                advancedOptions.ReadXml(node.OuterXml);
            AdvancedOptionsControl1.InitializeControls(@"CCURE", advancedOptions);
        }

        private void WriteSettingsToUi()
        {
            txtImportPath.Text = _settingsMapping.GetRecordValue("ImportPath");

            // The same sorted list of card-source database fields feeds every combo box; it may be
            // null.
            var list = _cards.CardSourceDatabaseFields;
            if (list != null)
                list.Sort();
            Utilities.FillComboBox(cmbInt6, list, _settingsMapping.GetRecordField("Int6"));

            txtPersonnelType.Text = _settingsMapping.GetRecordValue("PersonnelType");

            Utilities.FillComboBox(cmbFirstName, list, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbMiddleName, list, _settingsMapping.GetRecordField("MiddleName"));
            Utilities.FillComboBox(cmbLastName, list, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbPIN, list, _settingsMapping.GetRecordField("PIN"));
            Utilities.FillComboBox(cmbCardNumber, list, _settingsMapping.GetRecordField("CardNumber"));
            Utilities.FillComboBox(cmbActivationDateTime, list, _settingsMapping.GetRecordField("ActivationDateTime"));
            Utilities.FillComboBox(cmbExpirationDateTime, list, _settingsMapping.GetRecordField("ExpirationDateTime"));

            txtClearanceKey.Text = _settingsMapping.GetRecordValue("ClearanceKey");
        }

        /// <summary>
        /// Text-box values are trimmed but combo-box texts are stored as shown.
        /// </summary>
        private void ReadValuesFromUi()
        {
            _settingsMapping.SetRecordValue("ImportPath", txtImportPath.Text.Trim());
            _settingsMapping.SetRecordField("Int6", cmbInt6.Text);
            _settingsMapping.SetRecordValue("PersonnelType", txtPersonnelType.Text.Trim());
            _settingsMapping.SetRecordField("FirstName", cmbFirstName.Text);
            _settingsMapping.SetRecordField("MiddleName", cmbMiddleName.Text);
            _settingsMapping.SetRecordField("LastName", cmbLastName.Text);
            _settingsMapping.SetRecordField("PIN", cmbPIN.Text);
            _settingsMapping.SetRecordField("CardNumber", cmbCardNumber.Text);
            _settingsMapping.SetRecordField("ActivationDateTime", cmbActivationDateTime.Text);
            _settingsMapping.SetRecordField("ExpirationDateTime", cmbExpirationDateTime.Text);
            _settingsMapping.SetRecordValue("ClearanceKey", txtClearanceKey.Text.Trim());
        }

        #endregion

        /// <summary>
        /// The import path is checked first; only then are the required fields checked. Int6,
        /// FirstName, LastName, CardNumber and ClearanceKey must be set, while MiddleName, PIN,
        /// PersonnelType and the dates may be empty. Example: empty FirstName and CardNumber give
        /// the suffix "{FirstName} {CardNumber} ".
        /// </summary>
        private bool AreSettingsValid()
        {
            var path = txtImportPath.Text.Trim();
            if (string.IsNullOrEmpty(path) ||
                !Directory.Exists(path))
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.InvalidImportPathMessage), 
                    UiLocalizationUtilities.Translate(Localization.InvalidImportPathTitle), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            var missingFields = string.Empty;
            if (string.IsNullOrEmpty(cmbInt6.Text))
                missingFields += @"{Int6} ";
            if (string.IsNullOrEmpty(cmbFirstName.Text))
                missingFields += @"{FirstName} ";
            if (string.IsNullOrEmpty(cmbLastName.Text))
                missingFields += @"{LastName} ";
            if (string.IsNullOrEmpty(cmbCardNumber.Text))
                missingFields += @"{CardNumber} ";
            if (string.IsNullOrEmpty(txtClearanceKey.Text))
                missingFields += @"{ClearanceKey} ";

            if (!string.IsNullOrEmpty(missingFields))
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.RequiredFieldsMissingMessage) + @" " + missingFields,
                    UiLocalizationUtilities.Translate(Localization.RequiredFieldsMissingTitle), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close accessmanager due to fatal error.
        /// </summary>
        public void ExitApp()
        {
            // Closes only when the user confirms the close message.
            if (Dalladex.AccessControl.Base.Localization.ShowCloseAccessManagerMessage())
                Close();
        }

        private void CmdBrowseClick(object sender, RoutedEventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // Only OK replaces the path; cancelling keeps the current text.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    txtImportPath.Text = dialog.SelectedPath;
            }
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            if (!AreSettingsValid())
                return;

            ReadValuesFromUi();
            var advancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
            // Layout: <accessmanager><settings><data>mapping</data>advanced
            // options</settings>card source properties</accessmanager>.
            var existingDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            // The card-source properties are not edited here, so they are copied from the file on
            // disk; if the file cannot be loaded they are left out.
            var cardsNode = existingDoc == null ? null : existingDoc.SelectSingleNode(@"/accessmanager/cardsourceproperties");
            var settingsXml = @"<accessmanager><settings><data>" + _settingsMapping.ToSettingsXml() + "</data>" +
                              advancedOptions.WriteXml() + "</settings>" +
                              (cardsNode != null ? cardsNode.OuterXml : string.Empty) + "</accessmanager>";
            // The rebuilt XML is indented and has no declaration; an empty result skips the write.
            settingsXml = XmlUtilities.ReformatXml(settingsXml, new System.Xml.XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });

            try
            {
                if (!string.IsNullOrEmpty(settingsXml))
                    File.WriteAllText(_settingsFileName, settingsXml);
            }
            catch (Exception ex)
            {
                // Exceptions not rethrown are shown, and the window stays open with the changes.
                if (ex.HandleException())
                    throw;
                MessageBox.Show(ex.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // In WPF, setting DialogResult closes the modal window and makes ShowDialog return
            // true.
            DialogResult = true;
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            Close();
        }

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging the title bar area with the left mouse
            // button.
            DragMove();
        }
    }
}
