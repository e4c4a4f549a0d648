using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.WorkstationTaskSettings;
using Colors = System.Windows.Media.Colors;

namespace Dalladex.TaskWizards.Scan.Views {
    public partial class Vb6ManualUpdatesWizardStep {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Dalladex.TaskWizards.Scan.Views.ManualUpdatesWizardStep manualUpdatesWizardStep1;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.manualUpdatesWizardStep1 = new Dalladex.TaskWizards.Scan.Views.ManualUpdatesWizardStep();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(150, 150);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.manualUpdatesWizardStep1;
            // 
            // Vb6ManualUpdatesWizardStep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "Vb6ManualUpdatesWizardStep";
            this.ResumeLayout(false);

		}

		#endregion
	}
}
