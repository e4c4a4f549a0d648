using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.FirstAdvantage
{
    /// <summary>
    /// The First Advantage watch list as the rest of the program sees it.
    /// </summary>
    public sealed class DriverManager : WatchListDriverManager<
        FirstAdvantageConnectionSettings, FirstAdvantageSearchData, FirstAdvantageSetup, DriverManager, Driver>
    {
        protected override void Initialize()
        {
            WatchListType = WatchListTypes.FirstAdvantage;
            base.Initialize();
        }
    }
}
