/*
 * Builds a dialog base whose bottom panel holds OK, Cancel and Help; Enter and Esc act as OK and
 * Cancel through AcceptButton and CancelButton.
 */
using System.Windows.Forms;

namespace Dalladex.Desktop.Common.Views.Templates
{
    /// <summary>
    /// Base form of the program's dialogs: OK, Cancel and Help along the bottom right. OK and
    /// Cancel end ShowDialog with their DialogResult; Help does what the dialog wires to it.
    /// </summary>
    public class DialogView : Form
    {
        /// <summary>
        /// Protected so derived dialogs can relabel these buttons, hide Help or wire its Click.
        /// </summary>
        protected Button OkButton;
        protected Button CancelDialogButton;
        protected Button HelperButton;
        private FlowLayoutPanel _buttonPanel;

        public DialogView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _buttonPanel = new FlowLayoutPanel();
            OkButton = new Button();
            CancelDialogButton = new Button();
            HelperButton = new Button();
            _buttonPanel.SuspendLayout();
            SuspendLayout();
            //
            // OkButton
            //
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(76, 35);
            OkButton.TabIndex = 0;
            OkButton.Text = "OK";
            //
            // CancelDialogButton
            //
            CancelDialogButton.DialogResult = DialogResult.Cancel;
            CancelDialogButton.Name = "CancelDialogButton";
            CancelDialogButton.Size = new System.Drawing.Size(76, 35);
            CancelDialogButton.TabIndex = 1;
            CancelDialogButton.Text = "Cancel";
            //
            // HelperButton
            //
            HelperButton.Name = "HelperButton";
            HelperButton.Size = new System.Drawing.Size(76, 35);
            HelperButton.TabIndex = 2;
            HelperButton.Text = "Help";
            //
            // _buttonPanel: right to left, so the buttons read OK, Cancel, Help from the left.
            //
            _buttonPanel.Controls.Add(HelperButton);
            _buttonPanel.Controls.Add(CancelDialogButton);
            _buttonPanel.Controls.Add(OkButton);
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            _buttonPanel.Height = 43;
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.TabIndex = 100;
            _buttonPanel.WrapContents = false;
            //
            // DialogView
            //
            AcceptButton = OkButton;
            CancelButton = CancelDialogButton;
            ClientSize = new System.Drawing.Size(284, 261);
            Controls.Add(_buttonPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
