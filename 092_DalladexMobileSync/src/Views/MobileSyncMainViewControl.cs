/*
 * Lets the user pick a card source (group) and start an export to, or an import from, the mobile
 * device. Init fills the combo box from the server's card sources and selects the one
 * VeldaVioDataManager has loaded. Choosing another group loads that card source into the shared
 * data manager. Both buttons first check that a device is connected and has a location, then hand
 * the chosen options to a new SyncTaskController, which runs the task with the containing form as
 * owner.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views;
using Dalladex.MobileSync.Controllers;
using Dalladex.MobileSync.Services;
using Dalladex.UiLocalization;
using Dalladex.VeldaVio;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.MobileSync.Views
{
    /// <summary>
    /// The group (card source) to sync, and the export and import tasks. Both tasks need a
    /// connected device with a location set.
    /// </summary>
    public class MobileSyncMainViewControl : UserControl, IView
    {
        private IContainer components = null;

        private Label GroupLabel;
        private ComboBox GroupComboBox;
        private CheckBox ExportAllCheckBox;
        private CheckBox ImportAllCheckBox;
        private Button ExportButton;
        private Button ImportButton;

        public MobileSyncMainViewControl()
        {
            InitializeComponent();
        }

        public void Init()
        {
            LocalizeView();
            WriteValuesToUi();
        }

        public void LocalizeView()
        {
            GroupLabel.Text = UiLocalizationUtilities.Translate(Localization.MobileSyncMainViewControlGroupCaption);
            ExportAllCheckBox.Text = UiLocalizationUtilities.Translate(Localization.CustomerExportSyncAllCardSourcesDescription);
            ImportAllCheckBox.Text = UiLocalizationUtilities.Translate(Localization.LogImportSyncAllCardSourcesDescription);
            ExportButton.Text = UiLocalizationUtilities.Translate(Localization.ExportButtonText);
            ImportButton.Text = UiLocalizationUtilities.Translate(Localization.ImportButtonText);
        }

        /// <summary>
        /// Export and import also need a selected group, so with enable true and nothing selected
        /// both stay disabled.
        /// </summary>
        public void EnableControls(bool enable)
        {
            GroupComboBox.Enabled = enable;
            ExportButton.Enabled = enable && GroupComboBox.SelectedItem != null;
            ImportButton.Enabled = enable && GroupComboBox.SelectedItem != null;
        }

        /// <summary>
        /// The server's card sources, with the loaded one selected.
        /// </summary>
        private void WriteValuesToUi()
        {
            try
            {
                // Clearing first keeps a second Init from listing the groups twice.
                GroupComboBox.Items.Clear();
                foreach (var cardSource in ApplicationServices.GetCardSources())
                {
                    GroupComboBox.Items.Add(new DalladexKeyValuePair<int, string>(cardSource.Key, cardSource.Value));
                }
                var selectedCardSource = VeldaVioDataManager.Instance().SelectedCardSource;
                // When no card source is loaded, -1 is passed in place of an id.
                GroupComboBox.SelectItemByKey(selectedCardSource == null ? -1 : selectedCardSource.Id, true);
            }
            catch (Exception ex)
            {
                // HandleException decides the outcome: when it returns true the exception is
                // rethrown; otherwise it is swallowed and the list keeps whatever was added before
                // the failure.
                if (ex.HandleException())
                {
                    throw;
                }
            }
            finally
            {
                // Runs on both success and failure, so the buttons' enabled state matches the
                // final selection.
                EnableControls(true);
            }
        }

        private DalladexKeyValuePair<int, string> SelectedGroup
        {
            // Null when nothing is selected; every item is added as a DalladexKeyValuePair<int,
            // string>, so the cast holds.
            get { return (DalladexKeyValuePair<int, string>)GroupComboBox.SelectedItem; }
        }

        private void GroupComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // With no card source loaded, ?. yields null and Equals returns false, so the chosen
            // group is loaded; re-selecting the loaded group, for example key 5 when Id is 5,
            // loads nothing.
            if (SelectedGroup != null && !SelectedGroup.Key.Equals(VeldaVioDataManager.Instance().SelectedCardSource?.Id))
            {
                VeldaVioDataManager.Instance().LoadCardSource(SelectedGroup.Key);
            }
            EnableControls(true);
        }

        /// <summary>
        /// A missing device or location is shown, and the task does not start.
        /// </summary>
        private bool IsDeviceReady()
        {
            // The connection is checked before the location, so at most one message is shown; a
            // negative location id counts as no location.
            if (!MobileDeviceManager.Instance().IsMobileDeviceConnected)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.NoDeviceFound), UiLocalizationUtilities.Translate(Localization.MobileDevice));
                return false;
            }
            if (MobileSyncServices.Instance().GetMobileDeviceLocationId() < 0)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.MainViewControlInvalidLocationMessage), UiLocalizationUtilities.Translate(Localization.MainViewControlInvalidLocationTitle));
                return false;
            }
            return true;
        }

        private void ExportButtonClick(object sender, EventArgs e)
        {
            if (!IsDeviceReady())
            {
                return;
            }
            // Export passes only the export-all flag, not the selected group.
            var syncTaskController = new SyncTaskController { ExportAllCardSources = ExportAllCheckBox.Checked };
            syncTaskController.StartSyncTask(FindForm(), ESyncStatusDialogTask.ExportDataToDevice);
        }

        private void ImportButtonClick(object sender, EventArgs e)
        {
            if (!IsDeviceReady())
            {
                return;
            }
            // With the all box checked, import sends id -1 and the translated all-groups name;
            // otherwise it sends the selected group's key and name, for example 7 and that group's
            // text.
            var syncTaskController = new SyncTaskController
            {
                SyncLogForCardSourceId = ImportAllCheckBox.Checked ? -1 : SelectedGroup.Key,
                SyncLogForCardSourceName = ImportAllCheckBox.Checked ? UiLocalizationUtilities.Translate(Localization.AllCardSourcesDescription) : SelectedGroup.Value
            };
            syncTaskController.StartSyncTask(FindForm(), ESyncStatusDialogTask.ImportDataFromDevice);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList lets only listed groups be chosen; the design-time texts set here are
        /// replaced by LocalizeView.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupLabel = new System.Windows.Forms.Label();
            this.GroupComboBox = new System.Windows.Forms.ComboBox();
            this.ExportAllCheckBox = new System.Windows.Forms.CheckBox();
            this.ImportAllCheckBox = new System.Windows.Forms.CheckBox();
            this.ExportButton = new System.Windows.Forms.Button();
            this.ImportButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // GroupLabel
            // 
            this.GroupLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupLabel.Location = new System.Drawing.Point(11, 10);
            this.GroupLabel.Name = "GroupLabel";
            this.GroupLabel.Size = new System.Drawing.Size(449, 15);
            this.GroupLabel.Text = "group:";
            // 
            // GroupComboBox
            // 
            this.GroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GroupComboBox.Location = new System.Drawing.Point(11, 29);
            this.GroupComboBox.Name = "GroupComboBox";
            this.GroupComboBox.Size = new System.Drawing.Size(449, 23);
            this.GroupComboBox.TabIndex = 0;
            this.GroupComboBox.SelectedIndexChanged += new System.EventHandler(this.GroupComboBoxSelectedIndexChanged);
            // 
            // ExportAllCheckBox
            // 
            this.ExportAllCheckBox.Location = new System.Drawing.Point(11, 60);
            this.ExportAllCheckBox.Name = "ExportAllCheckBox";
            this.ExportAllCheckBox.Size = new System.Drawing.Size(449, 20);
            this.ExportAllCheckBox.TabIndex = 1;
            this.ExportAllCheckBox.Text = "update all groups loaded on mobile device";
            // 
            // ImportAllCheckBox
            // 
            this.ImportAllCheckBox.Location = new System.Drawing.Point(11, 82);
            this.ImportAllCheckBox.Name = "ImportAllCheckBox";
            this.ImportAllCheckBox.Size = new System.Drawing.Size(449, 20);
            this.ImportAllCheckBox.TabIndex = 2;
            this.ImportAllCheckBox.Text = "sync all groups";
            // 
            // ExportButton
            // 
            this.ExportButton.Location = new System.Drawing.Point(11, 108);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(215, 35);
            this.ExportButton.TabIndex = 3;
            this.ExportButton.Text = "export group";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButtonClick);
            // 
            // ImportButton
            // 
            this.ImportButton.Location = new System.Drawing.Point(245, 108);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(215, 35);
            this.ImportButton.TabIndex = 4;
            this.ImportButton.Text = "import log";
            this.ImportButton.UseVisualStyleBackColor = true;
            this.ImportButton.Click += new System.EventHandler(this.ImportButtonClick);
            // 
            // MobileSyncMainViewControl
            // 
            this.Controls.Add(this.GroupLabel);
            this.Controls.Add(this.GroupComboBox);
            this.Controls.Add(this.ExportAllCheckBox);
            this.Controls.Add(this.ImportAllCheckBox);
            this.Controls.Add(this.ExportButton);
            this.Controls.Add(this.ImportButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MobileSyncMainViewControl";
            this.Size = new System.Drawing.Size(474, 150);
            this.ResumeLayout(false);
        }
    }
}
