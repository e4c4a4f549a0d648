using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    /// <summary>
    /// The MK Denial watch list as the rest of the program sees it.
    /// </summary>
    public sealed class DriverManager : WatchListDriverManager<
        MkDenialConnectionSettings, MkDenialSearchData, MkDenialSetup, DriverManager, Driver>
    {
        protected override void Initialize()
        {
            WatchListType = WatchListTypes.MkDenial;
            base.Initialize();
        }
    }
}
