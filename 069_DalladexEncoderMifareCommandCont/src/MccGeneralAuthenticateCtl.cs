/*
 * Edits a MccGeneralAuthenticate command through three byte fields for block number, key location
 * and key index. FillUi copies the command's three values into the fields, and ReadUi builds a
 * fresh command and reads the fields back in that same order, stopping at the first field that
 * throws.
 */
namespace Dalladex.Encoder.MifareCommandControls
{
    using System;
    using System.Collections.Generic;

    using Dalladex.UiLocalization;
    using System.Windows.Forms;
    using SyneRa.Exceptions;
    using Dalladex.Desktop.Common.Services;
    using SmartCommand;
    using SmartCommandControls;

    using Dalladex.Encoder.MifareCommands;
    using DataObjects;

    public partial class MccGeneralAuthenticateCtl : SmartCommandCtl
    {
        public MccGeneralAuthenticateCtl()
        {
            InitializeComponent();
            this.LocalizeControl();
        }

        public override void FillUi(SmartCommand smartCommand, List<string> fieldNames)
        {
            // The cast throws InvalidCastException if any other SmartCommand type is passed in.
            MccGeneralAuthenticate cmd = (MccGeneralAuthenticate)smartCommand;
            BlockNumberField.FillUi(cmd.BlockNumber, fieldNames);
            KeyLocationField.FillUi(cmd.KeyLocation, fieldNames);
            KeyIndexField.FillUi(cmd.KeyIndex, fieldNames);
        }

        public override SmartCommand ReadUi()
        {
            MccGeneralAuthenticate cmd = new MccGeneralAuthenticate();
            try
            {
                // The new command's BlockNumber is handed to the field to read the entered value.
                BlockNumberField.ReadUi(cmd.BlockNumber);
            }
            catch (Exception ex)
            {
                // On failure the user sees a translated message, and null tells the caller there
                // is no valid command; the remaining fields are not read.
                MessageServices.ShowMessages("The block number is not valid. Please enter a valid number.".Translate());
                ex.HandleException();
                return null;
            }

            try
            {
                KeyLocationField.ReadUi(cmd.KeyLocation);
            }
            catch (Exception ex)
            {
                MessageServices.ShowMessages("The key location is not valid. Please enter a valid number.".Translate());
                ex.HandleException();
                return null;
            }

            try
            {
                KeyIndexField.ReadUi(cmd.KeyIndex);
            }
            catch (Exception ex)
            {
                MessageServices.ShowMessages("The key index is not valid. Please enter a valid number.".Translate());
                ex.HandleException();
                return null;
            }

            // Reached only when all three fields were read without an exception.
            return cmd;
        }
    }
}
