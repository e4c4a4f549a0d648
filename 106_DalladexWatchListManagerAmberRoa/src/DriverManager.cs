using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// The Amber Road watch list as the rest of the program sees it.
    /// </summary>
    public sealed class DriverManager : WatchListDriverManager<
        AmberRoadConnectionSettings, AmberRoadSearchData, AmberRoadSetup, DriverManager, Driver>
    {
        protected override void Initialize()
        {
            WatchListType = WatchListTypes.AmberRoad;
            base.Initialize();
        }
    }
}
