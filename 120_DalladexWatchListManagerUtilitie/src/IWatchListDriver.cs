using System.Windows.Forms;

namespace Dalladex.WatchListManager.Utilities
{
	/// <summary>
	/// TS is constrained to a setup of itself, so each driver works with one concrete setup,
	/// settings and search data type.
	/// </summary>
	public interface IWatchListDriver<TCs, TSd, TS> where TCs : WatchListConnectionSettings, new() where TSd : WatchListSearchData, new() where TS : WatchListSetup<TCs, TSd, TS>, new()
	{
		// This method is the workhorse of the watchlist-action. Depending on implementation it will:
		// 1. Load a watchlist (which could be from a file or from a database)
		// 2. Set up the appropriate watchlist-checker, using the data it loaded
		// 3. Execute the appropriate watchlist-checking code, returning true if a watchlist-qualifying person was found, and false if not
		void ExecuteWatchlistCheck(TS settings, bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults, bool isDbResultCode);
	}
}
