/*
 * Holds the two display captions used by the proximity card commands and returns both in a list,
 * in declaration order.
 */
namespace Dalladex.Encoder.ProximityCardCommands
{
    using System.Collections.Generic;
    public static class Localization
    {
        internal const string SubFamilyProxSmart = "Prox / Smart Card";
        internal const string DisplayCommandGetAtr = "Get ATR";

        public static IEnumerable<string> GetProjectCaptions() => new List<string>()
        {
            SubFamilyProxSmart, DisplayCommandGetAtr
        };
    }
}
