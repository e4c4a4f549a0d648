/*
 * Holds the English caption strings for the iClass subfamilies and command names, and returns all
 * of them as one list.
 */
using System.Collections.Generic;
using System.Text;

namespace Dalladex.Encoder.IClassCommands
{
    /// <summary>
    /// Localization Class
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Some command classes return matching text as string literals, such as "Get ATR", "Read"
        /// and "Select Page", instead of referring to these constants.
        /// </summary>
        internal const string SubFamilyGeneric = "Generic iClass Card Commands";
        internal const string SubFamilyH10301 = "H10301 Card Commands";
        internal const string SubFamilyH10302 = "H10302 Card Commands";
        internal const string SubFamilyH10304 = "H10304 Card Commands";
        internal const string SubFamilyH10320 = "H10320 Card Commands";
        internal const string SubFamilyCorp1000 = "Corp 1000 Card Commands";
        internal const string SubFamilyCorp10002K2K = "Corp 1000 2K/2K Card Commands";


        /// <summary>
        /// "Read Card Number" and "Read Facility Code" match the short names that the Corp 1000
        /// 2K/2K and Wiegand raw commands pass to Translate.
        /// </summary>
        internal const string DisplayCommandReadCardNumber = "Read Card Number";
        internal const string DisplayCommandReadFacCode = "Read Facility Code";
        internal const string DisplayCommandAuthenticate = "Authenticate";
        internal const string DisplayCommandStartSession = "Start Session";
        internal const string DisplayCommandSelectPage = "Select Page";
        internal const string DisplayCommandRead = "Read";
        internal const string DisplayCommandUpdate = "Update";
        internal const string DisplayCommandGetAtr = "Get ATR";

        /// <summary>
        /// Get Project Captions
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // A new list is built on each call and holds all fifteen constants, subfamily captions
            // first and then command names.
            var projectCaptions = new List<string>
            {
                SubFamilyGeneric,
                SubFamilyH10301,
                SubFamilyH10302,
                SubFamilyH10304,
                SubFamilyH10320,
                SubFamilyCorp1000,
                SubFamilyCorp10002K2K,

                DisplayCommandReadCardNumber,
                DisplayCommandReadFacCode,
                DisplayCommandAuthenticate,
                DisplayCommandStartSession,
                DisplayCommandSelectPage,
                DisplayCommandRead,
                DisplayCommandUpdate,
                DisplayCommandGetAtr
            };

            return projectCaptions;
        }
    }
}
