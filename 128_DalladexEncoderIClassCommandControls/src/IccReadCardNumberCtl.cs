using System.ComponentModel;
using System.Drawing;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.IClassCommandControls
{
    /// <summary>
    /// Editor panel for the card-number read of an iClass card format. The command has no parameters: the number is
    /// saved through the response fields inherited from SmartCommandCtl. SubFamily names the card format whose command
    /// ReadUi builds.
    /// </summary>
    public class IccReadCardNumberCtl : SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        #endregion

        #region Constructor
        public IccReadCardNumberCtl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Properties
        public IclassCardCommand.IclassCardCommandSubFamily SubFamily { get; set; }

        /// <summary>
        /// The action of every card format's read: each format numbers ReadCardNumber 0 and ReadFacilityCode 1.
        /// </summary>
        protected virtual int Action => (int)IclassH10301.IclassH10301Action.ReadCardNumber;
        #endregion

        #region Methods (override SmartCommandCtl)
        /// <summary>
        /// The card format's own factory builds the command with its block read; the first response field that fails
        /// shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            var smartCommand = IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType
            {
                Family = (int)SmartCommand.SmartCommand.SmartCommandFamily.IClass,
                SubFamily = (int)SubFamily,
                Action = Action
            });

            return ResponseUi.Read(smartCommand, ResponseDataField, ResponseDataOffset, ResponseDataLength);
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // groupBoxParameters: the command has none
            // 
            groupBoxParameters.Visible = false;
            // 
            // groupBoxResponseData
            // 
            groupBoxResponseData.Location = new Point(0, 0);
            // 
            // IccReadCardNumberCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "IccReadCardNumberCtl";
            ShowResponseUi = true;
            Size = new Size(505, 155);
            ResumeLayout(false);
        }
        #endregion
    }
}
