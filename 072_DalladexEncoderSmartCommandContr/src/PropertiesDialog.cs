/*
 * Gives the encoder's properties dialogs one frame. A derived form lays out its fields, overrides
 * ReadValuesFromUI to check and take them, and overrides LinkLabelHelpLinkClicked to open its
 * help. Enter and OK both run ButtonOkClick, while Cancel and Esc close the dialog with
 * DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalladex.Encoder.SmartCommandControls {
    /// <summary>
    /// Base form of the encoder's properties dialogs: a Help link at the bottom left, OK and Cancel at the bottom
    /// right. OK ends the dialog with DialogResult.OK once ReadValuesFromUI accepts what the form shows.
    /// </summary>
    public class PropertiesDialog : Form {
        #region constructor
        public PropertiesDialog() {
            InitializeComponent();
        }
        #endregion constructor

        #region overridables
        /// <summary>
        /// Takes the values from the form's fields; false keeps the dialog open.
        /// </summary>
        protected virtual bool ReadValuesFromUI() {
            return true;
        }

        /// <summary>
        /// Opens the dialog's help topic.
        /// </summary>
        protected virtual void LinkLabelHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        }
        #endregion overridables

        #region control management
        /// <summary>
        /// buttonOk has no DialogResult of its own, so the dialog closes only when this sets OK; a
        /// false from ReadValuesFromUI leaves it open with its fields as they were.
        /// </summary>
        private void ButtonOkClick(object sender, EventArgs e) {
            if (ReadValuesFromUI()) {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Forwards to the virtual method, so a derived dialog overrides it without wiring the
        /// event again.
        /// </summary>
        private void LinkLabelHelpClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            LinkLabelHelpLinkClicked(sender, e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.panelButtons = new Panel();
            this.linkLabelHelp = new LinkLabel();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.linkLabelHelp);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(484, 37);
            this.panelButtons.TabIndex = 100;
            //
            // linkLabelHelp
            //
            this.linkLabelHelp.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.linkLabelHelp.AutoSize = true;
            this.linkLabelHelp.Location = new System.Drawing.Point(3, 15);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.TabIndex = 2;
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.Text = "Help";
            this.linkLabelHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelHelpClicked);
            //
            // buttonOk
            //
            this.buttonOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.buttonOk.Location = new System.Drawing.Point(322, 8);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.ButtonOkClick);
            //
            // buttonCancel
            //
            this.buttonCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(403, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            //
            // PropertiesDialog
            //
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(494, 171);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertiesDialog";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion control management

        #region control fields
        private IContainer components;
        private Panel panelButtons;
        private LinkLabel linkLabelHelp;
        private Button buttonOk;
        private Button buttonCancel;
        #endregion control fields
    }
}
