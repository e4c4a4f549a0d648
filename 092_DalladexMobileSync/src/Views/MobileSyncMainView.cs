/*
 * Shows the connected mobile device's name, app version and location above the group and sync
 * controls. Init localizes the labels, initializes the inner control and then reads the device
 * state. The refresh button reads that state again, and so does the closing of the options dialog.
 * The device manager, sync info and sync services are reached through their Instance() calls, so
 * the labels show their state as of the last read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.MobileSync.Services;
using Dalladex.UiLocalization;

namespace Dalladex.MobileSync.Views
{
    /// <summary>
    /// The connected device (name, app version, location) with its options dialog, above the
    /// group and sync tasks (MobileSyncMainViewControl).
    /// </summary>
    public class MobileSyncMainView : UserControl, IView
    {
        private IContainer components = null;

        private Label MobileDeviceLabel;
        private Label DeviceLabel;
        private Label DeviceNameLabel;
        private Label DeviceAppVersionLabel;
        private Label AppVersionLabel;
        private Label LocationLabel;
        private Label LocationNameLabel;
        private Button CheckSettingsButton;
        private Button MobileDeviceOptionsButton;
        private MobileSyncMainViewControl MainViewControl;

        public MobileSyncMainView()
        {
            InitializeComponent();
        }

        public void Init()
        {
            LocalizeView();
            MainViewControl.Init();
            WriteDeviceInfoToUi();
        }

        public void LocalizeView()
        {
            MobileDeviceLabel.Text = UiLocalizationUtilities.Translate(Localization.MobileDevice);
            DeviceLabel.Text = UiLocalizationUtilities.Translate(Localization.DeviceLabel);
            DeviceAppVersionLabel.Text = UiLocalizationUtilities.Translate(Localization.DeviceAppVersionLabel);
            LocationLabel.Text = UiLocalizationUtilities.Translate(Localization.LocationLabel);
            CheckSettingsButton.Text = UiLocalizationUtilities.Translate(Localization.CheckSettingsButton);
            MobileDeviceOptionsButton.Text = UiLocalizationUtilities.Translate(Localization.MobileDeviceOptionsButtton);
        }

        public void EnableControls(bool enable)
        {
            CheckSettingsButton.Enabled = enable;
            MobileDeviceOptionsButton.Enabled = enable;
            MainViewControl.EnableControls(enable);
        }

        /// <summary>
        /// Reads the device's sync info again; without a device the device line says so and the
        /// other lines read n/a.
        /// </summary>
        private void WriteDeviceInfoToUi()
        {
            var isConnected = MobileDeviceManager.Instance().IsMobileDeviceConnected;
            var syncInfo = MobileSyncInfoManager.Instance();
            // The location lookup runs only while a device is connected and before the labels read
            // syncInfo; its return value is not used here.
            if (isConnected)
            {
                MobileSyncServices.Instance().GetMobileDeviceLocationId();
            }

            DeviceNameLabel.Text = isConnected ? MobileDeviceManager.Instance().MobileDeviceName : UiLocalizationUtilities.Translate(Localization.NoDeviceFound);
            AppVersionLabel.Text = isConnected ? syncInfo.AppVersion : UiLocalizationUtilities.Translate(Localization.NaLabel);
            // The location reads n/a both when no device is connected and when the connected
            // device's location name is null or empty.
            LocationNameLabel.Text = isConnected && !string.IsNullOrEmpty(syncInfo.CurrentLocation.Name) ? syncInfo.CurrentLocation.Name : UiLocalizationUtilities.Translate(Localization.NaLabel);
            // The options button follows the connection state on each read, so it is disabled when
            // no device is found.
            MobileDeviceOptionsButton.Enabled = isConnected;
        }

        private void CheckSettingsButtonClick(object sender, EventArgs e)
        {
            WriteDeviceInfoToUi();
        }

        private void MobileDeviceOptionsButtonClick(object sender, EventArgs e)
        {
            // The options dialog is modal, owned by the containing form and disposed when it
            // closes; the device info is read again afterwards, whatever the user chose there.
            using (var mobileDeviceOptionsForm = new MobileDeviceOptionsForm())
            {
                mobileDeviceOptionsForm.Init();
                mobileDeviceOptionsForm.ShowDialog(FindForm());
            }
            WriteDeviceInfoToUi();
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
        /// The value labels sit at x=85 beside their 70-pixel captions, and the inner control fills
        /// the bottom 150 pixels of the 474 by 290 view, from y=140.
        /// </summary>
        private void InitializeComponent()
        {
            this.MobileDeviceLabel = new System.Windows.Forms.Label();
            this.DeviceLabel = new System.Windows.Forms.Label();
            this.DeviceNameLabel = new System.Windows.Forms.Label();
            this.DeviceAppVersionLabel = new System.Windows.Forms.Label();
            this.AppVersionLabel = new System.Windows.Forms.Label();
            this.LocationLabel = new System.Windows.Forms.Label();
            this.LocationNameLabel = new System.Windows.Forms.Label();
            this.CheckSettingsButton = new System.Windows.Forms.Button();
            this.MobileDeviceOptionsButton = new System.Windows.Forms.Button();
            this.MainViewControl = new MobileSyncMainViewControl();
            this.SuspendLayout();
            // 
            // MobileDeviceLabel
            // 
            this.MobileDeviceLabel.AutoSize = true;
            this.MobileDeviceLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MobileDeviceLabel.Location = new System.Drawing.Point(11, 10);
            this.MobileDeviceLabel.Name = "MobileDeviceLabel";
            this.MobileDeviceLabel.Text = "mobile device";
            // 
            // DeviceLabel
            // 
            this.DeviceLabel.Location = new System.Drawing.Point(11, 32);
            this.DeviceLabel.Name = "DeviceLabel";
            this.DeviceLabel.Size = new System.Drawing.Size(70, 15);
            this.DeviceLabel.Text = "device:";
            // 
            // DeviceNameLabel
            // 
            this.DeviceNameLabel.Location = new System.Drawing.Point(85, 32);
            this.DeviceNameLabel.Name = "DeviceNameLabel";
            this.DeviceNameLabel.Size = new System.Drawing.Size(375, 15);
            this.DeviceNameLabel.Tag = "DNT";
            // 
            // DeviceAppVersionLabel
            // 
            this.DeviceAppVersionLabel.Location = new System.Drawing.Point(11, 52);
            this.DeviceAppVersionLabel.Name = "DeviceAppVersionLabel";
            this.DeviceAppVersionLabel.Size = new System.Drawing.Size(70, 15);
            this.DeviceAppVersionLabel.Text = "version:";
            // 
            // AppVersionLabel
            // 
            this.AppVersionLabel.Location = new System.Drawing.Point(85, 52);
            this.AppVersionLabel.Name = "AppVersionLabel";
            this.AppVersionLabel.Size = new System.Drawing.Size(375, 15);
            this.AppVersionLabel.Tag = "DNT";
            // 
            // LocationLabel
            // 
            this.LocationLabel.Location = new System.Drawing.Point(11, 72);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(70, 15);
            this.LocationLabel.Text = "location:";
            // 
            // LocationNameLabel
            // 
            this.LocationNameLabel.Location = new System.Drawing.Point(85, 72);
            this.LocationNameLabel.Name = "LocationNameLabel";
            this.LocationNameLabel.Size = new System.Drawing.Size(375, 15);
            this.LocationNameLabel.Tag = "DNT";
            // 
            // CheckSettingsButton
            // 
            this.CheckSettingsButton.Location = new System.Drawing.Point(11, 95);
            this.CheckSettingsButton.Name = "CheckSettingsButton";
            this.CheckSettingsButton.Size = new System.Drawing.Size(215, 35);
            this.CheckSettingsButton.TabIndex = 0;
            this.CheckSettingsButton.Text = "refresh connection info";
            this.CheckSettingsButton.UseVisualStyleBackColor = true;
            this.CheckSettingsButton.Click += new System.EventHandler(this.CheckSettingsButtonClick);
            // 
            // MobileDeviceOptionsButton
            // 
            this.MobileDeviceOptionsButton.Location = new System.Drawing.Point(245, 95);
            this.MobileDeviceOptionsButton.Name = "MobileDeviceOptionsButton";
            this.MobileDeviceOptionsButton.Size = new System.Drawing.Size(215, 35);
            this.MobileDeviceOptionsButton.TabIndex = 1;
            this.MobileDeviceOptionsButton.Text = "device options";
            this.MobileDeviceOptionsButton.UseVisualStyleBackColor = true;
            this.MobileDeviceOptionsButton.Click += new System.EventHandler(this.MobileDeviceOptionsButtonClick);
            // 
            // MainViewControl
            // 
            this.MainViewControl.Location = new System.Drawing.Point(0, 140);
            this.MainViewControl.Name = "MainViewControl";
            this.MainViewControl.Size = new System.Drawing.Size(474, 150);
            this.MainViewControl.TabIndex = 2;
            // 
            // MobileSyncMainView
            // 
            this.Controls.Add(this.MobileDeviceLabel);
            this.Controls.Add(this.DeviceLabel);
            this.Controls.Add(this.DeviceNameLabel);
            this.Controls.Add(this.DeviceAppVersionLabel);
            this.Controls.Add(this.AppVersionLabel);
            this.Controls.Add(this.LocationLabel);
            this.Controls.Add(this.LocationNameLabel);
            this.Controls.Add(this.CheckSettingsButton);
            this.Controls.Add(this.MobileDeviceOptionsButton);
            this.Controls.Add(this.MainViewControl);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MobileSyncMainView";
            this.Size = new System.Drawing.Size(474, 290);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
