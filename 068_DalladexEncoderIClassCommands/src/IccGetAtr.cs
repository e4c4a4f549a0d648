using Dalladex.Encoder.PCSC;
using static Dalladex.Encoder.PCSC.Pcsc;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// IccGetAtr command
    /// </summary>
    [System.Serializable]
    public class IccGetAtr : GenericIClassCommand
    {
        /// <summary>
        /// Get Action
        /// </summary>
        /// <returns></returns>
        public override int GetAction()
        {
            return (int) GenericIClassCardCommandAction.GetAtr;
        }
        /// <summary>
        /// Get Command Name
        /// </summary>
        /// <returns></returns>
        public override string GetCommandName()
        {
            return "Get ATR";
        }
        /// <summary>
        /// Is Card Attribute Command
        /// </summary>
        /// <returns></returns>
        public override bool IsCardAttributeCommand()
        {
            // True routes this command to the card attribute path instead of an APDU.
            return true;
        }
        /// <summary>
        /// Get CardAttributes instance
        /// </summary>
        /// <returns></returns>
        public override CardAttributes GetCommandCardAttribute()
        {
            // The reader supplies the ATR string as a card attribute.
            return CardAttributes.AtrString;
        }
    }
}
