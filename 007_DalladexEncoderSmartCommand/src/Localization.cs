/*
 * Holds the fixed display captions for custom commands and returns them together as one list.
 */
using System.Collections.Generic;

namespace Dalladex.Encoder.SmartCommand 
{
    public static class Localization
    {
        internal const string SubFamilyCustom = "Custom";

        public const string DisplayCommandSelectPage = "Select Page";
        internal const string DisplayCommandCustom = "Custom";

        public static IEnumerable<string> GetProjectCaptions()
        {
            // The list keeps both "Custom" entries, so the same text appears twice.
            return new List<string>
            {
                SubFamilyCustom,
                DisplayCommandSelectPage,
                DisplayCommandCustom
            };
        }
    }
}
