/*
 * Builds a Get ATR command for the card family named in Family and fills its response data
 * settings from the inherited response fields. The panel hides the parameter group, since the
 * command takes no parameters, and moves the response group to the top. ReadUi returns the
 * command, or shows the first error and returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.ProximityCardCommandControls
{
    /// <summary>
    /// Editor panel for the Get ATR command of every card family. The command has no parameters: the card's ATR is
    /// saved through the response fields inherited from SmartCommandCtl. Family names the command that ReadUi builds.
    /// </summary>
    public class PccGetAtrCtl : SmartCommandCtl
    {
        #region Fields
        private IContainer components;
        #endregion

        #region Constructor
        public PccGetAtrCtl()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the captions it translates already exist.
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Any value other than Mifare or IClass, including an unset one, gives the proximity card
        /// command.
        /// </summary>
        public SmartCommand.SmartCommand.SmartCommandFamily Family { get; set; }
        #endregion

        #region Methods (override SmartCommandCtl)
        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned.
        /// </summary>
        public override SmartCommand.SmartCommand ReadUi()
        {
            SmartCommand.SmartCommand smartCommand;
            switch (Family)
            {
                case SmartCommand.SmartCommand.SmartCommandFamily.Mifare:
                    smartCommand = new MccGetAtr();
                    break;
                case SmartCommand.SmartCommand.SmartCommandFamily.IClass:
                    smartCommand = new IccGetAtr();
                    break;
                default:
                    smartCommand = new PccGetAtr();
                    break;
            }

            try
            {
                // Each field writes into an object the new command already holds, so these reads
                // fill smartCommand in place.
                ResponseDataField.ReadUi(smartCommand.ResponseData);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data configuration is not valid.".Translate());
                // The return value of HandleException is not used here, so the failure ends in the
                // null return and does not leave ReadUi.
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataOffset.ReadUi(smartCommand.ResponseDataOffset);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data offset is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                ResponseDataLength.ReadUi(smartCommand.ResponseDataLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data length is not valid.".Translate());
                e.HandleException();
                return null;
            }

            // Reached only when all three response fields were read without an exception.
            return smartCommand;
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

        /// <summary>
        /// Only adjusts the inherited layout: no parameter controls are created, and the size fits
        /// the response group alone.
        /// </summary>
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
            // PccGetAtrCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "PccGetAtrCtl";
            ShowResponseUi = true;
            Size = new Size(505, 155);
            ResumeLayout(false);
        }
        #endregion
    }
}
