/*
 * A WinForms user control that chooses where a captured image is saved: in a binary database
 * field, as a file, or, for signatures only, nowhere. When the image is saved as a file, the user
 * can also generate a file name and store the path in a text field. Call InitializeControl first
 * to fill the field lists and set the wording. WriteValuesToUi then loads existing options, and
 * IsInputValid should pass before ReadValuesFromUi builds the result. Every radio button and check
 * box change runs ToggleUi, which enables only the controls that apply to the current choice.
 * Validation marks failing choices in red instead of showing a message.
 */
using Dalladex.Imaging.ImagePath;
using Dalladex.UiLocalization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyneRa;

namespace Dalladex.Imaging.CaptureOptions.Views
{
    public partial class ImageCaptureOptionsControl : UserControl
    {
        public ImageCaptureOptionsControl()
        {
            InitializeComponent();
            // Localization runs after InitializeComponent because the designer's controls and
            // texts must exist before they can be translated.
            UiLocalizationUtilities.LocalizeControl(this);
        }

        public void InitializeControl(CaptureImageType imageType, string binaryDbFields, string asciiDbFields)
        {
            // Null or empty input gives an empty list. For input "a,,b" the result is three
            // entries, and the loaders skip the empty middle one.
            string[] binary = String.IsNullOrEmpty(binaryDbFields) ? new string[0] : binaryDbFields.Split(',');
            string[] ascii = String.IsNullOrEmpty(asciiDbFields) ? new string[0] : asciiDbFields.Split(',');
            LoadBinaryDbFields(binary);
            LoadAsciiDbFields(ascii);
            // The path control gets the same text-field list, so it can use those columns when
            // building a path.
            saveAsImagePathCtl1.SetDatabaseColumns(ascii);
            // This runs last because it may shrink the control's height.
            AdjustUiForImageType(imageType);
        }

        public bool FileNameMissing()
        {
            // This is true only when saving as a file with an automatically generated name whose
            // stored path is empty.
            if (rbSaveFile.Checked &&
                chkAutomaticallySaveImage.Checked)
            {
                if (saveAsImagePathCtl1.ReadValuesFromUi().StoredPath.Length == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <returns>If false, error(s) were shown to the user.</returns>
        public bool IsInputValid()
        {
            // Do-not-save skips every check and leaves any red markings from earlier calls as they
            // are.
            if (rbDoNotSave.Checked)
                return true;   // no need to check valid input

            if (rbSaveDB.Checked)
            {
                if (cbBinaryFields.SelectedItem == null)
                {
                    rbSaveDB.ForeColor = Color.Red;
                    return false; // user selected 0 fields, nothing to validate..
                }
            }
            // This clears the red marking from an earlier failure once the database choice passes
            // or another choice is made.
            rbSaveDB.ForeColor = Color.Black;

            if (rbSaveFile.Checked == true)
            {
                var isInputValid = true;
                // Saving as a file requires at least one of the two check boxes.
                if (chkAutomaticallySaveImage.Checked == false &&
                    chkSavePathInTextField.Checked == false)
                {
                    // make sure one option is chosen
                    rbSaveFile.ForeColor = Color.Red;
                    return false;   // abort
                }
                rbSaveFile.ForeColor = Color.Black;
                
                // Both check boxes are checked without returning early, so every failing box turns
                // red in one pass.
                if (chkAutomaticallySaveImage.Checked &&
                    String.IsNullOrEmpty(saveAsImagePathCtl1.ReadValuesFromUi().StoredPath))
                {
                    isInputValid = false;
                    chkAutomaticallySaveImage.ForeColor = Color.Red;
                }
                else
                {
                    chkAutomaticallySaveImage.ForeColor = SystemColors.ControlText;
                }

                if (chkSavePathInTextField.Checked &&
                    String.IsNullOrEmpty(cbPathField.Text))
                {
                    isInputValid = false;
                    chkSavePathInTextField.ForeColor = Color.Red;
                }
                else
                {
                    chkSavePathInTextField.ForeColor = SystemColors.ControlText;
                }

                return isInputValid;
            }
            return true;   // all good
        }

        public void WriteValuesToUi(ImageCaptureOptions captureOptions)
        {
            // DatabaseFieldName serves both choices: it names the binary field for database saving
            // and the path text field for file saving. ReadValuesFromUi mirrors this.
            switch (captureOptions.ImageSaveOption)
            {
                case ImageSaveOption.SaveToDatabase:
                    rbSaveDB.Checked = true;
                    cbBinaryFields.SelectedItem = captureOptions.DatabaseFieldName;
                    break;
                case ImageSaveOption.SaveToFile:
                    rbSaveFile.Checked = true;
                    cbPathField.SelectedItem = captureOptions.DatabaseFieldName;
                    break;
                case ImageSaveOption.DoNotSave:
                    rbDoNotSave.Checked = true;
                    break;
            }
            // These assignments raise CheckedChanged, which calls UpdateLayout, so the enabled
            // state follows the loaded values.
            chkAutomaticallySaveImage.Checked = captureOptions.AutoGenerateImagePath;
            saveAsImagePathCtl1.WriteValuesToUi(captureOptions.PathOptions);
            chkSavePathInTextField.Checked = captureOptions.SaveImagePathInDb;
        }

        public ImageCaptureOptions ReadValuesFromUi()
        {
            var captureOptions = new ImageCaptureOptions();
            if (rbSaveDB.Checked)
            {
                captureOptions.ImageSaveOption = ImageSaveOption.SaveToDatabase;
                // An empty name is stored when nothing is selected. IsInputValid rejects this
                // case.
                captureOptions.DatabaseFieldName = cbBinaryFields.SelectedItem != null ? cbBinaryFields.SelectedItem.ToString() : string.Empty;
            }
            else if (rbSaveFile.Checked)
            {
                // Save Image as a file UI selected
                captureOptions.ImageSaveOption = ImageSaveOption.SaveToFile;
                if (cbPathField.SelectedItem != null)
                {
                    captureOptions.DatabaseFieldName = cbPathField.SelectedItem.ToString();
                }
                else
                {
                    captureOptions.DatabaseFieldName = String.Empty;
                }
            }
            else
            {
                // This is also the result when neither radio button is checked, whether or not the
                // do-not-save button is visible.
                captureOptions.ImageSaveOption = ImageSaveOption.DoNotSave;
            }
            // The check boxes and path options are read whatever choice is made, so their values
            // are kept even while they are disabled.
            captureOptions.AutoGenerateImagePath = chkAutomaticallySaveImage.Checked;
            captureOptions.SaveImagePathInDb = chkSavePathInTextField.Checked;
            captureOptions.PathOptions = saveAsImagePathCtl1.ReadValuesFromUi();
            return captureOptions;
        }

        private void AdjustUiForImageType(CaptureImageType imageType)
        {
            switch (imageType)
            {
                case CaptureImageType.Photo:
                    rbSaveDB.Text = UiLocalizationUtilities.Translate("Save photo in database field");
                    rbSaveFile.Text = UiLocalizationUtilities.Translate("Save photo as a file");
                    rbDoNotSave.Text = UiLocalizationUtilities.Translate("Do not save photo");
                    break;
                case CaptureImageType.Signature:
                    rbSaveDB.Text = UiLocalizationUtilities.Translate("Save signature in database field");
                    rbSaveFile.Text = UiLocalizationUtilities.Translate("Save signature as a file");
                    rbDoNotSave.Text = UiLocalizationUtilities.Translate("Do not save signature");
                    break;
                case CaptureImageType.Fingerprint:
                    rbSaveDB.Text = UiLocalizationUtilities.Translate("Save fingerprint in database field");
                    rbSaveFile.Text = UiLocalizationUtilities.Translate("Save fingerprint as a file");
                    rbDoNotSave.Text = UiLocalizationUtilities.Translate("Do not save fingerprint");
                    break;
            }
            // The do-not-save choice and its note appear only for signatures, and only when the
            // AllowNda feature returns true.
            bool noDocsAllowed = imageType == CaptureImageType.Signature && Features.Instance().AllowNda();
            rbDoNotSave.Visible = noDocsAllowed;
            lblDoNotSaveDesc.Visible = noDocsAllowed;
            lblDoNotSaveDesc.Text = UiLocalizationUtilities.Translate("If the Visit Agreement option is enabled and configured to be saved as an RTF, the signature will still be included in the RTF.");
            if (!noDocsAllowed)
            {
                // The height is cut to where the do-not-save button starts, which hides the bottom
                // area. With the designer layout, 485 becomes 399.
                Size = new Size(Size.Width, rbDoNotSave.Top);
            }
        }

        private void LoadBinaryDbFields(IEnumerable<string> binaryFields)
        {
            // Clearing first lets InitializeControl run again without duplicating entries.
            cbBinaryFields.Items.Clear();
            foreach (var field in binaryFields)
            {
                if (!String.IsNullOrEmpty(field))
                {
                    cbBinaryFields.Items.Add(field);
                }
            }
            // Selecting the first entry means SelectedItem is non-null whenever the list has
            // entries, so database validation fails only for an empty list.
            if (cbBinaryFields.Items.Count > 0)
            {
                cbBinaryFields.SelectedIndex = 0;
            }
        }

        private void LoadAsciiDbFields(IEnumerable<string> asciiFields)
        {
            cbPathField.Items.Clear();
            foreach (var field in asciiFields)
            {
                if (!String.IsNullOrEmpty(field))
                {
                    cbPathField.Items.Add(field);
                }
            }
            // The path field gets the same default, so checking the path check box has a field
            // ready to use.
            if (cbPathField.Items.Count > 0)
            {
                cbPathField.SelectedIndex = 0;
            }
        }

        private void ToggleUi()
        {
            // Enabling cascades down the choices: each dependent control is enabled only when its
            // parent is enabled and checked.
            lblDBField.Enabled = rbSaveDB.Checked;
            cbBinaryFields.Enabled = lblDBField.Enabled;
            chkAutomaticallySaveImage.Enabled = rbSaveFile.Checked;
            // The path editor is usable only when saving as a file with an automatically generated
            // name.
            saveAsImagePathCtl1.Enabled = chkAutomaticallySaveImage.Enabled && chkAutomaticallySaveImage.Checked;
            chkSavePathInTextField.Enabled = chkAutomaticallySaveImage.Enabled;
            lblPathDbField.Enabled = chkSavePathInTextField.Enabled && chkSavePathInTextField.Checked;
            cbPathField.Enabled = lblPathDbField.Enabled;
            lblDoNotSaveDesc.Enabled = rbDoNotSave.Checked;
        }

        private void UpdateLayout(object sender, EventArgs e)
        {
            // One handler serves all five CheckedChanged events and ignores the sender, because
            // ToggleUi recomputes every state from scratch.
            ToggleUi();
        }

    }
}
