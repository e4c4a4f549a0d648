/*
 * A WPF window for editing the DSX driver's settings, all of which live on the shared
 * DriverManager.Instance singleton. The constructor that takes a settings path loads that file,
 * then copies the configuration, field mappings and advanced options into the controls. The Save
 * button copies the controls back into the shared settings, validates them and writes them to the
 * same path. The test buttons build a separate mapping from the debug text boxes, run an add,
 * modify or delete command, and show the result XML. Every read from the UI overwrites the
 * in-memory settings straight away, with no undo.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.UiLocalization;
using MessageBox = System.Windows.MessageBox;
using Utilities = Dalladex.AccessControl.Base.Utilities;

namespace Dalladex.AccessControl.Dsx.Views
{
    /// <summary>
    /// Interaction logic for AccessManagerUi.xaml
    /// </summary>
    public partial class AccessManagerUi : Window, IAccessManagerUi
    {
        /// <summary>
        /// Set only by the constructor that takes a settings path; with the default constructor it
        /// stays null.
        /// </summary>
        private readonly string _settingsFileName;

        #region "Construction"

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AccessManagerUi()
        {
            // This constructor neither loads settings nor fills any controls.
            this.InitializeComponent();
            this.LocalizeWindow();
        }

        public AccessManagerUi(string settingsXml)
        {
            InitializeComponent();
            this.LocalizeWindow();

            _settingsFileName = settingsXml;
            // Loading has to happen before the Write calls below, because they read from
            // DriverManager.Instance.Settings.
            DriverManager.Instance.LoadSettingsFile(_settingsFileName);

            var parentName = SystemUtils.GetParentProgramName();
            lblTitle.Text = parentName + @" <--> DSX";
            // The parent program name is passed as both arguments to Translate.
            lblSettingsDirections.Text =
                "Enter the DSX Access Level that visitors will be assigned and map the DSX group fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the DSX system.".Translate(
                    parentName, parentName);
            lblLobbyTrackFields.Content = DriverManager.Instance.CardSourceProps.CardSourceName + " " + "Fields".Translate();

            // Configuration and mappings are shown first; the advanced options control then gets
            // the loaded options, and ReadConfigurationFromUi reads them back through
            // GetAdvancedOptions.
            WriteValuesToConfigurationUi();
            WriteValuesToFieldMappingUi();
            AdvancedOptionsControl1.InitializeControls("DSX", DriverManager.Instance.Settings.AdvancedOptions);
        }

        /// <summary>
        /// Exit the Access Manager
        /// </summary>
        public void ExitApp()
        {
            // Closes only when the localized confirmation returns true; otherwise the window stays
            // open.
            if (Base.Localization.ShowCloseAccessManagerMessage())
                Close();
        }

        private void WriteValuesToConfigurationUi()
        {
            txtImportFileFolder.Text = DriverManager.Instance.Settings.ImportFileFolder;
            txtLocationNum.Text = DriverManager.Instance.Settings.FieldMappings.DsxLocation;
            txtUDFFieldNumber.Text = DriverManager.Instance.Settings.FieldMappings.DsxUniqueIdUdf;

            // The stored bool is assigned to the nullable IsChecked property, so the box is always
            // either checked or unchecked here.
            chkIsVisitor.IsChecked = DriverManager.Instance.Settings.FieldMappings.IsVisitor;
        }

        private void WriteValuesToFieldMappingUi()
        {
            txtDsxAccessLevel.Text = DriverManager.Instance.Settings.FieldMappings.DsxAccessLevel;
            // Stored as an int; ReadFieldMappingSettingsFromUi converts the spinner value back
            // with Convert.ToInt32.
            spinnerImageType.Value = DriverManager.Instance.Settings.FieldMappings.ImageType;

            var dbFields = DriverManager.Instance.CardSourceProps.CardSourceDatabaseFields;
            // Sorts the list that CardSourceProps returns before the combo boxes are filled, so
            // all of them list fields in the same order; the null-conditional call skips a null
            // list.
            dbFields?.Sort();
            
            // Each combo box gets the same field list, plus the saved mapping that it should show.
            Utilities.FillComboBox(cmbUniqueId, dbFields, DriverManager.Instance.Settings.FieldMappings.UniqueId);
            Utilities.FillComboBox(cmbCardCode, dbFields, DriverManager.Instance.Settings.FieldMappings.CardCode);
            Utilities.FillComboBox(cmbCardNumber, dbFields, DriverManager.Instance.Settings.FieldMappings.CardNumber);
            Utilities.FillComboBox(cmbFirstName, dbFields, DriverManager.Instance.Settings.FieldMappings.FirstName);
            Utilities.FillComboBox(cmbLastName, dbFields, DriverManager.Instance.Settings.FieldMappings.LastName);
            Utilities.FillComboBox(cmbCompany, dbFields, DriverManager.Instance.Settings.FieldMappings.Company);
            Utilities.FillComboBox(cmbEnableDate, dbFields, DriverManager.Instance.Settings.FieldMappings.StartDate);
            Utilities.FillComboBox(cmbExpirationDate, dbFields, DriverManager.Instance.Settings.FieldMappings.EndDate);
            Utilities.FillComboBox(cmbPIN, dbFields, DriverManager.Instance.Settings.FieldMappings.Pin);
            Utilities.FillComboBox(cmbImagePath, dbFields, DriverManager.Instance.Settings.FieldMappings.ImageFilePath);
        }



        /// <summary>
        /// Configuration is read first, then mappings; both write straight into the shared
        /// settings, so Save and the test buttons both change the in-memory settings even when
        /// validation later fails.
        /// </summary>
        private void ReadValuesFromUi()
        {
            ReadConfigurationFromUi();
            ReadFieldMappingSettingsFromUi();
        }

        private void ReadConfigurationFromUi()
        {
            // Text boxes are trimmed, but combo box text is stored as typed.
            DriverManager.Instance.Settings.ImportFileFolder = txtImportFileFolder.Text.Trim();
            DriverManager.Instance.Settings.FieldMappings.DsxLocation = txtLocationNum.Text.Trim();
            DriverManager.Instance.Settings.FieldMappings.DsxUniqueIdUdf = txtUDFFieldNumber.Text.Trim();

            // IsChecked is a nullable bool, so this goes through the object overload, where null
            // becomes false; an indeterminate box therefore counts as unchecked.
            DriverManager.Instance.Settings.FieldMappings.IsVisitor = Convert.ToBoolean(chkIsVisitor.IsChecked);

            DriverManager.Instance.Settings.AdvancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();
        }

        private void ReadFieldMappingSettingsFromUi()
        {
            DriverManager.Instance.Settings.FieldMappings.DsxAccessLevel = txtDsxAccessLevel.Text.Trim();

            // Text is used rather than the selected item, so a field name typed into the combo box
            // is stored even if it is not in the list.
            DriverManager.Instance.Settings.FieldMappings.UniqueId = cmbUniqueId.Text;
            DriverManager.Instance.Settings.FieldMappings.CardCode = cmbCardCode.Text;
            DriverManager.Instance.Settings.FieldMappings.CardNumber = cmbCardNumber.Text;
            DriverManager.Instance.Settings.FieldMappings.FirstName = cmbFirstName.Text;
            DriverManager.Instance.Settings.FieldMappings.LastName = cmbLastName.Text;
            DriverManager.Instance.Settings.FieldMappings.Company = cmbCompany.Text;
            DriverManager.Instance.Settings.FieldMappings.StartDate = cmbEnableDate.Text;
            DriverManager.Instance.Settings.FieldMappings.EndDate = cmbExpirationDate.Text;
            DriverManager.Instance.Settings.FieldMappings.Pin = cmbPIN.Text;
            DriverManager.Instance.Settings.FieldMappings.ImageFilePath = cmbImagePath.Text;
            DriverManager.Instance.Settings.FieldMappings.ImageType = Convert.ToInt32(spinnerImageType.Value);
        }

        /// <summary>
        /// Builds a new mapping that the saved settings do not hold: the record values come from
        /// the debug text boxes, while visitor flag, location, UDF number and access level come
        /// from the same configuration controls used for saving. ImageFilePath and ImageType are
        /// not set here.
        /// </summary>
        private DsxFieldMappings ReadDebugDataFromUi()
        {
            DsxFieldMappings dbFields = new DsxFieldMappings();

            dbFields.IsVisitor = Convert.ToBoolean(chkIsVisitor.IsChecked);
            dbFields.DsxLocation = txtLocationNum.Text.Trim();
            dbFields.DsxUniqueIdUdf = txtUDFFieldNumber.Text.Trim();

            dbFields.DsxAccessLevel = txtDsxAccessLevel.Text.Trim();

            dbFields.UniqueId = txtUniqueId.Text;
            dbFields.CardCode = txtCardCode.Text;
            dbFields.CardNumber = txtCardNo.Text;
            dbFields.FirstName = txtFirstname.Text;
            dbFields.LastName = txtLastname.Text;
            dbFields.Company = txtCompany.Text;
            dbFields.StartDate = txtStartDate.Text;
            dbFields.EndDate = txtEndDate.Text;
            dbFields.Pin = txtPIN.Text;

            return dbFields;
        }

        #endregion

        #region "Validation"

        /// <summary>
        /// The configuration checks run first and stop at the first failure, each with its own
        /// message box. The required-field checks then collect every missing mapping into a single
        /// message.
        /// </summary>
        private static bool AreSettingsValid()
        {
            // Gathers one line per missing field, such as " - Unique ID cannot be blank".
            var multipleErrors = string.Empty;

            var settingsValid = AreConfigurationSettingsValid();
            if (!settingsValid)
                return false;

            //See if Required Fields are mapped:
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.UniqueId))
            {
                multipleErrors += " - Unique ID cannot be blank".Translate() + Environment.NewLine;
                settingsValid = false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LastName))
            {
                multipleErrors += " - Last Name cannot be blank".Translate() + Environment.NewLine;
                settingsValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.Company))
            {
                multipleErrors += " - Company cannot be blank".Translate() + Environment.NewLine;
                settingsValid = false;
            }
            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.CardCode))
            {
                multipleErrors += " - Card Code cannot be blank".Translate() + Environment.NewLine;
                settingsValid = false;
            }

            // Example: if LastName and CardCode are empty, the box shows the header, a blank line,
            // those two lines and the closing instruction.
            if (!settingsValid)
            {
                multipleErrors = "At least one required field is not mapped.".Translate() + Environment.NewLine + Environment.NewLine +
                    multipleErrors + Environment.NewLine + "Please map the missing fields and try again.".Translate();

                // The button that was clicked is not checked; the method returns false either way.
                MessageBox.Show(multipleErrors, "Required Fields(s) Missing".Translate(), MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the import folder, then the location number, then the UDF number, each with its
        /// own message box.
        /// </summary>
        private static bool AreConfigurationSettingsValid()
        {
            var errorMsg = "";
            var importFolder = DriverManager.Instance.Settings.ImportFileFolder;

            if (string.IsNullOrEmpty(importFolder))
            {
                errorMsg = "The location where the import file is to be written to must be set.".Translate();
                MessageBox.Show(errorMsg, "Import File Location Missing".Translate(), MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                return false;
            }

            // Directory.Exists also returns false for a path that is malformed or that the process
            // cannot access, so those cases show this message too.
            if (!Directory.Exists(importFolder))
            {
                errorMsg = "The entered Import File Folder does not exist.  Select a different folder.".Translate();
                MessageBox.Show(errorMsg, "Invalid Import File Folder".Translate(), MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.DsxLocation))
            {
                errorMsg = "Enter a location number for this group.".Translate();
                MessageBox.Show(errorMsg, "Required Location Number Missing".Translate(), MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.DsxUniqueIdUdf))
            {
                errorMsg = "Enter the user defined field number that corresponsed with the Unique ID field.".Translate();
                MessageBox.Show(errorMsg, "Unique ID UDF Number Missing".Translate(), MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return true;
        }

        #endregion

        #region "Button Events"

        /// <summary>
        /// Uses the Windows Forms folder dialog. The chosen path only goes into the text box; the
        /// settings pick it up on the next ReadValuesFromUi.
        /// </summary>
        private void CmdBrowseClick(object sender, RoutedEventArgs e)
        {
            // Disposed after the dialog is closed.
            var folderDlg = new System.Windows.Forms.FolderBrowserDialog();

            if (folderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtImportFileFolder.Text = folderDlg.SelectedPath;
            }

            folderDlg.Dispose();
        }

        /// <summary>
        /// Each test button clears the output, pushes the current UI into the shared settings so
        /// the command uses the current configuration, runs the command on the debug values and
        /// shows a timestamp followed by the driver's result XML.
        /// </summary>
        private void CmdAddVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();

            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.AddVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdModifyVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();

            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.ModifyVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        private void CmdDeleteVisitorClick(object sender, RoutedEventArgs e)
        {
            txtResult.Clear();

            ReadValuesFromUi();
            DriverManager.Instance.DebugExecuteCommand(ReadDebugDataFromUi(), AcsCommands.DeleteVisitor);
            txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
        }

        /// <summary>
        /// Writes the file only after validation passes. The window closes only if the localized
        /// saved message returns true.
        /// </summary>
        private void CmdSaveClick(object sender, RoutedEventArgs e)
        {
            ReadValuesFromUi();

            if (!AreSettingsValid()) return;

            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(_settingsFileName);

            if (Base.Localization.ShowSettingsSavedMessage())
            {
                // For a window opened with ShowDialog, this tells the caller that the settings
                // were saved.
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Closes without writing the file and without the confirmation that ExitApp shows. Any
        /// settings already changed in memory by the test buttons stay changed.
        /// </summary>
        private void CmdCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CmdExitClick(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        #endregion

        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse while the left button is held, which is
            // guaranteed by this MouseLeftButtonDown handler.
            this.DragMove();
        }
    }
}
