/*
 * Lets the user configure how card records are exported to Primion: the two import folders,
 * advanced options, and which source database fields fill the person number, RFID code, access
 * type, end date and twenty optional info slots. All state lives in the shared
 * DriverManager.Instance settings. The settings constructor loads the settings file and pushes its
 * values into the controls. Saving copies the controls back into those settings, validates them,
 * and writes them out with the same file name. Cancel, Exit and the title bar only close or move
 * the window.
 */
namespace Dalladex.AccessControl.Primion.Views {
    using Dalladex.AccessControl.Base;
    using Dalladex.AccessControl.Base.Views;
    using SyneRa.Exceptions;
    using Dalladex.UiLocalization;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using Forms = System.Windows.Forms;
    using IODirectory = System.IO.Directory;

    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : Window, IAccessManagerUi {

        /// <summary>
        /// Settings file name given to the constructor; it is used both to load the settings and as
        /// the argument to the save call in CmdSaveClick.
        /// </summary>
        private readonly string _settingsFileName;

        #region Constructor

        public AccessManagerUi() {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// Construction order matters: the settings file is loaded before any Write… method runs,
        /// because those methods and the advanced options control read
        /// DriverManager.Instance.Settings.
        /// </summary>
        public AccessManagerUi(string settingsFileName) {
            // If InitializeComponent throws, the exception is passed to HandleException and
            // construction continues with localization and loading.
            try {
                InitializeComponent();
            } catch (Exception ex) {
                ex.HandleException();
            }
            UiLocalizationUtilities.LocalizeWindow(this);
            _settingsFileName = settingsFileName;

            DriverManager.Instance.LoadSettingsFile(_settingsFileName);

            // The parent program's name is put into the title, the directions text and the
            // field-list label, so these labels show the name of the host program.
            string programName = SystemUtils.GetParentProgramName();
            lblTitle.Text = programName + " <--> Primion";

            // The direction text contains an <ST> marker, and programName is passed to Translate
            // alongside it.
            lblSettingsDirections.Text =
                UiLocalizationUtilities.Translate(
                    "Select the <ST> fields that will be used to specfy the the Person Number,Card Number, End Date, Access Type and additional information fields",
                    programName);
            lblLobbyTrackFields.Content = programName + " " + UiLocalizationUtilities.Translate("Fields");

            // The advanced options control receives "Primion" and the loaded AdvancedOptions
            // object; ReadConfigurationFromUi later replaces that object with
            // GetAdvancedOptions().
            WriteValuesToConfigurationUi();
            WriteValuesToFieldMappingUi();
            advancedOptionsControl1.InitializeControls("Primion", DriverManager.Instance.Settings.AdvancedOptions);
        }
        #endregion

        #region Form Management

        /// <summary>
        /// Asks before closing and closes only on Yes; the Cancel button, by contrast, closes
        /// without asking.
        /// </summary>
        public void ExitApp() {
            if (MessageBox.Show(
                UiLocalizationUtilities.Translate("Close Access Manager and discard any changes made to the settings?"),
                UiLocalizationUtilities.Translate("Abandon Changes"), MessageBoxButton.YesNo,
                MessageBoxImage.Question) != MessageBoxResult.Yes) {
                return;
            }
            Close();
        }
        #endregion

        #region UI Data Transfer

        /// <summary>
        /// Write the object models to the UI.
        /// </summary>
        private void WriteValuesToConfigurationUi() {
            // Folder paths are shown as stored; trimming happens only when they are read back.
            txtCheckInFileFolder.Text = DriverManager.Instance.Settings.AddImportFileFolder;
            txtCheckOutFileFolder.Text = DriverManager.Instance.Settings.DeactivateImportFileFolder;
        }
        /// <summary>
        /// Every combo box gets the same list of source database fields, with the saved mapping
        /// passed as the value to select.
        /// </summary>
        private void WriteValuesToFieldMappingUi() {
            List<string> sourceFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            // A null field list is not sorted and is handed to FillComboBox as is; otherwise
            // List.Sort orders the names with the default string comparer, so all twenty-four
            // boxes list fields in the same order.
            if (sourceFields != null) {
                sourceFields.Sort();
            }
            Utilities.FillComboBox(cmbPersonNumber, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.ReferenceCode);

            Utilities.FillComboBox(cmbRFIDField, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.RfidCode);

            Utilities.FillComboBox(cmbAccessType, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AccessType);

            Utilities.FillComboBox(cmbEndDate, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.EndDate);

            // The ten "In" boxes map to AddInfoField1 to AddInfoField10, and the ten "Out" boxes
            // further down map to DeactivateInfoField1 to DeactivateInfoField10; the control
            // numbers and the field numbers match one to one.
            Utilities.FillComboBox(cmbInCardInfo1, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField1);

            Utilities.FillComboBox(cmbInCardInfo2, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField2);

            Utilities.FillComboBox(cmbInCardInfo3, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField3);

            Utilities.FillComboBox(cmbInCardInfo4, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField4);

            Utilities.FillComboBox(cmbInCardInfo5, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField5);

            Utilities.FillComboBox(cmbInCardInfo6, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField6);

            Utilities.FillComboBox(cmbInCardInfo7, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField7);

            Utilities.FillComboBox(cmbInCardInfo8, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField8);

            Utilities.FillComboBox(cmbInCardInfo9, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField9);

            Utilities.FillComboBox(cmbInCardInfo10, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.AddInfoField10);

            Utilities.FillComboBox(cmbOutCardInfo1, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField1);

            Utilities.FillComboBox(cmbOutCardInfo2, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField2);

            Utilities.FillComboBox(cmbOutCardInfo3, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField3);

            Utilities.FillComboBox(cmbOutCardInfo4, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField4);

            Utilities.FillComboBox(cmbOutCardInfo5, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField5);

            Utilities.FillComboBox(cmbOutCardInfo6, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField6);

            Utilities.FillComboBox(cmbOutCardInfo7, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField7);

            Utilities.FillComboBox(cmbOutCardInfo8, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField8);

            Utilities.FillComboBox(cmbOutCardInfo9, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField9);

            Utilities.FillComboBox(cmbOutCardInfo10, sourceFields,
                DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField10);
        }
        /// <summary>
        /// Populate the DriverManager's configuration settings from the GUI
        /// </summary>
        private void ReadValuesFromUi() {
            // Both readers write directly into the shared settings. CmdSaveClick calls this before
            // validating, because the validators check DriverManager.Instance.Settings and not the
            // controls.
            ReadConfigurationFromUi();

            ReadFieldMappingSettingsFromUi();
        }
        private void ReadConfigurationFromUi() {
            // Surrounding whitespace is trimmed, so a path made only of spaces is stored empty and
            // fails the blank-folder check.
            DriverManager.Instance.Settings.AddImportFileFolder = txtCheckInFileFolder.Text.Trim();
            DriverManager.Instance.Settings.DeactivateImportFileFolder = txtCheckOutFileFolder.Text.Trim();

            DriverManager.Instance.Settings.AdvancedOptions = advancedOptionsControl1.GetAdvancedOptions();
        }
        private void ReadFieldMappingSettingsFromUi() {
            // The combo box Text is stored without trimming, and an unselected box stores an empty
            // string; in AreSettingsValid that fails the four required mappings but is accepted
            // for the info fields.
            DriverManager.Instance.Settings.FieldMappings.ReferenceCode = cmbPersonNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.RfidCode = cmbRFIDField.Text;
            DriverManager.Instance.Settings.FieldMappings.AccessType = cmbAccessType.Text;
            DriverManager.Instance.Settings.FieldMappings.EndDate = cmbEndDate.Text;

            DriverManager.Instance.Settings.FieldMappings.AddInfoField1 = cmbInCardInfo1.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField2 = cmbInCardInfo2.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField3 = cmbInCardInfo3.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField4 = cmbInCardInfo4.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField5 = cmbInCardInfo5.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField6 = cmbInCardInfo6.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField7 = cmbInCardInfo7.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField8 = cmbInCardInfo8.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField9 = cmbInCardInfo9.Text;
            DriverManager.Instance.Settings.FieldMappings.AddInfoField10 = cmbInCardInfo10.Text;

            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField1 = cmbOutCardInfo1.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField2 = cmbOutCardInfo2.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField3 = cmbOutCardInfo3.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField4 = cmbOutCardInfo4.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField5 = cmbOutCardInfo5.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField6 = cmbOutCardInfo6.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField7 = cmbOutCardInfo7.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField8 = cmbOutCardInfo8.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField9 = cmbOutCardInfo9.Text;
            DriverManager.Instance.Settings.FieldMappings.DeactivateInfoField10 = cmbOutCardInfo10.Text;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Folder checks run first and stop validation on failure, so the user sees only the folder
        /// message until both folders are set and exist. After that, four mappings are required:
        /// ReferenceCode, RfidCode, AccessType and EndDate. The twenty info fields may be left
        /// empty.
        /// </summary>
        private static bool AreSettingsValid() {
            string errorMessage = string.Empty;

            bool isValid = AreConfigurationSettingsValid();
            if (!isValid) {
                return false;
            }

            // Each missing mapping adds a " - " line, so all missing fields are listed at once.
            // For example, an empty ReferenceCode and EndDate give two lines: Person Number, then
            // End Date.
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.ReferenceCode)) {
                errorMessage +=
                    " - " +
                    UiLocalizationUtilities.Translate("Person Number cannot be blank") +
                    Environment.NewLine;
                isValid = false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.RfidCode)) {
                errorMessage +=
                    " - " +
                    UiLocalizationUtilities.Translate("RFID Code cannot be blank") +
                    Environment.NewLine;
                isValid = false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.AccessType)) {
                errorMessage +=
                    " - " +
                    UiLocalizationUtilities.Translate("Access Type cannot be blank") +
                    Environment.NewLine;
                isValid = false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.EndDate)) {
                errorMessage +=
                    " - " +
                    UiLocalizationUtilities.Translate("End Date cannot be blank") +
                    Environment.NewLine;
                isValid = false;
            }

            if (isValid) {
                return true;
            }

            // The collected lines sit between a heading and a closing instruction; the dialog's
            // OK/Cancel choice is not read, and false is returned either way.
            errorMessage =
                UiLocalizationUtilities.Translate("At least one required field is not mapped.") +
                Environment.NewLine + Environment.NewLine +
                errorMessage +
                Environment.NewLine +
                UiLocalizationUtilities.Translate("Please map the missing fields and try again.");
            MessageBox.Show(errorMessage,
                UiLocalizationUtilities.Translate("Required Fields Missing"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation);
            return false;
        }
        /// <summary>
        /// Works in two passes: first that both folder settings are non-empty, then that both exist
        /// on disk. The existence pass runs only when both are non-empty, so Directory.Exists is
        /// never called with a blank path.
        /// </summary>
        private static bool AreConfigurationSettingsValid() {
            bool isValid = true;
            string importFile = DriverManager.Instance.Settings.AddImportFileFolder;
            string exportFile = DriverManager.Instance.Settings.DeactivateImportFileFolder;
            string errorMessage = string.Empty;

            if (string.IsNullOrEmpty(importFile)) {
                errorMessage +=
                    UiLocalizationUtilities.Translate("- Activation Import File Folder");
                isValid = false;
            }
            if (string.IsNullOrEmpty(exportFile)) {
                // A newline goes in only when the activation line was already added. Both missing
                // gives two lines; only the deactivation folder missing gives one line with no
                // leading blank.
                if (!isValid) {
                    errorMessage += Environment.NewLine;
                }
                errorMessage +=
                    UiLocalizationUtilities.Translate("- Deactivation Import File Folder");
                isValid = false;
            }

            if (!isValid) {
                errorMessage =
                    UiLocalizationUtilities.Translate("The following folders must be set") +
                    Environment.NewLine + errorMessage;
                MessageBox.Show(errorMessage,
                    UiLocalizationUtilities.Translate("Import File Location Missing"), MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
            }

            // The message is cleared for the existence pass; isValid is still true here, because
            // any blank folder has already returned.
            errorMessage = string.Empty;
            if (!IODirectory.Exists(importFile)) {
                errorMessage +=
                    UiLocalizationUtilities.Translate("- Activation Import File Folder");
                isValid = false;
            }
            // Same joining rule as the blank check: a newline separates the two entries only when
            // the activation folder is also missing.
            if (!IODirectory.Exists(exportFile)) {
                if (!isValid) {
                    errorMessage += Environment.NewLine;
                }
                errorMessage +=
                    UiLocalizationUtilities.Translate("- Deactivation Import File Folder");
                isValid = false;
            }

            if (isValid) {
                return true;
            }

            errorMessage =
                UiLocalizationUtilities.Translate("The following folders do not exist") +
                Environment.NewLine + errorMessage + Environment.NewLine +
                UiLocalizationUtilities.Translate("Select a different folder to continue");
            MessageBox.Show(errorMessage
                , UiLocalizationUtilities.Translate("Invalid Import File Folder")
                , MessageBoxButton.OK
                , MessageBoxImage.Exclamation);
            return false;
        }
        /// <summary>
        /// Returns true with the chosen path only when the dialog ends with OK; otherwise filePath
        /// stays empty and false is returned. The Windows Forms dialog is disposed in both cases.
        /// </summary>
        private bool BrowseForFilePath(out string filePath) {
            var fileDialog = new Forms.FolderBrowserDialog();
            bool isValidFile = false;
            filePath = string.Empty;

            if (fileDialog.ShowDialog() == Forms.DialogResult.OK) {
                filePath = fileDialog.SelectedPath;
                isValidFile = true;
            }
            fileDialog.Dispose();
            return isValidFile;
        }
        #endregion

        #region Events
        private void CmdInBrowseClick(object sender, RoutedEventArgs e) {
            // On a cancelled browse the text box keeps its previous value.
            if (!BrowseForFilePath(out var filePath)) {
                return;
            }
            txtCheckInFileFolder.Text = filePath;
        }
        /// <summary>
        /// Same as the check-in browse, but sets the deactivation folder text box.
        /// </summary>
        private void CmdOutBrowseClick(object sender, RoutedEventArgs e) {
            if (!BrowseForFilePath(out var filePath)) {
                return;
            }
            txtCheckOutFileFolder.Text = filePath;
        }

        /// <summary>
        /// Order: copy the controls into the settings, validate, write the settings using the
        /// constructor's file name, then offer to close. If validation fails, the window stays open
        /// and nothing is written, but the shared settings already hold the entered values.
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e) {
            ReadValuesFromUi();

            if (!AreSettingsValid()) {
                return;
            }

            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);

            // Answering No keeps the window open after a successful save, so more changes can be
            // made and saved again.
            if (MessageBox.Show(
                UiLocalizationUtilities.Translate(
                    "The configuration has been saved.<NL><NL>Do you want to close Access Manager?"),
                UiLocalizationUtilities.Translate("Success")
                , MessageBoxButton.YesNo
                , MessageBoxImage.Question) != MessageBoxResult.Yes) {
                return;
            }
            // DialogResult is set to true only on this path, so a ShowDialog caller can tell a
            // saved-and-closed window from one closed by Cancel or Exit.
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// Closes at once without confirmation and without setting DialogResult, leaving whatever
        /// the user entered unsaved.
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e) {
            Close();
        }
        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button is held; this is why the handler is
            // attached to the left-button-down event of the title area.
            DragMove();
        }
        /// <summary>
        /// Exit goes through ExitApp's Yes/No confirmation, unlike Cancel.
        /// </summary>
        private void CmdExitClick(object sender, RoutedEventArgs e) {
            ExitApp();
        }
        #endregion

    }
}
