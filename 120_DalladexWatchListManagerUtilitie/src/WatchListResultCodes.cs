namespace Dalladex.WatchListManager.Utilities
{
	public enum WatchListResultCodes
	{
		// ReSharper disable once InconsistentNaming
		// ReSharper disable once UnusedMember.Global
		ErrorOccured = -1, 
		// ReSharper disable once UnusedMember.Global
		PersonNotOnWatchList = 0,  
		// ReSharper disable once UnusedMember.Global
		PersonOnWatchListAllowed = 1, 
		// ReSharper disable once UnusedMember.Global
		PersonOnWatchListDenied = 2, 
		// ReSharper disable once UnusedMember.Global
		DialogClosedWithoutAction = 3, 
		// ReSharper disable once UnusedMember.Global
		RequiredFieldsMissing = 4
	}
}
