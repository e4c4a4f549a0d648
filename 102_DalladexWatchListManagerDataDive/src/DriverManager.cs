using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    /// The DataDiver watch list as the rest of the program sees it.
    /// </summary>
    public sealed class DriverManager : WatchListDriverManager<
        DataDiverConnectionSettings, DataDiverSearchData, DataDiverSetup, DriverManager, Driver>
    {
        protected override void Initialize()
        {
            WatchListType = WatchListTypes.DataDiver;
            base.Initialize();
        }
    }
}
