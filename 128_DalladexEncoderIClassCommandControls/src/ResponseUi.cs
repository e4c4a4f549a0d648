using System;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.IClassCommandControls
{
    /// <summary>
    /// Reads the response fields that the iClass panels inherit from SmartCommandCtl into their command.
    /// </summary>
    internal static class ResponseUi
    {
        /// <summary>
        /// Fields are read in order; the first that fails shows its message and null is returned, else the command.
        /// </summary>
        public static SmartCommand.SmartCommand Read(SmartCommand.SmartCommand smartCommand, CompositeByteArrayCtl responseDataField,
            CompositeByteCtl responseDataOffset, CompositeByteCtl responseDataLength)
        {
            try
            {
                responseDataField.ReadUi(smartCommand.ResponseData);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data configuration is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                responseDataOffset.ReadUi(smartCommand.ResponseDataOffset);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data offset is not valid.".Translate());
                e.HandleException();
                return null;
            }

            try
            {
                responseDataLength.ReadUi(smartCommand.ResponseDataLength);
            }
            catch (Exception e)
            {
                MessageServices.ShowMessages("The response data length is not valid.".Translate());
                e.HandleException();
                return null;
            }

            return smartCommand;
        }
    }
}
