/*
 * Defines the integer-backed settings that the feature checks read, with the same numbers COM
 * callers pass in. No feature check matches Count or Nfr, so they take each switch's default
 * result.
 */
namespace Dalladex.Features
{
	public enum Product
	{
		PhotoIdPrinting = 0, 
		BarcodeLabeling = 1,
		VisitorManagement = 2, 
		OnlineRegistration = 3, 
		AssetManagement = 4, 
		DalladexBadger = 5, 
		SchoolAttendance = 6, 
		EventManagement = 7, 
		TimeAndAttendance = 8, 
		MemberManagement = 9, 
		ScanStation = 10, 
		ReportStation = 11, 
		PrintStation = 12,
		ScanStationMobile = 13,
		ScanStationMobileAdmin = 14,
		VisitorManagementMobile = 15,
		VisitorManagementMobileAdmin = 16,
		EventManagementMobile = 17,
		EventManagementMobileAdmin = 18,
		Count = 19
	}

	public enum Edition
	{
		Lite = 0,
		Basic = 1,
		Standard = 2,
		Premier = 3,
		Count = 4,
		Nfr = 99
	}

	public enum DesignerScope
	{
		FullControl = 0, EditOnly = 1
	}

	public enum ApplicationInterface
	{
		DataCenter = 0, Designer = 1, Kiosk = 2
	}
}
