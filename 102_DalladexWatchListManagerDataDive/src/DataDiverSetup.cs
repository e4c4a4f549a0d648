using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    /// The DataDiver online watch list: its login and the card fields it searches.
    /// </summary>
    public class DataDiverSetup : WatchListSetup<DataDiverConnectionSettings, DataDiverSearchData, DataDiverSetup>
    {
        public DataDiverSetup()
            : base(DefaultOnlineXmlTagText)
        {
        }
    }
}
