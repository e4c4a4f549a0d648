/*
 * A WPF settings editor that loads a settings XML file named on the command line, shows its field
 * mappings and literal values, and writes them back on Save. The constructor reads the file path,
 * loads card source fields, the mapping and advanced options in InitData, then fills the controls.
 * ReadValuesFromUi copies the other way and runs only after AreSettingsValid passes. Save rebuilds
 * the accessmanager/settings/data layout that DriverManager reads and then exits the application,
 * while Cancel asks before exiting. Delete removes import.csv from the folder currently typed in
 * the path box.
 */
namespace Dalladex.ShiCCure800Connector.Views {
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml;
    using AccessControl.Base;
    using SyneRa;
    using SyneRa.Exceptions;
    using Properties;
    using Application = System.Windows.Application;
    using MessageBox = System.Windows.MessageBox;
    using SystemUtils = AccessControl.Base.SystemUtils;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : UserControl, IAccessManagerUi {
        #region Fields

        /// <summary>
        /// Holds two kinds of entries: literal values (ImportPath, PersonnelType, ClearanceKey) and
        /// the source field name chosen for each CSV column.
        /// </summary>
        private readonly SettingsMapping _settingsMapping = new SettingsMapping();
        /// <summary>
        /// Supplies the list of source database fields offered in each mapping combo box.
        /// </summary>
        private readonly CardSourceProperties _cards = new CardSourceProperties();
        /// <summary>
        /// Empty when fewer than three command-line arguments are present.
        /// </summary>
        private readonly string _settingsFileName;
        private const string ImportFileName = "import.csv";

        #endregion

        #region Constructors

        public AccessManagerUi() {
            InitializeComponent();

            string[] args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable at index 0, so args[2] is the second user
            // argument; for example, app.exe /x settings.xml gives settings.xml.
            _settingsFileName = args.Length > 2 ? args[2] : string.Empty;

            // Must run before WriteSettingsToUi, which fills the controls from the _cards and
            // _settingsMapping loaded here.
            InitData();

            string parentProgram = SystemUtils.GetParentProgramName();
            // Each label's designer text serves as a format string, with the parent program name
            // as {0}.
            lblTitle.Text = string.Format(lblTitle.Text, parentProgram).Trim();
            lblSettingsDirections.Text = string.Format(lblSettingsDirections.Text, parentProgram);
            lblLobbyTrackFields.Text = string.Format(lblLobbyTrackFields.Text, parentProgram).Trim();

            WriteSettingsToUi();
        }

        #endregion

        #region Methods

        private void InitData() {
            // When no document is returned, the mapping stays empty and the advanced options
            // control is not initialized.
            XmlDocument settingsDoc = XmlUtilities.LoadXmlFile(_settingsFileName);

            if ( settingsDoc != null ) {
                _cards.ReadXml(settingsDoc.SelectSingleNode("/accessmanager/cardsourceproperties")?.OuterXml);
                _settingsMapping.LoadSettings(settingsDoc.SelectSingleNode("/accessmanager/settings/data"));

                AcsAdvancedOptions advancedOptions = new AcsAdvancedOptions();
                // Advanced options sit inside settings/data next to the mapping, which is the same
                // path DriverManager reads.
                XmlNode node = settingsDoc.SelectSingleNode("/accessmanager/settings/data/" + advancedOptions.XmlTag);
                if ( node != null ) {
                    advancedOptions.ReadXml(node.OuterXml);
                }
                advancedOptionsControl1.InitializeControls("CCURE", advancedOptions);
            }
        }

        private void WriteSettingsToUi() {
            txtImportPath.Text = _settingsMapping.GetRecordValue("ImportPath");
            txtPersonnelType.Text = _settingsMapping.GetRecordValue("PersonnelType");

            // Each combo box lists the source fields and preselects the field currently mapped to
            // its column.
            Utilities.FillComboBox(cmbFirstName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbMiddleName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("MiddleName"));
            Utilities.FillComboBox(cmbLastName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbPIN, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("PIN"));
            Utilities.FillComboBox(cmbCardNumber, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("CardNumber"));
            Utilities.FillComboBox(cmbActivationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("ActivationDateTime"));
            Utilities.FillComboBox(cmbExpirationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("ExpirationDateTime"));
            txtClearanceKey.Text = _settingsMapping.GetRecordValue("ClearanceKey");
        }

        private void ReadValuesFromUi() {
            // Text box values are trimmed before they are stored; combo box texts are stored as
            // shown.
            _settingsMapping.SetRecordValue("ImportPath", txtImportPath.Text.Trim());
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

        /// <summary>
        /// Shows one warning and returns false at the first failing group of checks, so path
        /// problems are reported before missing fields.
        /// </summary>
        private bool AreSettingsValid() {
            // Check the import path.
            string importPath = txtImportPath.Text.Trim();
            // The folder must already exist; the connector later opens import.csv inside it with a
            // FileStream, which does not create directories.
            if ( string.IsNullOrEmpty(importPath) || !System.IO.Directory.Exists(importPath) ) {
                MessageBox.Show(Properties.Resources.StringImportPathMessage, Properties.Resources.StringImportPathCaption,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Check that the required settings have been filled in.
            string message = string.Empty;

            // FirstName, LastName, CardNumber and ClearanceKey are required; MiddleName, PIN, the
            // dates and PersonnelType may be empty. For example, a missing first name and
            // clearance key give "{FirstName} {ClearanceKey} ", whose braces string.Format does
            // not parse because the text is passed as an argument.
            if ( string.IsNullOrEmpty(cmbFirstName.Text) ) { message += "{FirstName} "; }
            if ( string.IsNullOrEmpty(cmbLastName.Text) ) { message += "{LastName} "; }
            if ( string.IsNullOrEmpty(cmbCardNumber.Text) ) { message += "{CardNumber} "; }
            if ( string.IsNullOrEmpty(txtClearanceKey.Text) ) { message += "{ClearanceKey} "; }

            if ( !string.IsNullOrEmpty(message) ) {
                MessageBox.Show(string.Format(Properties.Resources.StringMissingMessage, message), Properties.Resources.StringMissingCaption,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        public void ExitApp() {
            string message = Properties.Resources.StringWarnOnClose;
            string title = Properties.Resources.StringAbandonChanges;
            // Only Yes closes the application; any other answer leaves the editor open with its
            // edits.
            if ( MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes ) {
                Application.Current.Shutdown();
            }
        }

        #endregion

        #region Events

        private void CmdBrowseClick(object sender, RoutedEventArgs e) {
            using ( FolderBrowserDialog dialog = new FolderBrowserDialog() ) {
                DialogResult result = dialog.ShowDialog();
                if ( result == DialogResult.OK ) {
                    txtImportPath.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Uses the path as currently typed, not the saved ImportPath, so it works before saving.
        /// </summary>
        private void CmdDeleteClick(object sender, RoutedEventArgs e) {
            string importPath = txtImportPath.Text.Trim(); 
            string fileName = Path.Combine(importPath, ImportFileName);
            DeleteFile(fileName);
        }

        /// <summary>
        /// A missing file is not treated as an error; failures go to HandleException without any
        /// message to the user.
        /// </summary>
        private static void DeleteFile(string fileName) {
            try {
                if ( File.Exists(fileName) ) {
                    File.Delete(fileName);
                }
            }
            catch ( Exception ex ) {
                ex.HandleException();
            }
        }

        private void CmdSaveClick(object sender, RoutedEventArgs e) {
            // Nothing is copied into the mapping until validation passes, so a rejected Save
            // leaves _settingsMapping as it was loaded.
            if ( !AreSettingsValid() ) {
                return;
            }

            ReadValuesFromUi();
            AcsAdvancedOptions advancedOptions = advancedOptionsControl1.GetAdvancedOptions();

            // The mapping and advanced options are written under accessmanager/settings/data; the
            // file's cardsourceproperties node is written back unchanged.
            XmlDocument existingDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            // If the existing file cannot be loaded, cardsNode is null and the saved document has
            // no cardsourceproperties node.
            XmlNode cardsNode = existingDoc?.SelectSingleNode("/accessmanager/cardsourceproperties");
            string settingsXml = @"<accessmanager>" +
                             (cardsNode != null ? cardsNode.OuterXml : string.Empty) +
                             @"<settings>" +
                             @"<data>" +
                             _settingsMapping.ToSettingsXml() +
                             advancedOptions.WriteXml() +
                             @"</data>" +
                             @"</settings>" +
                             @"</accessmanager>";

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            // Indents the concatenated fragments and leaves out the XML declaration.
            settingsXml = XmlUtilities.ReformatXml(settingsXml, settings);

            try {
                // An empty result writes nothing, and control still reaches the Shutdown below.
                if ( !string.IsNullOrEmpty(settingsXml) ) {
                    File.WriteAllText(_settingsFileName, settingsXml);
                }
            }
            catch ( Exception ex ) {
                ex.HandleException();
                MessageBox.Show(ex.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                // After a write failure the editor stays open, so the user can retry or cancel.
                return;
            }

            // The application closes after a successful Save.
            Application.Current.Shutdown();
        }

        private void CmdCancelClick(object sender, RoutedEventArgs e) {
            ExitApp();
        }

        #endregion
    }
}
