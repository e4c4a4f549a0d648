/*
 * Holds the fixed English captions and messages used by the watch list configuration, plus the
 * display names for the database sources and online watch list types.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Configuration
{
    /// <summary>
    /// Holds the fixed English texts for the elnevan, plus the display names for database and
    /// online watch list types.
    /// </summary>
    public class Localization
    {
        public const string DatabaseDisplaySampleDb = "Internal";
        public const string DatabaseDisplayVeldaVio = "VeldaVio";
        public const string WatchListTypeFirstAdvantage = "First Advantage";
        public const string WatchListTypeMkDenial = "MK Denial";
        public const string WatchListTypeAmberRoad = "Amber Road";

        internal const string IncompleteConfigurationTitle = "Incomplete Configuration";
        internal const string OnlineLoginInvalidMessage = "The login data for the Online Watch List has not been configured.";

        internal const string ConnectionNotSetupMessage =
            "A connection to a watch list database has not yet been configured.";

        internal const string MissingEmailTitle = "E-mail Addresses Missing";
        internal const string MissingEmailMessage = "Enter e-mail addresses or uncheck Send E-mail Notification";

        /// <summary>
        /// Builds a new list on each call with seven entries: the four configuration and e-mail
        /// texts and the two database display names. The three watch list type names are not
        /// included.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            return new List<string>
                   {
                       IncompleteConfigurationTitle,
                       OnlineLoginInvalidMessage,
                       ConnectionNotSetupMessage,
                       MissingEmailTitle,
                       MissingEmailMessage,
                       DatabaseDisplayVeldaVio,
                       DatabaseDisplaySampleDb
                   };
        }
        /// <summary>
        /// Creates a WatchListConfigurationDialog and drops the reference right away. Nothing is
        /// shown or stored.
        /// </summary>
        public static void LoadObjects()
        {
            var x = new WatchListConfigurationDialog();
        }
    }
}
