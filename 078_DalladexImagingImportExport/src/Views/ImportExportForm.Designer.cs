using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.Imaging.ImagePath.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging.ImportExport.Views
{
    public class ImportExportForm : DialogView
    {
        private ImageImportExportDialogStyle _style;

        public ImageImportExportDialogStyle Style
        {
            set
            {
                _style = value;
                switch (_style)
                {
                    case ImageImportExportDialogStyle.Export:
                        Text = @"Export Image".Translate();
                        lblDescription.Text = @"Select the image field to export, the folder where the images will be saved and the file naming convention.".Translate();
                        imagePathSelector.Visible = false;
                        panelImageFields.Visible = true;
                        panelSavePathField.Visible = true;
                        OkButton.Text = @"Export".Translate();
                        break;
                    case ImageImportExportDialogStyle.Import:
                        Text = @"Import Image".Translate();
                        lblDescription.Text = @"Select the field that will be used to store the images and specify the image file naming convention.".Translate();
                        Size = new System.Drawing.Size(Size.Width, 370);
                        panelImageFields.Visible = true;
                        panelSavePathField.Visible = false;
                        saveAsImagePathCtl1.Visible = false;
                        OkButton.Text = @"Import".Translate();
                        break;
                    case ImageImportExportDialogStyle.GeneratePath:
                        Text = @"Generate Image Path".Translate();
                        lblDescription.Text = @"Select the field that will be used to store the generated image file paths and configure the file naming convention.".Translate();
                        Size = new System.Drawing.Size(Size.Width, 370);
                        saveAsImagePathCtl1.Visible = false;
                        panelImageFields.Visible = true;
                        panelSavePathField.Visible = false;
                        lblImageFields.Text = lblImagePathField.Text;
                        OkButton.Text = @"OK".Translate();
                        break;
                }
            }
        }

        public ImportExportForm()
        {
            InitializeComponent();
            this.LocalizeForm();
            Style = ImageImportExportDialogStyle.Export;
        }

        public ImportExportForm(ImageImportExportDialogStyle style, IEnumerable<string> binaryFields, IEnumerable<string> asciiFields)
        {
            InitializeComponent();
            this.LocalizeForm();
            Style = style;

            switch (style)
            {
                case ImageImportExportDialogStyle.Import:
                case ImageImportExportDialogStyle.Export:
                    LoadBinaryFields(binaryFields);
                    LoadAsciiFields(asciiFields);
                    break;
                case ImageImportExportDialogStyle.GeneratePath:
                    LoadBinaryFields(asciiFields);
                    LoadAsciiFields(asciiFields);
                    break;
            }

            saveAsImagePathCtl1.SetDatabaseColumns(asciiFields);
            imagePathSelector.SetDbColumns(asciiFields);
        }

        public void WriteValuesToUi(ImportExportOptions importExportOptions)
        {
            imagePathSelector.SelectedPath = importExportOptions.PathOptions.StoredPath;
            saveAsImagePathCtl1.WriteValuesToUi(importExportOptions.PathOptions);
            chkSavePathInTextField.Checked = importExportOptions.SaveExportPathToDb;

            switch (_style)
            {
                case ImageImportExportDialogStyle.Export:
                case ImageImportExportDialogStyle.Import:
                    cbImageFields.SelectedItem = importExportOptions.ImageField;
                    cbPathField.SelectedItem = importExportOptions.ExportPathDbField;
                    break;
                case ImageImportExportDialogStyle.GeneratePath:
                    cbImageFields.SelectedItem = importExportOptions.ExportPathDbField;
                    cbPathField.SelectedItem = importExportOptions.ImageField;
                    break;
            }
            if (cbImageFields.SelectedIndex < 0 && cbImageFields.Items.Count > 0) cbImageFields.SelectedIndex = 0;
            if (cbPathField.SelectedIndex < 0 && cbPathField.Items.Count > 0) cbPathField.SelectedIndex = 0;
        }

        public ImportExportOptions ReadValuesFromUi()
        {
            var options = new ImportExportOptions
                              {
                                  SaveExportPathToDb = chkSavePathInTextField.Checked
                              };

            switch (_style)
            {
                case ImageImportExportDialogStyle.Export:
                    options.ImageField = cbImageFields.SelectedItem.ToString();
                    options.ExportPathDbField = cbPathField.SelectedItem?.ToString();
                    options.PathOptions = saveAsImagePathCtl1.ReadValuesFromUi();
                    break;
                case ImageImportExportDialogStyle.Import:
                    options.ImageField = cbImageFields.SelectedItem.ToString();
                    options.ExportPathDbField = cbImageFields.SelectedItem.ToString();
                    options.PathOptions.StoredPath = imagePathSelector.SelectedPath;
                    break;
                case ImageImportExportDialogStyle.GeneratePath:
                    options.ImageField = cbPathField.SelectedItem.ToString();
                    options.ExportPathDbField = cbImageFields.SelectedItem.ToString();
                    options.PathOptions.StoredPath = imagePathSelector.SelectedPath;
                    break;
            }

            return options;
        }

        #region Load project fields

        private void LoadBinaryFields(IEnumerable<string> binaryFields)
        {
            cbImageFields.Items.Clear();
            foreach (var binaryField in binaryFields)
            {
                if (string.IsNullOrEmpty(binaryField)) continue;
                cbImageFields.Items.Add(binaryField);
            }
            if (cbImageFields.Items.Count > 0) cbImageFields.SelectedIndex = 0;
        }

        private void LoadAsciiFields(IEnumerable<string> asciiFields)
        {
            cbPathField.Items.Clear();
            foreach (var asciiField in asciiFields)
            {
                if (string.IsNullOrEmpty(asciiField)) continue;
                cbPathField.Items.Add(asciiField);
            }
            if (cbPathField.Items.Count > 0) cbPathField.SelectedIndex = 0;
        }

        #endregion

        #region Handle form events

        private void UpdateLayout()
        {
            lblImagePathField.Enabled = cbPathField.Enabled = chkSavePathInTextField.Checked;
        }

        private void UpdateLayout(object sender, System.EventArgs e)
        {
            UpdateLayout();
        }

        private void CmdCancelClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CmdOkClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CmdHelpClick(object sender, System.EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.IndexingProcessImageExport);
        }

        #endregion

        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblImageFields = new System.Windows.Forms.Label();
            this.cbImageFields = new System.Windows.Forms.ComboBox();
            this.chkSavePathInTextField = new System.Windows.Forms.CheckBox();
            this.lblImagePathField = new System.Windows.Forms.Label();
            this.cbPathField = new System.Windows.Forms.ComboBox();
            this.panelSavePathField = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.panelImageFields = new System.Windows.Forms.Panel();
            this.saveAsImagePathCtl1 = new Dalladex.Imaging.ImagePath.Views.SaveAsImagePathCtl();
            this.imagePathSelector = new Dalladex.Imaging.ImagePath.Views.ImagePathSelector();
            this.panelSavePathField.SuspendLayout();
            this.panelImageFields.SuspendLayout();
            this.SuspendLayout();
            // 
            // HelperButton
            // 
            this.HelperButton.Click += this.CmdHelpClick;
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.Click += this.CmdCancelClick;
            // 
            // OkButton
            // 
            this.OkButton.Click += this.CmdOkClick;
            // 
            // lblImageFields
            // 
            this.lblImageFields.AutoSize = true;
            this.lblImageFields.Location = new System.Drawing.Point(0, 13);
            this.lblImageFields.Name = "lblImageFields";
            this.lblImageFields.Size = new System.Drawing.Size(75, 15);
            this.lblImageFields.TabIndex = 0;
            this.lblImageFields.Text = "Image Field:";
            // 
            // cbImageFields
            // 
            this.cbImageFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageFields.FormattingEnabled = true;
            this.cbImageFields.Location = new System.Drawing.Point(131, 13);
            this.cbImageFields.Name = "cbImageFields";
            this.cbImageFields.Size = new System.Drawing.Size(160, 23);
            this.cbImageFields.TabIndex = 1;
            // 
            // chkSavePathInTextField
            // 
            this.chkSavePathInTextField.AutoSize = true;
            this.chkSavePathInTextField.Location = new System.Drawing.Point(0, 3);
            this.chkSavePathInTextField.Name = "chkSavePathInTextField";
            this.chkSavePathInTextField.Size = new System.Drawing.Size(267, 19);
            this.chkSavePathInTextField.TabIndex = 0;
            this.chkSavePathInTextField.Text = "Save the generated image path in a text field";
            this.chkSavePathInTextField.UseVisualStyleBackColor = true;
            this.chkSavePathInTextField.CheckedChanged += this.UpdateLayout;
            // 
            // lblImagePathField
            // 
            this.lblImagePathField.AutoSize = true;
            this.lblImagePathField.Enabled = false;
            this.lblImagePathField.Location = new System.Drawing.Point(21, 28);
            this.lblImagePathField.Name = "lblImagePathField";
            this.lblImagePathField.Size = new System.Drawing.Size(103, 15);
            this.lblImagePathField.TabIndex = 1;
            this.lblImagePathField.Text = "Image Path Field:";
            // 
            // cbPathField
            // 
            this.cbPathField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPathField.Enabled = false;
            this.cbPathField.FormattingEnabled = true;
            this.cbPathField.Location = new System.Drawing.Point(197, 25);
            this.cbPathField.Name = "cbPathField";
            this.cbPathField.Size = new System.Drawing.Size(177, 23);
            this.cbPathField.TabIndex = 2;
            // 
            // panelSavePathField
            // 
            this.panelSavePathField.Controls.Add(this.lblImagePathField);
            this.panelSavePathField.Controls.Add(this.chkSavePathInTextField);
            this.panelSavePathField.Controls.Add(this.cbPathField);
            this.panelSavePathField.Location = new System.Drawing.Point(12, 315);
            this.panelSavePathField.Name = "panelSavePathField";
            this.panelSavePathField.Size = new System.Drawing.Size(387, 53);
            this.panelSavePathField.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.Location = new System.Drawing.Point(12, 10);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(394, 37);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Select the field that will be used to store the generated image file paths and configure the file naming convention.";
            // 
            // panelImageFields
            // 
            this.panelImageFields.Controls.Add(this.cbImageFields);
            this.panelImageFields.Controls.Add(this.lblImageFields);
            this.panelImageFields.Location = new System.Drawing.Point(13, 51);
            this.panelImageFields.Name = "panelImageFields";
            this.panelImageFields.Size = new System.Drawing.Size(381, 48);
            this.panelImageFields.TabIndex = 1;
            // 
            // saveAsImagePathCtl1
            // 
            this.saveAsImagePathCtl1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveAsImagePathCtl1.Location = new System.Drawing.Point(13, 106);
            this.saveAsImagePathCtl1.Name = "saveAsImagePathCtl1";
            this.saveAsImagePathCtl1.Size = new System.Drawing.Size(385, 193);
            this.saveAsImagePathCtl1.TabIndex = 2;
            // 
            // imagePathSelector
            // 
            this.imagePathSelector.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imagePathSelector.Location = new System.Drawing.Point(13, 106);
            this.imagePathSelector.Name = "imagePathSelector";
            this.imagePathSelector.SelectedPath = "";
            this.imagePathSelector.Size = new System.Drawing.Size(385, 193);
            this.imagePathSelector.TabIndex = 8;
            // 
            // ImportExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 432);
            this.Controls.Add(this.saveAsImagePathCtl1);
            this.Controls.Add(this.imagePathSelector);
            this.Controls.Add(this.panelImageFields);
            this.Controls.Add(this.panelSavePathField);
            this.Controls.Add(this.lblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImportExportForm";
            this.Text = "Form1";
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.panelSavePathField, 0);
            this.Controls.SetChildIndex(this.panelImageFields, 0);
            this.Controls.SetChildIndex(this.imagePathSelector, 0);
            this.Controls.SetChildIndex(this.saveAsImagePathCtl1, 0);
            this.panelSavePathField.ResumeLayout(false);
            this.panelSavePathField.PerformLayout();
            this.panelImageFields.ResumeLayout(false);
            this.panelImageFields.PerformLayout();
            this.ResumeLayout(false);

        }

        private Label lblImageFields;
        private ComboBox cbImageFields;
        private CheckBox chkSavePathInTextField;
        private Label lblImagePathField;
        private ComboBox cbPathField;
        private Panel panelSavePathField;
        private Label lblDescription;
        private Panel panelImageFields;
        private ImagePathSelector imagePathSelector;
        private SaveAsImagePathCtl saveAsImagePathCtl1;
        
        #endregion
    }
}
