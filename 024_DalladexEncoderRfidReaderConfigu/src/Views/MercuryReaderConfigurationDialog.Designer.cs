namespace Dalladex.Encoder.RfidReaderConfiguration.Ui.Views {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using Dalladex.Desktop.Common.Views.Templates;

  /// <summary>
  ///   Mercury reader configuration dialog.
  /// </summary>
  public partial class MercuryReaderConfigurationDialog {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label label1;

    private System.Windows.Forms.RadioButton NetworkOptionButton;

    private System.Windows.Forms.RadioButton ComPortOptionButton;

    private System.Windows.Forms.TextBox NetworkAddressText;

    private System.Windows.Forms.Integration.ElementHost elementHost1;

    private Dalladex.ComPort.Ui.ComPortSettingsControl comPortSettingsControl1;



    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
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
      this.label1 = new System.Windows.Forms.Label();
      this.NetworkOptionButton = new System.Windows.Forms.RadioButton();
      this.ComPortOptionButton = new System.Windows.Forms.RadioButton();
      this.NetworkAddressText = new System.Windows.Forms.TextBox();
      this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
      this.comPortSettingsControl1 = new Dalladex.ComPort.Ui.ComPortSettingsControl();
      this.SuspendLayout();
      // 
      // HelperButton
      // 
      this.HelperButton.Location = new System.Drawing.Point(164, 2);
      this.HelperButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.HelperButton.Size = new System.Drawing.Size(74, 30);
      this.HelperButton.Click += new System.EventHandler(this.HelperButton_Click);
      // 
      // CancelDialogButton
      // 
      this.CancelDialogButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.CancelDialogButton.Size = new System.Drawing.Size(74, 30);
      // 
      // OkButton
      // 
      this.OkButton.Location = new System.Drawing.Point(2, 2);
      this.OkButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.OkButton.Size = new System.Drawing.Size(74, 30);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.Location = new System.Drawing.Point(13, 13);
      this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(270, 51);
      this.label1.TabIndex = 1;
      this.label1.Text = "Configure the connection options for your ThingMagic Mercury RFID Reader.";
      // 
      // NetworkOptionButton
      // 
      this.NetworkOptionButton.AutoSize = true;
      this.NetworkOptionButton.Location = new System.Drawing.Point(20, 67);
      this.NetworkOptionButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.NetworkOptionButton.Name = "NetworkOptionButton";
      this.NetworkOptionButton.Size = new System.Drawing.Size(199, 17);
      this.NetworkOptionButton.TabIndex = 2;
      this.NetworkOptionButton.TabStop = true;
      this.NetworkOptionButton.Text = "Connect using a network connection";
      this.NetworkOptionButton.UseVisualStyleBackColor = true;
      this.NetworkOptionButton.CheckedChanged += new System.EventHandler(this.NetworkOptionButtonCheckedChanged);
      // 
      // ComPortOptionButton
      // 
      this.ComPortOptionButton.AutoSize = true;
      this.ComPortOptionButton.Checked = true;
      this.ComPortOptionButton.Location = new System.Drawing.Point(20, 119);
      this.ComPortOptionButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.ComPortOptionButton.Name = "ComPortOptionButton";
      this.ComPortOptionButton.Size = new System.Drawing.Size(142, 17);
      this.ComPortOptionButton.TabIndex = 3;
      this.ComPortOptionButton.TabStop = true;
      this.ComPortOptionButton.Text = "Connect using COM Port";
      this.ComPortOptionButton.UseVisualStyleBackColor = true;
      this.ComPortOptionButton.CheckedChanged += new System.EventHandler(this.ComPortOptionButtonCheckedChanged);
      // 
      // NetworkAddressText
      // 
      this.NetworkAddressText.Location = new System.Drawing.Point(44, 90);
      this.NetworkAddressText.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.NetworkAddressText.Name = "NetworkAddressText";
      this.NetworkAddressText.Size = new System.Drawing.Size(208, 20);
      this.NetworkAddressText.TabIndex = 4;
      // 
      // elementHost1
      // 
      this.elementHost1.Location = new System.Drawing.Point(41, 142);
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Size = new System.Drawing.Size(247, 176);
      this.elementHost1.TabIndex = 5;
      this.elementHost1.Text = "elementHost1";
      this.elementHost1.Child = this.comPortSettingsControl1;
      // 
      // MercuryReaderConfigurationDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(293, 378);
      this.Controls.Add(this.elementHost1);
      this.Controls.Add(this.NetworkAddressText);
      this.Controls.Add(this.ComPortOptionButton);
      this.Controls.Add(this.NetworkOptionButton);
      this.Controls.Add(this.label1);
      this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.Name = "MercuryReaderConfigurationDialog";
      this.Text = "Mercury Reader Configuration";
      this.Controls.SetChildIndex(this.label1, 0);
      this.Controls.SetChildIndex(this.NetworkOptionButton, 0);
      this.Controls.SetChildIndex(this.ComPortOptionButton, 0);
      this.Controls.SetChildIndex(this.NetworkAddressText, 0);
      this.Controls.SetChildIndex(this.elementHost1, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
