using System;
using Dalladex.Encoder.PCSC;
using static Dalladex.Encoder.PCSC.Pcsc;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Gets the ATR and state of the card in the reader
    /// </summary>
    [Serializable]
    public class MccGetAtr : MifareClassicCommand
    {
        public override int GetAction()
        {
            return (int)MifareCommandAction.GetAtr;
        }

        /// <summary>
        ///     Gets the command name
        /// </summary>
        /// <returns>The command name</returns>
        public override string GetCommandName()
        {
            return Localization.DisplayCommandGetAtr;
        }

        /// <summary>
        /// The ATR comes from the reader connection state rather than from an APDU, so this command
        /// reports a card attribute instead.
        /// </summary>
        public override bool IsCardAttributeCommand()
        {
            return true;
        }

        public override CardAttributes GetCommandCardAttribute()
        {
            return CardAttributes.AtrString;
        }
    }
}
