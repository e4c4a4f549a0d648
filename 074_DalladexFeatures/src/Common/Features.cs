/*
 * Decides which application features are enabled from four settings: product, edition, designer
 * scope and application interface. One shared object is created lazily under a lock by Instance()
 * or Reset(), and Init() then stores the four settings on it. Until Init runs, each setting holds
 * its zero-valued enum member. Each Allow method is a pure check of those settings: usually a
 * product switch that can veto first, then an edition switch that can grant, and several also
 * require the DataCenter interface through IsDataCenter. The Is methods classify the current
 * product or interface, and some Allow methods reuse them.
 */
using System;

namespace Dalladex.Features.Common
{
	public class Features
	{
		/// <summary>
		/// Guards creation of _instance so that concurrent first calls to Instance() end up sharing
		/// one object.
		/// </summary>
		private static readonly object _lockObject = new object();

		/// <summary>
		/// Returns the shared object, creating it on first use; the object carries no chosen
		/// settings until Init is called.
		/// </summary>
		public static Features Instance()
		{
			CreateInstance();

			return _instance;
		}

		/// <summary>
		/// Replaces the shared object with a fresh one whose settings are back at PhotoIdPrinting,
		/// Lite, FullControl and DataCenter, so Init must be called again. References obtained
		/// earlier still point at the old object.
		/// </summary>
		public static Features Reset()
		{
			// Clearing the field first is what makes CreateInstance build a new object rather than
			// return the existing one.
			_instance = null;

			CreateInstance();

			return _instance;
		}

		/// <summary>
		/// Takes the lock on every call and constructs only when the field is empty, so repeated
		/// calls leave the existing object and its settings untouched.
		/// </summary>
		private static void CreateInstance()
		{
			lock (_lockObject)
			{
				if (_instance == null)
				{
					_instance = new Features();
				}
			}
		}

		// make this private so we require use of the new style of initialization
		private Features()
        {
		}

		/// <summary>
		/// Builds an object separate from the shared one, with its settings fixed at construction;
		/// calling Init on such an object still writes to the shared _instance, not to this object.
		/// </summary>
		[Obsolete("Use Instance() and Instance().Init() instead.  This class is now a singleton")]
		public Features(Product product, Edition edition, DesignerScope designerScope, ApplicationInterface applicationInterface)
		{
			Product = product;
			Edition = edition;
			DesignerScope = designerScope;
			ApplicationInterface = applicationInterface;
		}

		/// <summary>
		/// Writes all four settings onto the shared _instance, the object returned by Instance().
		/// If no shared object exists yet, the call does nothing. A later call overwrites the
		/// settings, and every holder of the shared object sees the change.
		/// </summary>
		public void Init(Product product, Edition edition, DesignerScope designerScope, ApplicationInterface applicationInterface)
		{
			if (_instance != null)
			{
				_instance.Product = product;
				_instance.Edition = edition;
				_instance.DesignerScope = designerScope;
				_instance.ApplicationInterface = applicationInterface;
			}
		}

		#region features
		/// <summary>
		/// The one shared object; CreateInstance fills it and Reset clears it.
		/// </summary>
		private static Features _instance;

		/// <summary>
		/// These have private setters, so they change only through Init or the obsolete
		/// constructor. An unset Product reads as PhotoIdPrinting because that member is 0.
		/// </summary>
		public Product Product { get; private set; }
		public Edition Edition { get; private set; }
		public DesignerScope DesignerScope { get; private set; }
		public ApplicationInterface ApplicationInterface { get; private set; }


		#region General Features

		/// <summary>
		/// Refused only for Premier; every other edition, including Nfr and Count, gets true.
		/// </summary>
		public virtual bool AllowUpgrade()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Station products are refused outright; for every other product the answer depends only
		/// on running under the DataCenter interface. Example: VisitorManagement under Kiosk gives
		/// false, under DataCenter gives true.
		/// </summary>
		public virtual bool AllowRegistration()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
				case Product.PrintStation:
					return false;
			}

			return IsDataCenter();
		}

		public virtual bool AllowFindRecord()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
				case Product.PrintStation:
					return false;
			}

			return IsDataCenter();
		}

		/// <summary>
		/// The refused list differs from AllowRegistration: ScanStation passes on to the DataCenter
		/// check, while PhotoIdPrinting, BarcodeLabeling and DalladexBadger are refused.
		/// </summary>
		public virtual bool AllowCheckInOut()
		{
			switch (Product)
			{
				case Product.PhotoIdPrinting:
				case Product.BarcodeLabeling:
				case Product.DalladexBadger:
				case Product.ReportStation:
				case Product.PrintStation:
					return false;
			}

			return IsDataCenter();
		}

		/// <summary>
		/// Only ScanStation and PrintStation are refused, so ReportStation reaches the DataCenter
		/// check.
		/// </summary>
		public virtual bool AllowReportCenter()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.PrintStation:
					return false;
			}

			return IsDataCenter();
		}

		/// <summary>
		/// Granted only for the SchoolAttendance product, and then only under the DataCenter
		/// interface.
		/// </summary>
		public virtual bool AllowSchoolAttendance()
		{
			switch (Product)
			{
				case Product.SchoolAttendance:
					return IsDataCenter();
			}

			return false;
		}

		/// <summary>
		/// VisitorManagement qualifies only at Premier, through the inner switch; the break sends
		/// other editions to false. Example: VisitorManagement, Standard, DataCenter gives false;
		/// the same at Premier gives true; TimeAndAttendance needs only DataCenter.
		/// </summary>
		public virtual bool AllowTimeAndAttendance()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return IsDataCenter();
					}
					break;
				case Product.TimeAndAttendance:
					return IsDataCenter();
			}

			return false;
		}

		/// <summary>
		/// ScanStation and ReportStation are refused, but PrintStation is not; every other product
		/// needs the DataCenter interface.
		/// </summary>
		public virtual bool AllowPrintCenter()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
					return false;
			}

			return IsDataCenter();
		}

		/// <summary>
		/// Unlike the other station vetoes, this one ignores the interface, so any non-station
		/// product gets true.
		/// </summary>
		public virtual bool AllowRecordCenter()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
				case Product.PrintStation:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Only Lite is refused.
		/// </summary>
		public virtual bool AllowExternalDatabase()
		{
			switch (Edition)
			{
				case Edition.Lite:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Premier only; Nfr (99) matches no case and so gets false.
		/// </summary>
		public virtual bool AllowOdbc()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowBatchUpdate()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Standard and Premier grant; Lite, Basic and Nfr fall through to false.
		/// </summary>
		public virtual bool AllowRecordDataFormatting()
		{
			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowDuplicateRecordCheck()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowDataImportExport()
		{
			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowAutoFieldUpdates()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		/// <summary>
		/// A product-only check; the edition does not matter.
		/// </summary>
		public virtual bool AllowDoubleSided()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			return true;
		}

		public virtual bool AllowMagStripe()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Product veto first, then edition. BarcodeLabeling at Premier still gets false, while
		/// PhotoIdPrinting gets true only at Premier.
		/// </summary>
		public virtual bool AllowSmartCard()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowRfid()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool Allow2DBarcode()
		{
			switch (Edition)
			{
				case Edition.Lite:
					return false;
			}

			return true;
		}

		public virtual bool AllowPrintCondition()
		{
			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowTemplateSelection()
		{
			switch (Edition)
			{
				case Edition.Lite:
					return false;
			}

			return true;
		}

		public virtual bool AllowKPanel()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Same two-step shape as AllowSmartCard, but granted from Standard upward.
		/// </summary>
		public virtual bool AllowUvPanel()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowPrintRules()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowImageBackgroundRemoval()
		{
			switch (Edition)
			{
				case Edition.Lite:
					return false;
			}

			return true;
		}

		/// <summary>
		/// This rule is repeated unchanged in AllowCanonCameraIntegration, AllowCaptureSignature
		/// and AllowCaptureFingerprint.
		/// </summary>
		public virtual bool AllowFaceDetect()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowCanonCameraIntegration()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowCaptureSignature()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowCaptureFingerprint()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowNetworking()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowVeldaVio()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowUserAccounts()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Although its name resembles AllowVeldaVio, this checks only the product and refuses
		/// station products at any edition.
		/// </summary>
		public virtual bool AllowVeldaVioManagement()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
				case Product.PrintStation:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Product veto, then Premier grant. Example: MemberManagement at Premier gives false,
		/// VisitorManagement at Premier gives true.
		/// </summary>
		public virtual bool AllowEmail()
		{

			switch (Product)
			{
				case Product.EventManagement:
				case Product.TimeAndAttendance:
				case Product.MemberManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowLinkExternalAccounts()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

        #endregion


        #region Vistor Management Features

        /// <summary>
        /// Both listed products need Premier; the break after the inner switch sends any other
        /// edition to false.
        /// </summary>
        public virtual bool AllowHostLookup()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
				case Product.AssetManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		public virtual bool AllowWatchList()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}
			return false;
		}

		public virtual bool AllowNda()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Five products are vetoed; every other product, including stations and mobile products,
		/// is granted from Standard upward.
		/// </summary>
		public virtual bool AllowLicenseScan()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
				case Product.SchoolAttendance:
				case Product.TimeAndAttendance:
				case Product.MemberManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Standard:
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowAccessControlIntegration()
		{
			switch (Product)
			{
				case Product.PhotoIdPrinting:
				case Product.VisitorManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Depends only on the product; edition and interface are ignored.
		/// </summary>
		public virtual bool AllowTodaysList()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Includes ScanStation but not the other stations, and Premier is required.
		/// </summary>
		public virtual bool AllowBackgroundScan()
		{
			switch (Product)
			{
				case Product.SchoolAttendance:
				case Product.TimeAndAttendance:
				case Product.MemberManagement:
				case Product.ScanStation:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		public virtual bool AllowPortableScanner()
		{
			switch (Product)
			{
				case Product.SchoolAttendance:
				case Product.EventManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// The VisitorManagement and OnlineRegistration labels share the default section. Every
		/// product except the three vetoed ones, including unnamed enum values, therefore reaches
		/// the Premier check. Example: ScanStationMobile at Premier gives true.
		/// </summary>
		public virtual bool AllowAutoCheckout()
		{
			switch (Product)
			{
				case Product.PhotoIdPrinting:
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
				case Product.VisitorManagement:
				case Product.OnlineRegistration:
				default:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		public virtual bool AllowTurnstileControl()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
				case Product.MemberManagement:
					switch (Edition)
					{
						case Edition.Premier:
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Product-only: granted for VisitorManagement and MemberManagement at any edition.
		/// </summary>
		public virtual bool AllowBasicCheckInRules()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
				case Product.MemberManagement:
					return true;
			}

			return false;
		}

		public virtual bool AllowActionRules()
		{
			switch (Product)
			{
				case Product.PhotoIdPrinting:
				case Product.BarcodeLabeling:
					return false;
			}

			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Six products are vetoed, then Premier is required; PhotoIdPrinting at Premier gives
		/// true.
		/// </summary>
		public virtual bool AllowAlerts()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.VisitorManagement:
				case Product.AssetManagement:
				case Product.SchoolAttendance:
				case Product.EventManagement:
				case Product.TimeAndAttendance:
					return false;
			}

			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowManualUpdateFields()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.VisitorManagement:
				case Product.AssetManagement:
				case Product.SchoolAttendance:
				case Product.EventManagement:
				case Product.MemberManagement:
					return false;
			}

			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		public virtual bool AllowCustomLogs()
		{
			switch (Edition)
			{
				case Edition.Premier:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Granted for any people-management product, regardless of edition or interface.
		/// </summary>
		public virtual bool AllowEvacuationReport()
		{
			return IsPeopleManagement();
		}

		#endregion


		/// <summary>
		/// The only check driven by DesignerScope.
		/// </summary>
		public virtual bool AllowFileOpenSave()
		{
			return DesignerScope == DesignerScope.FullControl;
		}

		public virtual bool AllowConsole()
		{
			return Edition == Edition.Premier;
		}

		/// <summary>
		/// DalladexBadger and Lite are each refused on their own. Example: VisitorManagement at
		/// Lite gives false.
		/// </summary>
		public virtual bool AllowDataCenter()
		{
			switch (Product)
			{
				case Product.DalladexBadger:
					return false;
			}

			switch (Edition)
			{
				case Edition.Lite:
					return false;
			}

			return true;
		}

		/// <summary>
		/// True for PhotoIdPrinting, DalladexBadger and BarcodeLabeling through
		/// IsPrintingApplication.
		/// </summary>
		public virtual bool AllowDesigner()
		{
			return IsPrintingApplication();
		}

		public virtual bool AllowKioskMode()
		{
			switch(Product)
			{
				case Product.PhotoIdPrinting:
				case Product.BarcodeLabeling:
					return false;
			}

			switch(Edition)
			{
				case Edition.Premier:
					return true;
			}
			return false;
		}

		public virtual bool AllowRunNewRecordTask()
		{
			switch (Product)
			{
				case Product.BarcodeLabeling:
				case Product.AssetManagement:
					return false;
			}

			return true;
		}

		#endregion

		#region Is

		/// <summary>
		/// True under the DataCenter interface, or under any interface when the designer scope is
		/// EditOnly.
		/// </summary>
		public virtual bool IsLinkedToVeldaVio()
		{
			return (IsDataCenter() || DesignerScope == DesignerScope.EditOnly);
		}

		public virtual bool IsDataCenter()
		{
			return ApplicationInterface == ApplicationInterface.DataCenter;
		}

		public virtual bool IsDesigner()
		{
			return ApplicationInterface == ApplicationInterface.Designer;
		}

		public virtual bool IsKiosk()
		{
			return ApplicationInterface == ApplicationInterface.Kiosk;
		}

		public virtual bool IsBadger()
		{
			return Product == Product.DalladexBadger;
		}

		/// <summary>
		/// DalladexBadger counts as photo ID printing here, so IsPhotoIdPrinting and IsBadger can
		/// both be true.
		/// </summary>
		public virtual bool IsPhotoIdPrinting()
		{
			switch (Product)
			{
				case Product.PhotoIdPrinting:
				case Product.DalladexBadger:
					return true;
			}
			return false;
		}

		public virtual bool IsBarcodeLabeling()
		{
			return Product == Product.BarcodeLabeling;
		}

		public virtual bool IsVisitorManagement()
		{
			return Product == Product.VisitorManagement;
		}

		public virtual bool IsSchoolAttendance()
		{
			return Product == Product.SchoolAttendance;
		}

		public virtual bool IsEventManagement()
		{
			return Product == Product.EventManagement;
		}

		public virtual bool IsMemberManagement()
		{
			return Product == Product.MemberManagement;
		}

		public virtual bool IsTimeAndAttendance()
		{
			return Product == Product.TimeAndAttendance;
		}

		public virtual bool IsAssetManagement()
		{
			return Product == Product.AssetManagement;
		}

		/// <summary>
		/// Five products; AssetManagement is left out here and joined back only in
		/// IsTrackingApplication.
		/// </summary>
		public virtual bool IsPeopleManagement()
		{
			switch (Product)
			{
				case Product.VisitorManagement:
				case Product.SchoolAttendance:
				case Product.EventManagement:
				case Product.TimeAndAttendance:
				case Product.MemberManagement:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The mobile ScanStation variants are not included.
		/// </summary>
		public virtual bool IsStation()
		{
			switch (Product)
			{
				case Product.ScanStation:
				case Product.ReportStation:
				case Product.PrintStation:
					return true;
			}
			return false;
		}

		public virtual bool IsTrackingApplication()
		{
			return IsPeopleManagement() || IsAssetManagement();
		}

		public virtual bool IsPrintingApplication()
		{
			return IsPhotoIdPrinting() || IsBarcodeLabeling();
		}

		#endregion
	}
}
