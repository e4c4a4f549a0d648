namespace Dalladex.ActionRules.ActionHours.Views
{
    partial class DaysSelectorCtl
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
        
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cblDaysSelector = new System.Windows.Forms.CheckedListBox();
            this.cbDayOptionSelector = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cblDaysSelector
            // 
            this.cblDaysSelector.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.cblDaysSelector.CheckOnClick = true;
            this.cblDaysSelector.Enabled = false;
            this.cblDaysSelector.FormattingEnabled = true;
            this.cblDaysSelector.Location = new System.Drawing.Point(0, 27);
            this.cblDaysSelector.Name = "cblDaysSelector";
            this.cblDaysSelector.Size = new System.Drawing.Size(297, 132);
            this.cblDaysSelector.TabIndex = 1;
            // 
            // cbDayOptionSelector
            // 
            this.cbDayOptionSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbDayOptionSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDayOptionSelector.FormattingEnabled = true;
            this.cbDayOptionSelector.Items.AddRange(new object[] {
            "Everyday",
            "Weekdays",
            "Weekends",
            "Selected Days"});
            this.cbDayOptionSelector.Location = new System.Drawing.Point(0, 0);
            this.cbDayOptionSelector.Name = "cbDayOptionSelector";
            this.cbDayOptionSelector.Size = new System.Drawing.Size(297, 23);
            this.cbDayOptionSelector.TabIndex = 0;
            this.cbDayOptionSelector.SelectedIndexChanged += CbDayOptionSelectorSelectedIndexChanged;
            //
            // DaysSelectorCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDayOptionSelector);
            this.Controls.Add(this.cblDaysSelector);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DaysSelectorCtl";
            this.Size = new System.Drawing.Size(297, 175);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckedListBox cblDaysSelector;
        private System.Windows.Forms.ComboBox cbDayOptionSelector;

    }
}
