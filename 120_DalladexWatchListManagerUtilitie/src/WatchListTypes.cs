/*
 * Enumerates watchlist sources, with Unknown at -1 below those numbered from 0.
 */
namespace Dalladex.WatchListManager.Utilities
{
	public enum WatchListTypes
	{
		Unknown = -1,
		FirstAdvantage = 0,
		MkDenial = 1,
		DbWatchList = 2,
		AmberRoad = 3,
		DataDiver = 4
	}
}
