using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.FirstAdvantage
{
    /// <summary>
    /// The First Advantage online watch list: its login and the card fields it searches.
    /// </summary>
    public class FirstAdvantageSetup : WatchListSetup<FirstAdvantageConnectionSettings, FirstAdvantageSearchData, FirstAdvantageSetup>
    {
        public FirstAdvantageSetup()
            : base(DefaultOnlineXmlTagText)
        {
        }

        public override bool AreConnectionSettingsConfigured()
        {
            return ConnectionSettings.AreConnectionSettingsConfigured();
        }
    }
}
