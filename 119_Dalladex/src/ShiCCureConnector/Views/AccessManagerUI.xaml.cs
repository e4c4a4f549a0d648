/*
 * A WPF screen that edits a connector settings file named by the third command-line argument. The
 * constructor loads the file's card source field list and settings/data into a SettingsMapping,
 * fills the controls, and formats the labels with the parent program name. Save validates the
 * controls first, copies them into the mapping, and rebuilds the file from that mapping plus the
 * file's existing cardsourceproperties section. It then writes the file and shuts the application
 * down. Cancel asks for confirmation before shutting down without writing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Microsoft.Practices.Composite.Events;
using Dalladex.AccessConnector.Base;
using Dalladex.ShiCCureConnector.Properties;

namespace Dalladex.ShiCCureConnector.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUI.xaml
    /// </summary>
    public partial class AccessManagerUI : UserControl, IAccessManagerUI
    {
        #region Private Variables
        /// <summary>
        /// Holds both kinds of entries: fixed values such as ImportPath and ClearanceKey, and
        /// record field mappings such as CardNumber. DriverManager reads these same key names at
        /// run time, so keys renamed here must match there.
        /// </summary>
        private SettingsMapping _settingsMapping = new SettingsMapping();
        private String _settingsFileName;
        /// <summary>
        /// Supplies CardSourceDatabaseFields, the choices offered in every combo box.
        /// </summary>
        private CardSourceProperties _cards = new CardSourceProperties();
        #endregion

        #region Public Methods

        public AccessManagerUI()
        {
            InitializeComponent();
            string[] args = Environment.GetCommandLineArgs();
			// GetCommandLineArgs puts the program path at index 0, so args[2] is the second
			// argument the program was given. With fewer arguments the file name is empty.
			_settingsFileName = args.Length > 2 ? args[2] : String.Empty;
            InitData();
            // The label texts set in XAML act as format strings, with the parent program name as
            // argument 0. The title and field label are trimmed, while the directions label is
            // not.
            string sParentName = SystemUtils.GetParentProgramName();
            lblTitle.Text = string.Format(lblTitle.Text, sParentName).Trim();
            lblSettingsDirections.Text = string.Format(lblSettingsDirections.Text, sParentName);
            lblLobbyTrackFields.Text = string.Format(lblLobbyTrackFields.Text, sParentName).Trim();
            WriteSettingsToUI();
        }
        #endregion

        #region Private Methods

        private void InitData()
        {
            // InitData only loads data when LoadXmlFile returns a document. Otherwise the mapping
            // and card list stay empty and the controls start blank.
            XmlDocument doc = Utilities.LoadXmlFile(_settingsFileName);

            if (doc != null)
            {
                _cards.ReadXmlNode(doc.SelectSingleNode("/accessmanager/cardsourceproperties"));

                // Initialize the settings data
                _settingsMapping.LoadSettings(doc.SelectSingleNode("/accessmanager/settings/data"));
            }
        }

        // Load UI with mapped settings
        private void WriteSettingsToUI()
        {
            // General tab
            this.txtImportPath.Text = _settingsMapping.GetRecordValue("ImportPath");

            // Settings tab
            Utilities.FillComboBox(cmbInt6, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("Int6"));
            // Text boxes take plain values through GetRecordValue. Each combo box is given the
            // card field list and its currently mapped field through GetRecordField.
            this.txtPersonnelType.Text = _settingsMapping.GetRecordValue("PersonnelType");
            Utilities.FillComboBox(cmbFirstName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbLastName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbPIN, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("PIN"));
            Utilities.FillComboBox(cmbCardNumber, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("CardNumber"));
            Utilities.FillComboBox(cmbActivationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("ActivationDateTime"));
            Utilities.FillComboBox(cmbExpirationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField("ExpirationDateTime"));
            this.txtClearanceKey.Text = _settingsMapping.GetRecordValue("ClearanceKey");
        }

        // Record values from UI back to settings
        private void ReadValuesFromUI()
        {
            // General tab
            _settingsMapping.SetRecordValue("ImportPath", this.txtImportPath.Text.Trim());

            // Settings Tab
            _settingsMapping.SetRecordField("Int6", cmbInt6.Text);
            // Text box values are trimmed before storing; combo box text is stored as shown.
            _settingsMapping.SetRecordValue("PersonnelType", txtPersonnelType.Text.Trim());
            _settingsMapping.SetRecordField("FirstName", cmbFirstName.Text);
            _settingsMapping.SetRecordField("LastName", cmbLastName.Text);
            _settingsMapping.SetRecordField("PIN", cmbPIN.Text);
            _settingsMapping.SetRecordField("CardNumber", cmbCardNumber.Text);
            _settingsMapping.SetRecordField("ActivationDateTime", cmbActivationDateTime.Text);
            _settingsMapping.SetRecordField("ExpirationDateTime", cmbExpirationDateTime.Text);
            _settingsMapping.SetRecordValue("ClearanceKey", txtClearanceKey.Text.Trim());
        }

        // Validate all required settings have data
        private bool AreSettingsValid()
        {
            // General tab: import path must exist
            string sImportPath = txtImportPath.Text.Trim();
            // A path is rejected when it is empty or the folder does not exist at save time, since
            // DriverManager later moves import files into it.
            if (string.IsNullOrEmpty(sImportPath) || !Directory.Exists(sImportPath))
            {
                MessageBox.Show(Properties.Resources.StringImportPathMessage, Properties.Resources.StringImportPathCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // Settings tab: all fields must have data
            string sMissing = string.Empty;
            // PersonnelType and PIN are not checked here, so they may be saved empty.
            if (string.IsNullOrEmpty(cmbInt6.Text))
            {
                // Each missing field adds "{Name} ". With first name and card number empty,
                // sMissing becomes "{FirstName} {CardNumber} ", which is passed to the message
                // format.
                sMissing += "{Int6} ";
            }
            if (string.IsNullOrEmpty(cmbFirstName.Text))
            {
                sMissing += "{FirstName} ";
            }
            if (string.IsNullOrEmpty(cmbLastName.Text))
            {
                sMissing += "{LastName} ";
            }
            if (string.IsNullOrEmpty(cmbCardNumber.Text))
            {
                sMissing += "{CardNumber} ";
            }
            if (string.IsNullOrEmpty(cmbActivationDateTime.Text))
            {
                sMissing += "{ActivationDateTime} ";
            }
            if (string.IsNullOrEmpty(cmbExpirationDateTime.Text))
            {
                sMissing += "{ExpirationDateTime} ";
            }
            if (string.IsNullOrEmpty(txtClearanceKey.Text))
            {
                sMissing += "{ClearanceKey} ";
            }

            if (! String.IsNullOrEmpty(sMissing))
            {
                MessageBox.Show(String.Format(Properties.Resources.StringMissingMessage, sMissing), 
                                Properties.Resources.StringMissingCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }

        #endregion


        #region IAccessManagerUI Members

        // Exit the connector manager
        public void ExitApp()
        {
            String sWarning = Properties.Resources.StringWarnOnClose;
            String sCaption = Properties.Resources.StringAbandonChanges;
            // Only a Yes answer shuts down; No leaves the window open with its edits.
            if (MessageBox.Show(sWarning, sCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Application.Current.Shutdown();
            }
        }
        #endregion

        #region Event Handlers
        private void cmdBrowse_Click(object sender, RoutedEventArgs e)
        {
            using (var folderDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The text box changes only when the dialog returns OK.
                if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtImportPath.Text = folderDialog.SelectedPath;
                }
            }
        }

        // Update settings based on changes and close
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            // Validation reads the controls directly, so it must run before ReadValuesFromUI
            // copies them into the mapping.
            if (!AreSettingsValid())
                return;

            ReadValuesFromUI();
            // The settings/data section is written to the file, wrapped in the accessmanager root
            // that InitData reads, with the file's cardsourceproperties section kept.
            XmlDocument existingDoc = Utilities.LoadXmlFile(_settingsFileName);
            // If the current file cannot be loaded, cardsNode is null and the rewritten file has
            // no cardsourceproperties section.
            XmlNode cardsNode = existingDoc != null ? existingDoc.SelectSingleNode("/accessmanager/cardsourceproperties") : null;
            String sSettingsXml = "<accessmanager>" +
                (cardsNode != null ? cardsNode.OuterXml : String.Empty) +
                "<settings>" +
                    "<data>" + _settingsMapping.ToSettingsXml() + "</data>" +
                "</settings>" +
                "</accessmanager>";
            // The rebuilt string is re-indented without an XML declaration before it is written.
            var xmlSettings = new System.Xml.XmlWriterSettings {Indent = true, OmitXmlDeclaration = true};
            sSettingsXml = Utilities.ReformatXml(sSettingsXml, xmlSettings);
            try
            {
                // An empty reformatted result skips the write, and the application still shuts
                // down below.
                if (!string.IsNullOrEmpty(sSettingsXml))
                {
                    // Ok to overwrite existing file stream is not needed
                    File.WriteAllText(_settingsFileName, sSettingsXml);
                }
            }
            catch (Exception ex)
            {
                // On a write failure the window stays open, so the user can change the path or
                // retry.
                MessageBox.Show(ex.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            Application.Current.Shutdown();
        }

        // Close without saving changes
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        #endregion
    }
}
