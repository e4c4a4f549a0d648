using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalladex.WatchListManager.Utilities
{
	/*************************************************************************/
	// It loads watchlist data and then essentially acts as a background session to test criteria
	// a user specifies against a watchlist - and then returns a flag of true (person found) or false
	// (person not found).
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IWatchListChecker
	{
		/// <summary>
		/// Identifies which watch list type this checker serves.
		/// </summary>
		WatchListTypes WatchListType { get; set; }
		// This method is the workhorse of the checker functionality. When implemented, it initializes
		// the instance of an IWatchListChecker object - then loads all searchable data from the watchlist
		// specified in the watchlistSetup object. The watchlist searchable data can reside in a file or
		// a watchlist database.
		void SetInstanceData(IWatchListSetup watchlistSetup, string recordDataXml, List<string> searchableFields);

		// Whether the watchlist's required fields are entered allows the code to continue
		// execution in the event none of the fields qualify for a search. This prevents
		// users from creating a watchlist that always returns an affirmative.
		bool AreRequiredFieldsEntered(IWatchListSetup watchlistSetup, List<string> missingFields);

		/// <summary>This method is supposed to take the loaded watchlist and execute watchlist-checking criteria.</summary>
		/// <remarks>This method depends on the SetInstanceData method being run prior to execution.</remarks>
		/// <param name="useRelaxedCheck">Whether we activate our relaxed criteria checks on the data before submitting the search.</param>
		/// <param name="showMatchingRecords">Whether to display matching records to the user, or just their answer (if any records were found).</param>
		/// <returns>A true value indicates that a person was found; false indicating not found.</returns>
		bool ExecuteWatchlistCheck(bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults);
	}
}
