namespace Dalladex.GlobalSearch.Interop
{
  partial class Vb6GlobalSearchResults
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private  System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The components container is disposed only on an explicit Dispose; base.Dispose also
      // disposes child controls, elementHost1 among them.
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
      this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
      this.globalSearchResultsWizard1 = new Dalladex.GlobalSearch.Views.GlobalSearchResultsWizard();
      this.SuspendLayout();
      // 
      // elementHost1
      // 
      this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementHost1.Location = new System.Drawing.Point(0, 0);
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Size = new System.Drawing.Size(150, 150);
      this.elementHost1.TabIndex = 0;
      this.elementHost1.Text = "elementHost1";
      this.elementHost1.Child = this.globalSearchResultsWizard1;
      // 
      // Vb6GlobalSearchResults
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.elementHost1);
      this.Name = "Vb6GlobalSearchResults";
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// elementHost1 fills the control and hosts the WPF wizard, so the wizard takes the control's
    /// size.
    /// </summary>
    private System.Windows.Forms.Integration.ElementHost elementHost1;
    private Dalladex.GlobalSearch.Views.GlobalSearchResultsWizard globalSearchResultsWizard1;
  }
}
