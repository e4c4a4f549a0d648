namespace Dalladex.Imaging.ImagePath.Views
{
    partial class SaveAsImagePathCtl
    {
        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null;
        private System.Windows.Forms.Label lblCompression;
        private System.Windows.Forms.ComboBox cbCompression;
        private System.Windows.Forms.Label labelSaveAs;
        private System.Windows.Forms.ComboBox cbImgFormat;
        private ImagePathSelector imagePathSelector1;

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) ) 			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.lblCompression = new System.Windows.Forms.Label();
            this.cbCompression = new System.Windows.Forms.ComboBox();
            this.cbImgFormat = new System.Windows.Forms.ComboBox();
            this.labelSaveAs = new System.Windows.Forms.Label();
            this.imagePathSelector1 = new ImagePathSelector();
            this.SuspendLayout();
            // 
            // lblCompression
            // 
            this.lblCompression.AutoSize = true;
            this.lblCompression.Location = new System.Drawing.Point(0, 36);
            this.lblCompression.Name = "lblCompression";
            this.lblCompression.Size = new System.Drawing.Size(86, 15);
            this.lblCompression.TabIndex = 2;
            this.lblCompression.Text = "Compression:";
            // 
            // cbCompression
            // 
            this.cbCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompression.FormattingEnabled = true;
            this.cbCompression.Location = new System.Drawing.Point(131, 32);
            this.cbCompression.Name = "cbCompression";
            this.cbCompression.Size = new System.Drawing.Size(126, 23);
            this.cbCompression.TabIndex = 3;
            // 
            // cbImgFormat
            // 
            this.cbImgFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImgFormat.FormattingEnabled = true;
            this.cbImgFormat.Location = new System.Drawing.Point(131, 2);
            this.cbImgFormat.Name = "cbImgFormat";
            this.cbImgFormat.Size = new System.Drawing.Size(126, 23);
            this.cbImgFormat.TabIndex = 1;
            this.cbImgFormat.SelectedIndexChanged += new System.EventHandler(this.ImageFormatSelectedIndexChanged);
            // 
            // labelSaveAs
            // 
            this.labelSaveAs.AutoSize = true;
            this.labelSaveAs.Location = new System.Drawing.Point(0, 6);
            this.labelSaveAs.Name = "labelSaveAs";
            this.labelSaveAs.Size = new System.Drawing.Size(53, 15);
            this.labelSaveAs.TabIndex = 0;
            this.labelSaveAs.Text = "Save As:";
            // 
            // imagePathSelector1
            // 
            this.imagePathSelector1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imagePathSelector1.Location = new System.Drawing.Point(0, 65);
            this.imagePathSelector1.Name = "imagePathSelector1";
            this.imagePathSelector1.SelectedPath = "";
            this.imagePathSelector1.Size = new System.Drawing.Size(343, 197);
            this.imagePathSelector1.TabIndex = 4;
            // 
            // SaveAsImagePathCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCompression);
            this.Controls.Add(this.cbCompression);
            this.Controls.Add(this.cbImgFormat);
            this.Controls.Add(this.labelSaveAs);
            this.Controls.Add(this.imagePathSelector1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SaveAsImagePathCtl";
            this.Size = new System.Drawing.Size(343, 267);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
