/*
 * A dialog that edits the image capture part of a text column format: capture device, whether and
 * where to save the captured image, and whether to show device selection and the image editor. The
 * caller builds it with the column and device lists, calls WriteValuesToUi, shows it, and on OK
 * calls ReadValuesFromUi to get an edited copy. The auto-save checkbox enables or disables the
 * path control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.Imaging.ImagePath;
using Dalladex.Imaging.ImagePath.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.DataFormattingTextFieldFormatting.Views
{
    public partial class ImagePathFormatSetupForm : DialogView
    {
        private readonly List<string> _devices;
        /// <summary>
        /// Starts as a default object, so ReadValuesFromUi has something to clone even if
        /// WriteValuesToUi was never called.
        /// </summary>
        private DbTextColumnFormat _textColumnFormat = new DbTextColumnFormat();

        public ImagePathFormatSetupForm()
        {
            InitializeComponent();
            _devices = new List<string>();
            UiLocalizationUtilities.LocalizeForm(this);
        }

        /// <summary>
        /// Devices go into the combo box here, before WriteValuesToUi runs, so it can select the
        /// saved device by name.
        /// </summary>
        public ImagePathFormatSetupForm(IEnumerable<string> databaseFields, IEnumerable<string> captureDevices)
        {
            InitializeComponent();
            _devices = new List<string>();
            UiLocalizationUtilities.LocalizeForm(this);
            saveAsImagePathCtl1.SetDatabaseColumns(databaseFields);
            _devices.AddRange(captureDevices);
            LoadDevices();
        }

        public void WriteValuesToUi(DbTextColumnFormat textColumnFormat)
        {
            // Only the reference is kept. ReadValuesFromUi works on a clone, so the dialog never
            // changes the passed object.
            _textColumnFormat = textColumnFormat;
            WriteCaptureDeviceToUi(textColumnFormat.DeviceName);
            // Auto-save shows as checked when a stored path exists. A null or empty path leaves it
            // unchecked.
            chkAutomaticallySaveImage.Checked = !string.IsNullOrEmpty(textColumnFormat.PathOptions.StoredPath);
            saveAsImagePathCtl1.WriteValuesToUi(textColumnFormat.PathOptions);
            chkDisplayDeviceSelectionBeforeCapturing.Checked = textColumnFormat.ShowDeviceSelection;
            chkDisplayImageEditorAfterCapturing.Checked = textColumnFormat.ShowImageEditor;
            // Called directly because CheckedChanged fires only when the value changes. Leaving
            // the box unchecked would otherwise leave the path control enabled.
            UpdateLayout();
        }

        /// <summary>
        /// This builds a new object from a copy of the one written to the UI, so the settings this
        /// dialog does not show (text format, drop-down list) are kept. When auto-save is
        /// unchecked, PathOptions is the default from the constructor.
        /// </summary>
        public DbTextColumnFormat ReadValuesFromUi()
        {
            var textColumnFormat = _textColumnFormat.DeepClone();
            // With no selection, as with an empty device list, DeviceName becomes null.
            textColumnFormat.DeviceName = cbCaptureDevices.SelectedItem?.ToString();

            textColumnFormat.PathOptions = chkAutomaticallySaveImage.Checked ? saveAsImagePathCtl1.ReadValuesFromUi() : new ImagePathOptions();

            textColumnFormat.ShowDeviceSelection = chkDisplayDeviceSelectionBeforeCapturing.Checked;
            textColumnFormat.ShowImageEditor = chkDisplayImageEditorAfterCapturing.Checked;

            return textColumnFormat;
        }

        private void LoadDevices()
        {
            cbCaptureDevices.Items.Clear();

            foreach (var device in _devices)
            {
                cbCaptureDevices.Items.Add(device);
            }
        }

        private void WriteCaptureDeviceToUi(string captureDevice)
        {
            // An empty name selects the first item, if the list has one. A
            // name that is not in the list leaves the selection as it is.
            if (string.IsNullOrEmpty(captureDevice))
            {
                if (cbCaptureDevices.Items.Count > 0)
                    cbCaptureDevices.SelectedIndex = 0;
                return;
            }

            var index = cbCaptureDevices.Items.IndexOf(captureDevice);

            if (index < 0)
                return;

            cbCaptureDevices.SelectedIndex = index;
        }

        private void UpdateLayout()
        {
            saveAsImagePathCtl1.Enabled = chkAutomaticallySaveImage.Checked;
        }

        private void UpdateLayout(object sender, EventArgs e)
        {
            UpdateLayout();
        }

        private void CancelClick(object sender, EventArgs e)
        {
            // Closing a modal form without setting DialogResult makes ShowDialog return Cancel, so
            // the caller keeps its old settings.
            Close();
        }

        private void HelpClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.DbColumnFormatting);
        }

        private void OkClick(object sender, EventArgs e)
        {
            // Setting DialogResult and hiding the form ends ShowDialog with OK. The form is not
            // disposed here, so the caller can still read values from it.
            DialogResult = DialogResult.OK;
            Hide();
        }
    }
}
