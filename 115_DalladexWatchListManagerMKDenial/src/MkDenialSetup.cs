using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    /// <summary>
    /// The MK Denial online watch list: its login and the card fields it searches.
    /// </summary>
    public class MkDenialSetup : WatchListSetup<MkDenialConnectionSettings, MkDenialSearchData, MkDenialSetup>
    {
        public MkDenialSetup()
            : base(DefaultOnlineXmlTagText)
        {
        }

        public override bool AreConnectionSettingsConfigured()
        {
            return ConnectionSettings.AreConnectionSettingsConfigured();
        }
    }
}
