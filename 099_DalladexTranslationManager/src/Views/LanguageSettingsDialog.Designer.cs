using Dalladex.Desktop.Common.Views;

namespace Dalladex.TranslationManager.Views
{
    partial class LanguageSettingsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            comboRightToLeft = new System.Windows.Forms.ComboBox();
            buttonRestoreToDefault = new System.Windows.Forms.Button();
            buttonEditTranslations = new System.Windows.Forms.Button();
            label4 = new System.Windows.Forms.Label();
            fontComboCtl1 = new FontComboCtl();
            SuspendLayout();
            // 
            // HelperButton
            // 
            HelperButton.TabIndex = 2;
            HelperButton.Click += new System.EventHandler(HelperButtonClick);
            // 
            // CancelDialogButton
            // 
            CancelDialogButton.TabIndex = 1;
            // 
            // OkButton
            // 
            OkButton.TabIndex = 0;
            OkButton.Text = "Ok";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(10, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(459, 48);
            label1.TabIndex = 0;
            label1.Text = "Set the program's text display properties. If characters are not displayed properly, try selecting a different font.";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 95);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(85, 15);
            label2.TabIndex = 1;
            label2.Text = "Program Font:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 149);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(124, 15);
            label3.TabIndex = 3;
            label3.Text = "Text Display Direction";
            // 
            // comboRightToLeft
            // 
            comboRightToLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboRightToLeft.FormattingEnabled = true;
            comboRightToLeft.Location = new System.Drawing.Point(224, 145);
            comboRightToLeft.Name = "comboRightToLeft";
            comboRightToLeft.Size = new System.Drawing.Size(247, 23);
            comboRightToLeft.TabIndex = 4;
            // 
            // buttonRestoreToDefault
            // 
            buttonRestoreToDefault.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            buttonRestoreToDefault.Location = new System.Drawing.Point(12, 260);
            buttonRestoreToDefault.Name = "buttonRestoreToDefault";
            buttonRestoreToDefault.Size = new System.Drawing.Size(152, 35);
            buttonRestoreToDefault.TabIndex = 1;
            buttonRestoreToDefault.Text = "Restore To Default";
            buttonRestoreToDefault.UseVisualStyleBackColor = true;
            // 
            // buttonEditTranslations
            // 
            buttonEditTranslations.Location = new System.Drawing.Point(224, 200);
            buttonEditTranslations.Name = "buttonEditTranslations";
            buttonEditTranslations.Size = new System.Drawing.Size(246, 38);
            buttonEditTranslations.TabIndex = 5;
            buttonEditTranslations.Text = "Edit Translation Text";
            buttonEditTranslations.UseVisualStyleBackColor = true;
            buttonEditTranslations.Click += ButtonEditTranslationsClick;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label4.Location = new System.Drawing.Point(2, 245);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(472, 1);
            label4.TabIndex = 1;
            // 
            // fontComboCtl1
            // 
            fontComboCtl1.Location = new System.Drawing.Point(224, 89);
            fontComboCtl1.FontName = "Agency FB";
            fontComboCtl1.Name = "fontComboCtl1";
            fontComboCtl1.Size = new System.Drawing.Size(246, 25);
            fontComboCtl1.TabIndex = 2;
            fontComboCtl1.Tag = "DNT";
            // 
            // LanguageSettingsDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(482, 303);
            Controls.Add(fontComboCtl1);
            Controls.Add(label4);
            Controls.Add(buttonEditTranslations);
            Controls.Add(buttonRestoreToDefault);
            Controls.Add(comboRightToLeft);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "LanguageSettingsDialog";
            Text = "Program Text Display and Translation Settings";
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(label3, 0);
            Controls.SetChildIndex(comboRightToLeft, 0);
            Controls.SetChildIndex(buttonRestoreToDefault, 0);
            Controls.SetChildIndex(buttonEditTranslations, 0);
            Controls.SetChildIndex(label4, 0);
            Controls.SetChildIndex(fontComboCtl1, 0);
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboRightToLeft;
        private System.Windows.Forms.Button buttonRestoreToDefault;
        private System.Windows.Forms.Button buttonEditTranslations;
        private System.Windows.Forms.Label label4;
        private FontComboCtl fontComboCtl1;
    }
}
