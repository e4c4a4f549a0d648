/*
 * Settings dialog for the CSV import driver. The constructor that takes a settings file path reads
 * card source properties, the field mapping and advanced options from it, then fills the controls.
 * Save validates, copies the controls back into the mapping, rebuilds the accessmanager XML,
 * overwrites the file and sets DialogResult to true. Delete removes the import.csv that
 * DriverManager appends to, from the folder currently typed in.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using MessageBox = System.Windows.MessageBox;

namespace Dalladex.AccessControl.ShiCCure800.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : IAccessManagerUi
    {
    	private const string ImportFileName = "import.csv";
		/// <summary>
		/// Holds both literal values (import path, personnel type, clearance key) and mapped record
		/// fields (the combo boxes), and produces the data element on save.
		/// </summary>
		readonly SettingsMapping _settingsMapping = new SettingsMapping();
		/// <summary>
		/// Supplies the database field names offered in every combo box.
		/// </summary>
		readonly CardSourceProperties _cards = new CardSourceProperties();
        private readonly string _settingsFileName;
		
		public AccessManagerUi()
		{
			InitializeComponent();
			UiLocalizationUtilities.LocalizeWindow(this);
		}

		public AccessManagerUi(string settingsXml)
		{
			InitializeComponent();
			UiLocalizationUtilities.LocalizeWindow(this);

			// The string is used as the path of a settings file: it is loaded with LoadXmlFile and
			// written with File.WriteAllText.
			_settingsFileName = settingsXml;
			
			InitData();

			var programName = SystemUtils.GetParentProgramName();
			// The title text from the markup serves as a format string for the program name, and
			// Trim drops surrounding spaces from the result.
			lblTitle.Text = string.Format(lblTitle.Text, programName).Trim();
            lblSettingsDirections.Text = UiLocalizationUtilities.Translate(Localization.DescriptionLabelCaption,
				                                                           programName, programName);
			lblLobbyTrackFields.Text = programName + " " + UiLocalizationUtilities.Translate("Fields");

			WriteSettingsToUi();
		}

        private void InitData()
        {
            var document = XmlUtilities.LoadXmlFile(_settingsFileName);
            // When the file cannot be loaded, the mapping stays empty and InitializeControls is
            // never called on the advanced options control.
            if (document == null)
                return;

            var root = document.SelectSingleNode("/accessmanager/cardsourceproperties");
            if (root != null)
                _cards.ReadXml(new XmlNodeReader(root));

			root = document.SelectSingleNode("/accessmanager/settings/data");
            if (root != null)
                _settingsMapping.LoadSettings(root);

			var advancedOptions = new AcsAdvancedOptions();
            root = document.SelectSingleNode("/accessmanager/settings/" + advancedOptions.XmlTag);
            if (root != null)
                advancedOptions.ReadXml(root.OuterXml);

            AdvancedOptionsControl1.InitializeControls("CCURE", advancedOptions);
        }

        private void WriteSettingsToUi()
        {
        	txtImportPath.Text = _settingsMapping.GetRecordValue("ImportPath");

            var dbFields = _cards.CardSourceDatabaseFields;
            // Sorted in place so each combo lists the fields in order; a null list is passed on as
            // it is.
            if (dbFields != null)
                dbFields.Sort();

            txtPersonnelType.Text = _settingsMapping.GetRecordValue("PersonnelType");
            // Each combo receives the same list plus the field currently mapped for its setting.
            Utilities.FillComboBox(cmbFirstName, dbFields, _settingsMapping.GetRecordField("FirstName"));
            Utilities.FillComboBox(cmbMiddleName, dbFields, _settingsMapping.GetRecordField("MiddleName"));
            Utilities.FillComboBox(cmbLastName, dbFields, _settingsMapping.GetRecordField("LastName"));
            Utilities.FillComboBox(cmbPIN, dbFields, _settingsMapping.GetRecordField("PIN"));
            Utilities.FillComboBox(cmbCardNumber, dbFields, _settingsMapping.GetRecordField("CardNumber"));
            Utilities.FillComboBox(cmbActivationDateTime, dbFields, _settingsMapping.GetRecordField("ActivationDateTime"));
            Utilities.FillComboBox(cmbExpirationDateTime, dbFields, _settingsMapping.GetRecordField("ExpirationDateTime"));
            txtClearanceKey.Text = _settingsMapping.GetRecordValue("ClearanceKey");
		}

        /// <summary>
        /// Text boxes store trimmed literal values with SetRecordValue; combo box text is stored
        /// untrimmed as a record field name with SetRecordField.
        /// </summary>
        private void ReadValuesFromUi()
        {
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

		private bool AreSettingsValid()
		{
			var importPath = txtImportPath.Text.Trim();
			// The folder is checked on disk at save time; an empty or missing folder ends
			// validation before the required fields are looked at.
			if (string.IsNullOrEmpty(importPath) || !Directory.Exists(importPath))
			{
				MessageBox.Show(UiLocalizationUtilities.Translate(Localization.ImportPathMessage)
					, UiLocalizationUtilities.Translate(Localization.ImportPathCaption)
					, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			// Names are collected in a fixed order; e.g. an empty first name and clearance key
			// give "{FirstName} {ClearanceKey} " after the translated message, while middle name,
			// PIN, dates and personnel type may be left empty.
			var missingFields = string.Empty;

            if (string.IsNullOrEmpty(cmbFirstName.Text))
		        missingFields += "{FirstName} ";

            if (string.IsNullOrEmpty(cmbLastName.Text))
		        missingFields += "{LastName} ";

        	if (string.IsNullOrEmpty(cmbCardNumber.Text))
		        missingFields += "{CardNumber} ";

        	if (string.IsNullOrEmpty(txtClearanceKey.Text))
		        missingFields += "{ClearanceKey} ";

			if (!string.IsNullOrEmpty(missingFields))
			{
				MessageBox.Show(UiLocalizationUtilities.Translate(Localization.RequiredFieldsMissingMessage) + " " + missingFields,
					UiLocalizationUtilities.Translate(Localization.RequiredFieldsMissingTitle),
					MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			
			return true;
		}

        public void ExitApp()
        {
            // Closes only when the confirmation from the base library returns true.
            if (Dalladex.AccessControl.Base.Localization.ShowCloseAccessManagerMessage())
                Close();
        }

		private void CmdBrowseClick(object sender, RoutedEventArgs e)
		{
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                // Only OK replaces the path; cancelling the folder dialog keeps the typed text.
                if (result == System.Windows.Forms.DialogResult.OK)
			        txtImportPath.Text = dialog.SelectedPath;
            }
		}

        private void CmdDeleteClick(object sender, RoutedEventArgs e)
        {
        	// Uses the path typed in the box, which may differ from the saved setting until Save
        	// is clicked.
        	var fileName = Path.Combine(txtImportPath.Text.Trim(), ImportFileName);
			DeleteFile(fileName);
		}
		
		private static void DeleteFile(string fileName)
		{
			try
			{
				if (File.Exists(fileName))
					File.Delete(fileName);
			}
			catch (Exception exception)
			{
				// The HandleException result is ignored, so a failed delete is never rethrown or
				// shown here.
				exception.HandleException();
			}
		}
		
		private void CmdSaveClick(object sender, RoutedEventArgs e)
		{
			// Validate first, then copy UI values into the mapping, then build the XML. The
			// file's cardsourceproperties element is written back unchanged.
			if (!AreSettingsValid())
				return;
				
			ReadValuesFromUi();

            var advancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
            // The file is read again so its card source element can be kept; if it cannot be
            // loaded, no such element is written.
            var existingDoc = XmlUtilities.LoadXmlFile(_settingsFileName);
            var cardsNode = existingDoc == null ? null : existingDoc.SelectSingleNode("/accessmanager/cardsourceproperties");

			var xml = "<accessmanager><settings><data>" + _settingsMapping.ToSettingsXml() + "</data>"
                    + advancedOptions.WriteXml()
                    + "</settings>" + (cardsNode != null ? cardsNode.OuterXml : string.Empty) + "</accessmanager>";
			xml = XmlUtilities.ReformatXml(xml, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true });
			try
			{
				// An empty result from ReformatXml leaves the file untouched.
				if (!string.IsNullOrEmpty(xml))
					File.WriteAllText(_settingsFileName, xml);
			}
			catch (Exception exception)
			{
				exception.HandleException();
				// On a write failure the message is shown and the dialog stays open with
				// DialogResult unset.
				MessageBox.Show(exception.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			
			// Only a save closes the dialog with true; Cancel and Exit leave it false.
			DialogResult = true;
		}

		private void CmdCancelClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

		private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove lets the window be moved by dragging its title element.
			DragMove();
		}
    }
}
