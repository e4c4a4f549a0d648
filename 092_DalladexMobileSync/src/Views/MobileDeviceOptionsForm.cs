/*
 * A WinForms dialog for choosing the location stored on a connected mobile device and for removing
 * data from that device. The constructor builds the controls and fills the location list from
 * ApplicationServices.GetLocations, preselecting the id read from the device through
 * MobileSyncServices; Init then applies translated texts. OK and each delete button first refuse
 * to act while the mobile application is running; the delete buttons then ask for confirmation,
 * call the matching MobileSyncServices delete and report the outcome. OK writes the selected
 * location back to the device unless a full data removal succeeded earlier in this session,
 * tracked in _dataRemovedFromDevice, then sets DialogResult and hides the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalladex.MobileSync.Services;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.MobileSync.Views
{
    /// <summary>
    /// Cancel returns DialogResult.Cancel through the value set on cancelButton in
    /// InitializeComponent and never touches the device; OK hides the form instead of disposing it,
    /// so the caller can still read DialogResult afterwards.
    /// </summary>
    public class MobileDeviceOptionsForm : Form, IView
    {
        /// <summary>
        /// Set only after DeleteAllDataOnDevice reports success and never cleared on this instance;
        /// once true, OkButtonClick skips ReadValuesFromUi, so no location is written to the wiped
        /// device.
        /// </summary>
        private bool _dataRemovedFromDevice = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Button cancelButton;
        private Button OkButton;
        private ComboBox LocationComboBox;
        private Label LocationInstructionsLabel;
        private Label MobileDeviceOptionsLabel;
        private Label AdvancedLabel;
        private Label AdvancedInstructionsLabel;
        private Button DeleteGroupRecordsButton;
        private Button DeleteLogButton;
        /// <summary>
        /// Drawn 460 by 2 pixels with a Fixed3D border, so it shows as a divider line above the OK,
        /// Cancel and remove-all-data row rather than as text.
        /// </summary>
        private Label label4;
        private Button DeleteAllGroupRecordsButton;
        private Button DeleteAllLogsButton;
        private Button DeleteAllDataButton;

        public MobileDeviceOptionsForm()
        {
            // Must run before WriteValuesToUi, which reads and enables LocationComboBox and
            // OkButton; texts stay as the lowercase designer placeholders until Init is called.
            InitializeComponent();
            WriteValuesToUi();
        }

        public void Init()
		{
			// Localization is done here rather than in the constructor, so a caller that never
			// calls Init shows the placeholder texts.
			LocalizeForm();
		}

		public void LocalizeView()
		{
		}

		public void EnableControls(bool enable)
		{
		}

		private void LocalizeForm()
		{
			// Overwrites each designer placeholder text, including the window caption, with its
			// translated string.
			Text = UiLocalizationUtilities.Translate("Mobile Device Options");
			MobileDeviceOptionsLabel.Text = UiLocalizationUtilities.Translate("Mobile Device Location");
			LocationInstructionsLabel.Text = UiLocalizationUtilities.Translate("Set the location where the mobile device will be used:");
			AdvancedLabel.Text = UiLocalizationUtilities.Translate("Advanced");
			AdvancedInstructionsLabel.Text = UiLocalizationUtilities.Translate("Manage data on the mobile device.");
			DeleteLogButton.Text = UiLocalizationUtilities.Translate("Remove Current Log Entries");
			DeleteGroupRecordsButton.Text = UiLocalizationUtilities.Translate("Remove Current Group");
			DeleteAllLogsButton.Text = UiLocalizationUtilities.Translate("Remove All Log Entries");
			DeleteAllGroupRecordsButton.Text = UiLocalizationUtilities.Translate("Remove All Groups");
			DeleteAllDataButton.Text = UiLocalizationUtilities.Translate("Remove All Device Application Data");
			OkButton.Text = UiLocalizationUtilities.Translate("OK");
			cancelButton.Text = UiLocalizationUtilities.Translate("Cancel");
        }

        private void WriteValuesToUi()
        {
            try
            {
                // Cleared first so a repeated call does not append a second copy of every
                // location.
                LocationComboBox.Items.Clear();
                // The device's current location id is read before the list is built and is used
                // afterwards to pick the matching entry.
                int locationId = MobileSyncServices.Instance().GetMobileDeviceLocationId();
                var locations = ApplicationServices.GetLocations();
                foreach (var location in locations)
                {
                    // Each entry keeps the location id as Key and its name as Value;
                    // ReadValuesFromUi later reads Key back from the selected entry.
                    DalladexKeyValuePair<int, String> pair = new DalladexKeyValuePair<int, String>(location.Key, location.Value);
                    LocationComboBox.Items.Add(pair);
                }
                LocationComboBox.SelectItemByKey(locationId, true);
            }
            catch (Exception ex)
            {
                // HandleException decides the outcome: when it returns true the exception is
                // rethrown to the caller, otherwise it is swallowed and the dialog opens with
                // whatever items were added before the failure.
                if (ex.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, swallow and rethrow alike. For example, three locations give
                // Count 3 and both controls enabled, while a throw from GetMobileDeviceLocationId
                // leaves Count 0 and disables both, leaving only Cancel and the delete buttons
                // usable.
                LocationComboBox.Enabled = LocationComboBox.Items.Count > 0;
                OkButton.Enabled = LocationComboBox.Items.Count > 0;
            }
        }

        private void ReadValuesFromUi()
        {
            // Unboxes the chosen entry that WriteValuesToUi added; its Key is the location id that
            // is written to the device.
            var selectedItem = (DalladexKeyValuePair<int, string>)LocationComboBox.SelectedItem;
            int locationId = selectedItem.Key;
            MobileSyncServices.Instance().WriteLocationInfoToDevice(locationId);
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Checked before DialogResult is set, so a refused click leaves the dialog open with
            // its result unchanged.
            if (MobileSyncServices.Instance().IsMobileAppRunning())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("The mobile application is currently running. Please close the application on the mobile device and try again."), UiLocalizationUtilities.Translate("Close Mobile Application"));
                return;
            }

            DialogResult = DialogResult.OK;
            // After a successful remove-all-data the location write is skipped, but the dialog
            // still closes with OK.
            if (!_dataRemovedFromDevice)
            {
                // If the write to the device throws, the exception leaves this handler and Hide is
                // not reached.
                ReadValuesFromUi();
            }
            Hide();
        }

        private void DeleteLogButtonClick(object sender, EventArgs e)
        {
            // Shares DeleteLogHandler with the remove-all button; false limits removal to the
            // current group's log entries.
            DeleteLogHandler(sender, e, false);
        }

        private void DeleteAllLogsButtonClick(object sender, EventArgs e)
        {
            DeleteLogHandler(sender, e, true);
        }

        /// <summary>
        /// Handles delete log events.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <param name="deleteAllRecords">Specifies whether to delete all log records or the current group records.</param>
        private void DeleteLogHandler(object sender, EventArgs e, bool deleteAllRecords)
        {
            // Same running-application guard as OK; nothing is asked or deleted while the device
            // application is open.
            if (MobileSyncServices.Instance().IsMobileAppRunning())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("The mobile application is currently running. Please close the application on the mobile device and try again."), UiLocalizationUtilities.Translate("Close Mobile Application"));
                return;
            }

            string questionText = deleteAllRecords ? UiLocalizationUtilities.Translate("Are you sure that you want to remove all log data from the mobile device?") : UiLocalizationUtilities.Translate("Are you sure that you want to remove log data for current group from the mobile device?");
            string caption = deleteAllRecords ? UiLocalizationUtilities.Translate("Confirm Remove All") : UiLocalizationUtilities.Translate("Confirm Remove Current");
            // A Yes/No box returns only Yes or No, so every answer other than No goes on to the
            // deletion.
            if (MessageBox.Show(questionText, caption, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            // Definitely assigned once the try completes; if DeleteLogEntriesOnDevice throws, the
            // finally restores the cursor and the exception propagates with no result message.
            bool deleted;
            MobileSyncServices mobileSyncServices = MobileSyncServices.Instance();

            try
            {
                Cursor = Cursors.WaitCursor;
                deleted = mobileSyncServices.DeleteLogEntriesOnDevice(deleteAllRecords);
                if (deleted)
                {
                    // Log removal is paired with ClearImportSyncInfo, which takes no scope flag,
                    // unlike the group path's ClearExportSyncInfo.
                    if (!mobileSyncServices.ClearImportSyncInfo())
                    {
                        MessageBox.Show(UiLocalizationUtilities.Translate("Unable to update the sync info file. Check that the device is connected and try again."), UiLocalizationUtilities.Translate("Sync Info Update Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Returning here still runs the finally, so the cursor is reset and the
                        // success message below is not shown.
                        return;
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Nested choices give four messages: for example deleted true with deleteAllRecords
            // false gives the current-group success text, while deleted false with true gives the
            // remove-all failure text.
            string messageBoxText = deleted ? (deleteAllRecords ? UiLocalizationUtilities.Translate("All Log data was removed from the mobile device.") : UiLocalizationUtilities.Translate("Log data for current group was removed from the mobile device.")) : (deleteAllRecords ? UiLocalizationUtilities.Translate("Unable to remove the all log data from the mobile device.") : UiLocalizationUtilities.Translate("Unable to remove the log data for current group from the mobile device."));
            string messageBoxCaption = deleted ? (deleteAllRecords ? UiLocalizationUtilities.Translate("All Log Data Removed Successfully") : UiLocalizationUtilities.Translate("Current Log Data Removed Successfully")) : (deleteAllRecords ? UiLocalizationUtilities.Translate("Could Not Remove All Log Data") : UiLocalizationUtilities.Translate("Could Not Remove Log Data For Current Group"));
            // Success is shown with no icon and any failure with the error icon.
            MessageBoxIcon icon = deleted ? MessageBoxIcon.None : MessageBoxIcon.Error;

            MessageBox.Show(messageBoxText, messageBoxCaption, MessageBoxButtons.OK, icon);
        }

        private void DeleteGroupRecordsButtonClick(object sender, EventArgs e)
        {
            // Shares DeleteGroupRecordsHandler with the remove-all-groups button; false limits
            // removal to the current group.
            DeleteGroupRecordsHandler(sender, e, false);
        }

        private void DeleteAllGroupRecordsButtonClick(object sender, EventArgs e)
        {
            DeleteGroupRecordsHandler(sender, e, true);
        }

        /// <summary>
        /// Handles delete group records events.
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <param name="deleteAllRecords">Specifies whether to delete all group records or the current group records.</param>
        private void DeleteGroupRecordsHandler(object sender, EventArgs e, bool deleteAllRecords)
        {
            // Same guard as the other device actions; it returns before any confirmation is asked.
            if (MobileSyncServices.Instance().IsMobileAppRunning())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("The mobile application is currently running. Please close the application on the mobile device and try again."), UiLocalizationUtilities.Translate("Close Mobile Application"));
                return;
            }

            string questionText = deleteAllRecords ? UiLocalizationUtilities.Translate("Are you sure that you want to remove all groups on the mobile device?") : UiLocalizationUtilities.Translate("Are you sure that you want to remove current group on the mobile device?");
            string caption = deleteAllRecords ? UiLocalizationUtilities.Translate("Confirm Remove All") : UiLocalizationUtilities.Translate("Confirm Remove Current");
            if (MessageBox.Show(questionText, caption, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            bool deleted;
            MobileSyncServices mobileSyncServices = MobileSyncServices.Instance();
            try
            {
                Cursor = Cursors.WaitCursor;
                // Mirrors the log path, but deletes customer records and passes the same scope
                // flag on to ClearExportSyncInfo.
                deleted = mobileSyncServices.DeleteCustomerRecordsOnDevice(deleteAllRecords);
                if (deleted)
                {
                    if (!mobileSyncServices.ClearExportSyncInfo(deleteAllRecords))
                    {
                        MessageBox.Show(UiLocalizationUtilities.Translate("Unable to update the sync info file. Check that the device is connected and try again."), UiLocalizationUtilities.Translate("Sync Info Update Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Returning inside the try still runs the finally, so the cursor is
                        // restored before leaving.
                        return;
                    }
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Chooses one of four texts from the outcome and scope, the same way as the log
            // handler.
            string messageBoxText = deleted ? (deleteAllRecords ? UiLocalizationUtilities.Translate("All Groups were removed from the mobile device.") : UiLocalizationUtilities.Translate("Current group was removed from the mobile device.")) : (deleteAllRecords ? UiLocalizationUtilities.Translate("Unable to remove the all groups from the mobile device.") : UiLocalizationUtilities.Translate("Unable to remove the current group from the mobile device."));
            string messageBoxCaption = deleted ? (deleteAllRecords ? UiLocalizationUtilities.Translate("All Groups Removed Successfully") : UiLocalizationUtilities.Translate("Current Group Removed Successfully")) : (deleteAllRecords ? UiLocalizationUtilities.Translate("Could Not Remove All Groups") : UiLocalizationUtilities.Translate("Could Not Remove Current Group"));
            MessageBoxIcon icon = deleted ? MessageBoxIcon.None : MessageBoxIcon.Error;

            MessageBox.Show(messageBoxText, messageBoxCaption, MessageBoxButtons.OK, icon);
        }

        private void DeleteAllDataButtonClick(object sender, EventArgs e)
        {
            // Uses if/else instead of an early return, so nothing below runs while the application
            // is running.
            if (MobileSyncServices.Instance().IsMobileAppRunning())
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("The mobile application is currently running. Please close the application on the mobile device and try again."), UiLocalizationUtilities.Translate("Close Mobile Application"));
            }
            else
            {
                // The warning and the question are translated separately and joined with a blank
                // line between them.
                var questionText = (UiLocalizationUtilities.Translate("WARNING: This will delete all Dalladex application records, logs, and configuration data on the mobile device. You will have to re-activate the Dalladex software to use it again.") + "\r\n\r\n" + UiLocalizationUtilities.Translate("Are you sure that you want to remove all application data on the mobile device?"));
                string caption = UiLocalizationUtilities.Translate("Confirm Remove All Data");
                if (MessageBox.Show(questionText, caption, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }

                var mobileSyncServices = MobileSyncServices.Instance();

                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Unlike the other removals, no sync info file is cleared after this call.
                    bool deleted = mobileSyncServices.DeleteAllDataOnDevice();
                    if (deleted)
                    {
                        // Recorded so that a later OK does not write the location to the device.
                        _dataRemovedFromDevice = true;
                    }
                    string messageBoxText = deleted ? UiLocalizationUtilities.Translate("All application data was removed from the mobile device.") : UiLocalizationUtilities.Translate("Unable to remove the all application data from the mobile device.");
                    string messageBoxCaption = deleted ? UiLocalizationUtilities.Translate("All Application Data Removed Successfully") : UiLocalizationUtilities.Translate("Could Not Remove All Application Data");
                    var icon = deleted ? MessageBoxIcon.None : MessageBoxIcon.Error;

                    // Shown inside the try, so the wait cursor stays on the form until the user
                    // closes this message.
                    MessageBox.Show(messageBoxText, messageBoxCaption, MessageBoxButtons.OK, icon);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on an explicit dispose and only when it
            // exists; the base class then disposes the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileDeviceOptionsForm));
            this.cancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.LocationComboBox = new System.Windows.Forms.ComboBox();
            this.LocationInstructionsLabel = new System.Windows.Forms.Label();
            this.MobileDeviceOptionsLabel = new System.Windows.Forms.Label();
            this.AdvancedLabel = new System.Windows.Forms.Label();
            this.AdvancedInstructionsLabel = new System.Windows.Forms.Label();
            this.DeleteGroupRecordsButton = new System.Windows.Forms.Button();
            this.DeleteLogButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.DeleteAllGroupRecordsButton = new System.Windows.Forms.Button();
            this.DeleteAllLogsButton = new System.Windows.Forms.Button();
            this.DeleteAllDataButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(355, 232);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(105, 35);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // OkButton
            // 
            this.OkButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OkButton.Location = new System.Drawing.Point(245, 232);
            this.OkButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(105, 35);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "ok";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // LocationComboBox
            // 
            this.LocationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LocationComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LocationComboBox.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.LocationComboBox.FormattingEnabled = true;
            this.LocationComboBox.Location = new System.Drawing.Point(11, 48);
            this.LocationComboBox.Name = "LocationComboBox";
            this.LocationComboBox.Size = new System.Drawing.Size(449, 23);
            this.LocationComboBox.TabIndex = 0;
            // 
            // LocationInstructionsLabel
            // 
            this.LocationInstructionsLabel.AutoSize = true;
            this.LocationInstructionsLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LocationInstructionsLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.LocationInstructionsLabel.Location = new System.Drawing.Point(11, 29);
            this.LocationInstructionsLabel.Name = "LocationInstructionsLabel";
            this.LocationInstructionsLabel.Size = new System.Drawing.Size(262, 15);
            this.LocationInstructionsLabel.TabIndex = 48;
            this.LocationInstructionsLabel.Text = "set the location where the mobile device is used.";
            // 
            // MobileDeviceOptionsLabel
            // 
            this.MobileDeviceOptionsLabel.AutoSize = true;
            this.MobileDeviceOptionsLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MobileDeviceOptionsLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.MobileDeviceOptionsLabel.Location = new System.Drawing.Point(11, 10);
            this.MobileDeviceOptionsLabel.Name = "MobileDeviceOptionsLabel";
            this.MobileDeviceOptionsLabel.Size = new System.Drawing.Size(132, 15);
            this.MobileDeviceOptionsLabel.TabIndex = 53;
            this.MobileDeviceOptionsLabel.Text = "mobile device location";
            // 
            // AdvancedLabel
            // 
            this.AdvancedLabel.AutoSize = true;
            this.AdvancedLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.AdvancedLabel.Location = new System.Drawing.Point(11, 88);
            this.AdvancedLabel.Name = "AdvancedLabel";
            this.AdvancedLabel.Size = new System.Drawing.Size(60, 15);
            this.AdvancedLabel.TabIndex = 55;
            this.AdvancedLabel.Text = "advanced";
            // 
            // AdvancedInstructionsLabel
            // 
            this.AdvancedInstructionsLabel.AutoSize = true;
            this.AdvancedInstructionsLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedInstructionsLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.AdvancedInstructionsLabel.Location = new System.Drawing.Point(11, 107);
            this.AdvancedInstructionsLabel.Name = "AdvancedInstructionsLabel";
            this.AdvancedInstructionsLabel.Size = new System.Drawing.Size(193, 15);
            this.AdvancedInstructionsLabel.TabIndex = 54;
            this.AdvancedInstructionsLabel.Text = "manage data on the mobile device.";
            // 
            // DeleteGroupRecordsButton
            // 
            this.DeleteGroupRecordsButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteGroupRecordsButton.Location = new System.Drawing.Point(245, 127);
            this.DeleteGroupRecordsButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.DeleteGroupRecordsButton.Name = "DeleteGroupRecordsButton";
            this.DeleteGroupRecordsButton.Size = new System.Drawing.Size(215, 35);
            this.DeleteGroupRecordsButton.TabIndex = 2;
            this.DeleteGroupRecordsButton.Text = "delete current group";
            this.DeleteGroupRecordsButton.UseVisualStyleBackColor = true;
            this.DeleteGroupRecordsButton.Click += new System.EventHandler(this.DeleteGroupRecordsButtonClick);
            // 
            // DeleteLogButton
            // 
            this.DeleteLogButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteLogButton.Location = new System.Drawing.Point(11, 127);
            this.DeleteLogButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.DeleteLogButton.Name = "DeleteLogButton";
            this.DeleteLogButton.Size = new System.Drawing.Size(215, 35);
            this.DeleteLogButton.TabIndex = 1;
            this.DeleteLogButton.Text = "delete current log entries";
            this.DeleteLogButton.UseVisualStyleBackColor = true;
            this.DeleteLogButton.Click += new System.EventHandler(this.DeleteLogButtonClick);
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(6, 217);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(460, 2);
            this.label4.TabIndex = 58;
            this.label4.Text = "label4";
            // 
            // DeleteAllGroupRecordsButton
            // 
            this.DeleteAllGroupRecordsButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteAllGroupRecordsButton.Location = new System.Drawing.Point(245, 168);
            this.DeleteAllGroupRecordsButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.DeleteAllGroupRecordsButton.Name = "DeleteAllGroupRecordsButton";
            this.DeleteAllGroupRecordsButton.Size = new System.Drawing.Size(215, 35);
            this.DeleteAllGroupRecordsButton.TabIndex = 60;
            this.DeleteAllGroupRecordsButton.Text = "delete all groups";
            this.DeleteAllGroupRecordsButton.UseVisualStyleBackColor = true;
            this.DeleteAllGroupRecordsButton.Click += new System.EventHandler(this.DeleteAllGroupRecordsButtonClick);
            // 
            // DeleteAllLogsButton
            // 
            this.DeleteAllLogsButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteAllLogsButton.Location = new System.Drawing.Point(11, 168);
            this.DeleteAllLogsButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.DeleteAllLogsButton.Name = "DeleteAllLogsButton";
            this.DeleteAllLogsButton.Size = new System.Drawing.Size(215, 35);
            this.DeleteAllLogsButton.TabIndex = 59;
            this.DeleteAllLogsButton.Text = "delete all log entries";
            this.DeleteAllLogsButton.UseVisualStyleBackColor = true;
            this.DeleteAllLogsButton.Click += new System.EventHandler(this.DeleteAllLogsButtonClick);
            // 
            // DeleteAllDataButton
            // 
            this.DeleteAllDataButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeleteAllDataButton.Location = new System.Drawing.Point(11, 232);
            this.DeleteAllDataButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.DeleteAllDataButton.Name = "DeleteAllDataButton";
            this.DeleteAllDataButton.Size = new System.Drawing.Size(215, 35);
            this.DeleteAllDataButton.TabIndex = 61;
            this.DeleteAllDataButton.Text = "delete all device application data";
            this.DeleteAllDataButton.UseVisualStyleBackColor = true;
            this.DeleteAllDataButton.Click += new System.EventHandler(this.DeleteAllDataButtonClick);
            // 
            // MobileDeviceOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(474, 278);
            this.Controls.Add(this.DeleteAllDataButton);
            this.Controls.Add(this.DeleteAllGroupRecordsButton);
            this.Controls.Add(this.DeleteAllLogsButton);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.DeleteGroupRecordsButton);
            this.Controls.Add(this.DeleteLogButton);
            this.Controls.Add(this.AdvancedLabel);
            this.Controls.Add(this.AdvancedInstructionsLabel);
            this.Controls.Add(this.MobileDeviceOptionsLabel);
            this.Controls.Add(this.LocationComboBox);
            this.Controls.Add(this.LocationInstructionsLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OkButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MobileDeviceOptionsForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "mobile device options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
