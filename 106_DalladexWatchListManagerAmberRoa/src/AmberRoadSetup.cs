using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// The Amber Road online watch list: its login and the card fields it screens.
    /// </summary>
    public class AmberRoadSetup : WatchListSetup<AmberRoadConnectionSettings, AmberRoadSearchData, AmberRoadSetup>
    {
        public AmberRoadSetup()
            : base(DefaultOnlineXmlTagText)
        {
        }

        public override bool AreConnectionSettingsConfigured()
        {
            return ConnectionSettings.AreConnectionSettingsConfigured();
        }
    }
}
