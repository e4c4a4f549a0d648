/*
 * Declares a COM-hidden, serializable watchlist setup that reports connection readiness, reads
 * search XML and deep-clones.
 */
using SyneRa;

namespace Dalladex.WatchListManager.Utilities
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IWatchListSetup : IDalladexSerializableObject
	{
		bool AreConnectionSettingsConfigured();
		void ReadSearchData(string xml);
		IWatchListSetup DeepClone();
	}
}
