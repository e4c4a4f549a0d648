using System;
using System.Runtime.InteropServices;

namespace SyneRa
{
	/// <summary>
	/// This class supports access to the Dalladex product features for unmanaged code.
	/// This class is primarily used for communication between CDT and Dalladex, and
	/// the unmanaged code is usually only communicating with the Features singleton
	/// class.
	/// </summary>
	/// Needed so that vb6 code could query the Feature class.
	[Guid("366C1604-FAD0-45BE-8CC6-FC780C3D1B29"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class Vb6Features : IVb6Features
	{
		/// <summary>
		/// The reference to the Singleton instance to get/set the instance values.
		/// </summary>
		private Features _features;

		/// <summary>
		/// Initializes the Singleton instance of the Features class.
		/// </summary>
		/// <param name="product">The product.</param>
		/// <param name="edition">The edition.</param>
		/// <param name="designerScope">The designer scope.</param>
		/// <param name="applicationInterface">The application interface.</param>
		public void Initialize(int product, int edition, int designerScope,
		                       int applicationInterface)
		{
			// Init is applied to the object returned by Features.Instance(), so anything else
			// holding that same object sees the new product, edition and modes. Calling either
			// initializer again replaces _features.
			_features = Features.Instance();
			// Casting an int to an enum never fails, so numbers outside the enum's defined values
			// are stored as they are. Their ToString is the number as text.
			_features.Init((Product) product, (Edition) edition, (DesignerMode) designerScope,
			               (ApplicationInterface) applicationInterface);
		}

		/// <summary>
		/// Initializes a new instance of the Features class.
		/// </summary>
		/// <param name="product">The product.</param>
		/// <param name="edition">The edition.</param>
		/// <param name="designerScope">The designer scope.</param>
		/// <param name="applicationInterface">The application interface.</param>
		public void InitializeNewInstance(int product, int edition, int designerScope,
		                                  int applicationInterface)
		{
			// This is a fresh object, separate from whatever Features.Instance() returns, so later
			// sets through this wrapper change only this object.
			_features = new Features((Product) product, (Edition) edition,
			                         (DesignerMode) designerScope, (ApplicationInterface) applicationInterface);
		}

		/// <summary>
		/// Gets or sets the product.
		/// </summary>
		/// <value>The product.</value>
		public int Product
		{
			get
			{
				// -1 means neither initializer has run. After that, the enum's underlying value is
				// returned.
				if(_features == null)
				{
					return -1;
				}

				return (int) _features.Product;
			}
			set
			{
				// Before initialization the value is dropped without error, and a later
				// initializer does not pick it up.
				if(_features != null)
				{
					_features.Product = (Product)value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the edition.
		/// </summary>
		/// <value>The edition.</value>
		public int Edition
		{
			get
			{
				// Edition, DesignerMode and ApplicationInterface follow the Product rules: -1
				// before initialization, and writes are dropped until then.
				if(_features == null)
				{
					return -1;
				}

				return (int) _features.Edition;
			}
			set
			{
				if(_features != null)
				{
					_features.Edition = (Edition)value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the designer mode.
		/// </summary>
		/// <value>The designer mode.</value>
		public int DesignerMode
		{
			get
			{
				if(_features == null)
				{
					return -1;
				}

				return (int) _features.DesignerMode;
			}
			set
			{
				if(_features != null)
				{
					_features.DesignerMode = (DesignerMode)value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the application interface.
		/// </summary>
		/// <value>The application interface.</value>
		public int ApplicationInterface
		{
			get
			{
				if(_features == null)
				{
					return -1;
				}

				return (int)_features.ApplicationInterface;
			}
			set
			{
				if(_features != null)
				{
					_features.ApplicationInterface = (ApplicationInterface)value;
				}
			}
		}

		/// <summary>
		/// Set the IsKiosk property.
		/// </summary>
		/// <value>The is kiosk mode.</value>
		public bool IsKioskMode
		{
			get
			{
				// The getter reads IsKiosk() while the setter writes the IsKioskMode property, so
				// a written value is only read back if IsKiosk() reflects it.
				return _features != null && _features.IsKiosk();
			}
			set
			{
				if (_features != null)
				{
					_features.IsKioskMode = value;
				}
			}
		}

		/// <summary>
		/// Get/Set the IsTrialCopy flag.
		/// </summary>
		/// <value><c>true</c> if this instance is trial copy; otherwise, <c>false</c>.</value>
		public bool IsTrialCopy
		{
			get
			{
				// An uninitialized wrapper reports a trial copy, the opposite of the false that
				// every other flag returns before initialization.
				if(_features == null)
				{
					return true;
				}

				return _features.IsTrialCopy;
			}
			set
			{
				if(_features != null)
				{
					_features.IsTrialCopy = value;
				}
			}
		}

		/// <summary>
		/// If we need to print the product value we use this one.
		/// </summary>
		/// <value>The product string.</value>
		public string ProductString
		{
			get
			{
				if(_features == null)
				{
					// The string is empty before initialization. After that it is the enum name,
					// or digits for an undefined value.
					return string.Empty;
				}

				return _features.Product.ToString();
			}
		}

		/// <summary>
		/// Get the product title.
		/// </summary>
		/// <returns></returns>
		public string GetProductTitle()
		{
			// Empty before initialization, like the string properties.
			if(_features == null) return string.Empty;

			return _features.GetProductTitle();
		}

		/// <summary>
		/// If we need to print the product value we use this one.
		/// </summary>
		/// <value>The edition string.</value>
		public string EditionString
		{
			get
			{
				if(_features == null)
				{
					return string.Empty;
				}

				return _features.Edition.ToString();
			}
		}

		/// <summary>
		/// If we need to print the product value we use this one.
		/// </summary>
		/// <value>The app design mode string.</value>
		public string AppDesignModeString
		{
			get
			{
				if(_features == null)
				{
					return string.Empty;
				}

				return _features.DesignerMode.ToString();
			}
		}

		/// <summary>
		/// If we need to print the product value we use this one.
		/// </summary>
		/// <value>The app interface string.</value>
		public string AppInterfaceString
		{
			get
			{
				if(_features == null)
				{
					return string.Empty;
				}

				return _features.ApplicationInterface.ToString();
			}
		}

		/// <summary>
		/// Allow the UPGRADE functionality.
		/// </summary>
		/// <returns></returns>
		public bool AllowUpgrade()
		{
			// Every Allow and Is check below takes this form: false until an initializer has run,
			// otherwise the answer of the wrapped object. The && keeps _features from being
			// dereferenced while null.
			return _features != null && _features.AllowUpgrade();
		}

		/// <summary>
		/// Allow registration in general.
		/// </summary>
		/// <returns></returns>
		public bool AllowRegistration()
		{
			return _features != null && _features.AllowRegistration();
		}

		/// <summary>
		/// Allow search functionality in the registration screen.
		/// </summary>
		/// <returns></returns>
		public bool AllowFindRecord()
		{
			return _features != null && _features.AllowFindRecord();
		}

		/// <summary>
		/// Allow Check In and Check Out.
		/// </summary>
		/// <returns></returns>
		public bool AllowCheckInOut()
		{
			return _features != null && _features.AllowCheckInOut();
		}

        /// <summary>
        /// Allow Check In and Check Out configurationation.
        /// </summary>
        /// <returns></returns>
        public bool AllowCheckInOutConfiguration()
        {
            return _features != null && _features.AllowCheckInOutConfiguration();
        }

		/// <summary>
		/// Allow Library Check Out/Return functionality.
		/// </summary>
		/// <returns></returns>
		public bool AllowLibraryCheckOutReturn()
		{
			return _features != null && _features.AllowLibraryCheckOutReturn();
		}

		/// <summary>
		/// Allow Sign In and Sign Out.
		/// </summary>
		/// <returns></returns>
		public bool AllowSignInOut()
		{
			return _features != null && _features.AllowSignInOut();
		}

		/// <summary>
		/// Allow Inventory Receive and Issue.
		/// </summary>
		/// <returns></returns>
		public bool AllowInventoryReceiveIssue()
		{
			return _features != null && _features.AllowInventoryReceiveIssue();
		}

		/// <summary>
		/// Allow Audit.
		/// </summary>
		/// <returns></returns>
		public bool AllowAudit()
		{
			return _features != null && _features.AllowAudit();
		}

		/// <summary>
		/// Allow School Attendance.
		/// </summary>
		/// <returns></returns>
		public bool AllowSchoolAttendance()
		{
			return _features != null && _features.AllowSchoolAttendance();
		}

		/// <summary>
		/// Allow Time and Attendance.
		/// </summary>
		/// <returns></returns>
		public bool AllowTimeAndAttendance()
		{
			return _features != null && _features.AllowTimeAndAttendance();
		}

		/// <summary>
		/// Allow Report Center.
		/// </summary>
		/// <returns></returns>
		public bool AllowReportCenter()
		{
			return _features != null && _features.AllowReportCenter();
		}

		/// <summary>
		/// Allow Depreciation.
		/// </summary>
		/// <returns></returns>
		public bool AllowDepreciation()
		{
			return _features != null && _features.AllowDepreciation();
		}

		/// <summary>
		/// Allow Record Center.
		/// </summary>
		/// <returns></returns>
		public bool AllowRecordCenter()
		{
			return _features != null && _features.AllowRecordCenter();
		}

		/// <summary>
		/// Allow Mobile Sync.
		/// </summary>
		/// <returns></returns>
		public bool AllowMobileSync()
		{
			return _features != null && _features.AllowMobileSync();
		}

		/// <summary>
		/// Allow Event Sync.
		/// </summary>
		/// <returns></returns>
		public bool AllowEventSync()
		{
			return _features != null && _features.AllowEventSync();
		}

		/// <summary>
		/// Allow Global Search.
		/// </summary>
		/// <returns></returns>
		public bool AllowGlobalSearch()
		{
			return _features != null && _features.AllowGlobalSearch();
		}
		/// <summary>
		/// Allow Visit List.
		/// </summary>
		/// <returns></returns>
		public bool AllowVisitList()
		{
			return _features != null && _features.AllowVisitList();
		}

		/// <summary>
		/// Allow ext db.
		/// </summary>
		/// <returns></returns>
		public bool AllowExternalDatabase()
		{
			return _features != null && _features.AllowExternalDatabase();
		}

		/// <summary>
		/// Allow ODBC.
		/// </summary>
		/// <returns></returns>
		public bool AllowOdbc()
		{
			return _features != null && _features.AllowOdbc();
		}

		/// <summary>
		/// Allow Batch Update.
		/// </summary>
		/// <returns></returns>
		public bool AllowBatchUpdate()
		{
			return _features != null && _features.AllowBatchUpdate();
		}

		/// <summary>
		/// Allow Record data formatting.
		/// </summary>
		/// <returns></returns>
		public bool AllowRecordDataFormatting()
		{
			return _features != null && _features.AllowRecordDataFormatting();
		}

		/// <summary>
		/// Allow Duplicate Record Check.
		/// </summary>
		/// <returns></returns>
		public bool AllowDuplicateRecordCheck()
		{
			return _features != null && _features.AllowDuplicateRecordCheck();
		}

		/// <summary>
		/// Allow Data Import/Export.
		/// </summary>
		/// <returns></returns>
		public bool AllowDataImportExport()
		{
			return _features != null && _features.AllowDataImportExport();
		}

		/// <summary>
		/// Allow Lookup Import.
		/// </summary>
		/// <returns></returns>
		public bool AllowLookupImport()
		{
			return _features != null && _features.AllowLookupImport();
		}

		/// <summary>
		/// Allow Auto Field Updates.
		/// </summary>
		/// <returns></returns>
		public bool AllowAutoFieldUpdates()
		{
			return _features != null && _features.AllowAutoFieldUpdates();
		}

		/// <summary>
		/// Allow Group Selection Based On Id Prefix.
		/// </summary>
		/// <returns></returns>
		public bool AllowGroupSelectionBasedOnIdPrefix()
		{
			return _features != null && _features.AllowGroupSelectionBasedOnIdPrefix();
		}

		/// <summary>
		/// Allow Record Management.
		/// </summary>
		/// <returns></returns>
		public bool AllowRecordManagement()
		{
			return _features != null && _features.AllowRecordManagement();
		}

		/// <summary>
		/// Allow Group Registration.
		/// </summary>
		/// <returns></returns>
		public bool AllowGroupRegistration()
		{
			return _features != null && _features.AllowGroupRegistration();
		}

		/// <summary>
		/// Allow Double Sided.
		/// </summary>
		/// <returns></returns>
		public bool AllowDoubleSided()
		{
			return _features != null && _features.AllowDoubleSided();
		}

		/// <summary>
		/// Allow In/Out via Mag Stripe.
		/// </summary>
		/// <returns></returns>
		public bool AllowMagStripe()
		{
			return _features != null && _features.AllowMagStripe();
		}

		/// <summary>
		/// Allow SmartCard Read/Write.
		/// </summary>
		/// <returns></returns>
		public bool AllowSmartCard()
		{
			return _features != null && _features.AllowSmartCard();
		}

		/// <summary>
		/// Allow RFID Read/Write.
		/// </summary>
		/// <returns></returns>
		public bool AllowRfid()
		{
			return _features != null && _features.AllowRfid();
		}
		/// <summary>
		/// Allow 2D barcode Read/Write.
		/// </summary>
		/// <returns></returns>
		public bool Allow2DBarcode()
		{
			return _features != null && _features.Allow2DBarcode();
		}

		/// <summary>
		/// Allow templates.
		/// </summary>
		/// <returns></returns>
		public bool AllowTemplateSelection()
		{
			return _features != null && _features.AllowTemplateSelection();
		}

		/// <summary>
		/// Allow the Printer K Panel to be displayed.
		/// </summary>
		/// <returns></returns>
		public bool AllowKPanel()
		{
			return _features != null && _features.AllowKPanel();
		}

		/// <summary>
		/// Allow the Printer UV Panel to be displayed.
		/// </summary>
		/// <returns></returns>
		public bool AllowUvPanel()
		{
			return _features != null && _features.AllowUvPanel();
		}

		/// <summary>
		/// Allow Printing.
		/// </summary>
		/// <returns></returns>
		public bool AllowPrinting()
		{
			return _features != null && _features.AllowPrinting();
		}

		/// <summary>
		/// Allow Print Center.
		/// </summary>
		/// <returns></returns>
		public bool AllowPrintCenter()
		{
			return _features != null && _features.AllowPrintCenter();
		}

		/// <summary>
		/// Allow Print On Condition Feature.
		/// </summary>
		/// <returns></returns>
		public bool AllowPrintCondition()
		{
			return _features != null && _features.AllowPrintCondition();
		}

		/// <summary>
		/// Allow Print Rules Feature.
		/// </summary>
		/// <returns></returns>
		public bool AllowPrintRules()
		{
			return _features != null && _features.AllowPrintRules();
		}

		/// <summary>
		/// Allow Batch Printing.
		/// </summary>
		/// <returns></returns>
		public bool AllowBatchPrint()
		{
			return _features != null && _features.AllowBatchPrint();
		}

		/// <summary>
		/// Allow Image Background removal.
		/// </summary>
		/// <returns></returns>
		public bool AllowImageBackgroundRemoval()
		{
			return _features != null && _features.AllowImageBackgroundRemoval();
		}

		/// <summary>
		/// Allow Face Detection.
		/// </summary>
		/// <returns></returns>
		public bool AllowFaceDetect()
		{
			return _features != null && _features.AllowFaceDetect();
		}

		/// <summary>
		/// Allow Snap Photo.
		/// </summary>
		/// <returns></returns>
		public bool AllowCapturePhoto()
		{
			return _features != null && _features.AllowCapturePhoto();
		}

		/// <summary>
		/// Allow Icc Imaging.
		/// </summary>
		/// <returns></returns>
		public bool AllowCanonCameraIntegration()
		{
			return _features != null && _features.AllowCanonCameraIntegration();
		}

		/// <summary>
		/// Allow Capture Signature.
		/// </summary>
		/// <returns></returns>
		public bool AllowCaptureSignature()
		{
			return _features != null && _features.AllowCaptureSignature();
		}

		/// <summary>
		/// Allow Capture Fingerprint.
		/// </summary>
		/// <returns></returns>
		public bool AllowCaptureFingerprint()
		{
			return _features != null && _features.AllowCaptureFingerprint();
		}

		/// <summary>
		/// Allow Network.
		/// </summary>
		/// <returns></returns>
		public bool AllowNetworking()
		{
			return _features != null && _features.AllowNetworking();
		}

		/// <summary>
		/// Allow VeldaVio.
		/// </summary>
		/// <returns></returns>
		public bool AllowVeldaVio()
		{
			return _features != null && _features.AllowVeldaVio();
		}

		/// <summary>
		/// Allow VeldaVio Management features present in the Lobby Mgmt Sync view.
		/// </summary>
		/// <returns></returns>
		public bool AllowVeldaVioManagement()
		{
			return _features != null && _features.AllowVeldaVioManagement();
		}

		/// <summary>
		/// Allow Email.
		/// </summary>
		/// <returns></returns>
		public bool AllowEmail()
		{
			return _features != null && _features.AllowEmail();
		}

		/// <summary>
		/// Allow calendar invite functionality.
		/// </summary>
		/// <returns></returns>
		public bool AllowEmailCalendarInvite()
		{
			return _features != null && _features.AllowEmailCalendarInvite();
		}

		/// <summary>
		/// Allow external sync.
		/// </summary>
		/// <returns></returns>
		public bool AllowLinkExternalAccounts()
		{
			return _features != null && _features.AllowLinkExternalAccounts();
		}

		/// <summary>
		/// Allow User Accounts.
		/// </summary>
		/// <returns></returns>
		public bool AllowUserAccounts()
		{
			return _features != null && _features.AllowUserAccounts();
		}

		/// <summary>
		/// Allow Visits.
		/// </summary>
		/// <returns></returns>
		public bool AllowVisits()
		{
			return _features != null && _features.AllowVisits();
		}

		/// <summary>
		/// Allow Host Lookup.
		/// </summary>
		/// <returns></returns>
		public bool AllowHostLookup()
		{
			return _features != null && _features.AllowHostLookup();
		}

		/// <summary>
		/// Allow Watchlist.
		/// </summary>
		/// <returns></returns>
		public bool AllowWatchList()
		{
			return _features != null && _features.AllowWatchList();
		}

		/// <summary>
		/// Allow NDA/ Consent Forms.
		/// </summary>
		/// <returns></returns>
		public bool AllowNda()
		{
			return _features != null && _features.AllowNda();
		}

		/// <summary>
		/// Allow Driver License Scanning.
		/// </summary>
		/// <returns></returns>
		public bool AllowLicenseScan()
		{
			return _features != null && _features.AllowLicenseScan();
		}

		/// <summary>
		/// Allow Access Control Integration.
		/// </summary>
		/// <returns></returns>
		public bool AllowAccessControlIntegration()
		{
			return _features != null && _features.AllowAccessControlIntegration();
		}

		/// <summary>
		/// Allow Registration Record Search.
		/// </summary>
		/// <returns></returns>
		public bool AllowRegistrationRecordSearch()
		{
			return _features != null && _features.AllowRegistrationRecordSearch();
		}

		/// <summary>
		/// Allow Pre-Registration.
		/// </summary>
		/// <returns></returns>
		public bool AllowPreRegistration()
		{
			return _features != null && _features.AllowPreRegistration();
		}

		/// <summary>
		/// Allow Pre-Registration Configuration.
		/// </summary>
		/// <returns></returns>
		public bool AllowPreRegistrationConfiguration()
		{
			return _features != null && _features.AllowPreRegistrationConfiguration();
		}

		/// <summary>
		/// Allow Autocheckout.
		/// </summary>
		/// <returns></returns>
		public bool AllowAutoCheckout()
		{
			return _features != null && _features.AllowAutoCheckout();
		}

		/// <summary>
		/// Allow Turnstile Control capability.
		/// </summary>
		/// <returns></returns>
		public bool AllowTurnstileControl()
		{
			return _features != null && _features.AllowTurnstileControl();
		}

		/// <summary>
		/// Allow the Basic Check In Rules feature.
		/// </summary>
		/// <returns></returns>
		public bool AllowBasicCheckInRules()
		{
			return _features != null && _features.AllowBasicCheckInRules();
		}

		/// <summary>
		/// Allow the DLL Scanner service to run in the background.
		/// </summary>
		/// <returns></returns>
		public bool AllowBackgroundScan()
		{
			return _features != null && _features.AllowBackgroundScan();
		}

		/// <summary>
		/// Allow the Portable Scanner service to run in the background.
		/// </summary>
		/// <returns></returns>
		public bool AllowPortableScanner()
		{
			return _features != null && _features.AllowPortableScanner();
		}

		/// <summary>
		/// Allow Action Rules.
		/// </summary>
		/// <returns></returns>
		public bool AllowActionRules()
		{
			return _features != null && _features.AllowActionRules();
		}

		/// <summary>
		/// Allow Alerts.
		/// </summary>
		/// <returns></returns>
		public bool AllowAlerts()
		{
			return _features != null && _features.AllowAlerts();
		}

		/// <summary>
		/// Allow Manual Update Field.
		/// </summary>
		/// <returns></returns>
		public bool AllowManualUpdateFields()
		{
			return _features != null && _features.AllowManualUpdateFields();
		}

		/// <summary>
		/// Allow Borrower Lookup.
		/// </summary>
		/// <returns></returns>
		public bool AllowBorrowerLookup()
		{
			return _features != null && _features.AllowBorrowerLookup();
		}

		/// <summary>
		/// Allow custom Logs.
		/// </summary>
		/// <returns></returns>
		public bool AllowCustomLogs()
		{
			return _features != null && _features.AllowCustomLogs();
		}

		/// <summary>
		/// Allow evacuation Report.
		/// </summary>
		/// <returns></returns>
		public bool AllowEvacuationReport()
		{
			return _features != null && _features.AllowEvacuationReport();
		}

		/// <summary>
		/// Allow File Open.
		/// </summary>
		/// <returns></returns>
		public bool AllowFileOpenSave()
		{
			return _features != null && _features.AllowFileOpenSave();
		}

		/// <summary>
		/// Allow Console.
		/// </summary>
		/// <returns></returns>
		public bool AllowConsole()
		{
			return _features != null && _features.AllowConsole();
		}

		/// <summary>
		/// Allow DataCenter.
		/// </summary>
		/// <returns></returns>
		public bool AllowDataCenter()
		{
			return _features != null && _features.AllowDataCenter();
		}

		/// <summary>
		/// Allow KioskMode.
		/// </summary>
		/// <returns></returns>
		public bool AllowKioskMode()
		{
			// AllowKioskMode, IsKiosk and the IsKioskMode property forward to three different
			// members of the wrapped object.
			return _features != null && _features.AllowKioskMode();
		}

		/// <summary>
		/// Allow CDT.
		/// </summary>
		/// <returns></returns>
		public bool AllowDesigner()
		{
			return _features != null && _features.AllowDesigner();
		}

		/// <summary>
		/// Allow RunNew.
		/// </summary>
		/// <returns></returns>
		public bool AllowRunNewRecordTask()
		{
			return _features != null && _features.AllowRunNewRecordTask();
		}

		/// <summary>
		/// Allow CardDesign.
		/// </summary>
		/// <returns></returns>
		public bool AllowCardDesign()
		{
			return _features != null && _features.AllowCardDesign();
		}

		/// <summary>
		/// This method is used to determine whether the PDSCC is currently operating in the
		/// "linked" mode with VeldaVio.
		/// </summary>
		/// <returns></returns>
		public bool IsLinkedToVeldaVio()
		{
			return _features != null && _features.IsLinkedToVeldaVio();
		}

		/// <summary>
		/// isDataCenter.
		/// </summary>
		/// <returns></returns>
		public bool IsDataCenter()
		{
			return _features != null && _features.IsDataCenter();
		}

		/// <summary>
		/// isDesigner.
		/// </summary>
		/// <returns></returns>
		public bool IsDesigner()
		{
			return _features != null && _features.IsDesigner();
		}

		/// <summary>
		/// isKiosk.
		/// </summary>
		/// <returns></returns>
		public bool IsKiosk()
		{
			// The IsKioskMode getter returns this same value.
			return _features != null && _features.IsKiosk();
		}

		/// <summary>
		/// isBadger.
		/// </summary>
		/// <returns></returns>
		public bool IsBadger()
		{
			return _features != null && _features.IsBadger();
		}

		/// <summary>
		/// isPhotoIdPrinting.
		/// </summary>
		/// <returns></returns>
		public bool IsPhotoIdPrinting()
		{
			return _features != null && _features.IsPhotoIdPrinting();
		}

		/// <summary>
		/// isBarcodeLabeling.
		/// </summary>
		/// <returns></returns>
		public bool IsBarcodeLabeling()
		{
			return _features != null && _features.IsBarcodeLabeling();
		}

		/// <summary>
		/// This method is needed to return a boolean for COM that indicates if the product uses label templates.
		/// </summary>
		public virtual bool IsLabelBasedProduct()
		{
			// Only this member is virtual, so a derived class can change its answer. Every other
			// check always forwards directly.
			return _features != null && _features.IsLabelBasedProduct();
		}

		/// <summary>
		/// isVisitorManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsVisitorManagement()
		{
			return _features != null && _features.IsVisitorManagement();
		}

		/// <summary>
		/// isSchoolAttendance.
		/// </summary>
		/// <returns></returns>
		public bool IsSchoolAttendance()
		{
			return _features != null && _features.IsSchoolAttendance();
		}

		/// <summary>
		/// isEventManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsEventManagement()
		{
			return _features != null && _features.IsEventManagement();
		}

		/// <summary>
		/// isMemberManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsMemberManagement()
		{
			return _features != null && _features.IsMemberManagement();
		}

		/// <summary>
		/// isTimeAndAttendance.
		/// </summary>
		/// <returns></returns>
		public bool IsTimeAndAttendance()
		{
			return _features != null && _features.IsTimeAndAttendance();
		}

		/// <summary>
		/// isAssetManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsAssetManagement()
		{
			return _features != null && _features.IsAssetManagement();
		}

		/// <summary>
		/// isInventoryManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsInventoryManagement()
		{
			return _features != null && _features.IsInventoryManagement();
		}

		/// <summary>
		/// isPeopleManagement.
		/// </summary>
		/// <returns></returns>
		public bool IsPeopleManagement()
		{
			return _features != null && _features.IsPeopleManagement();
		}

		/// <summary>
		/// isTrackingApplication.
		/// </summary>
		/// <returns></returns>
		public bool IsTrackingApplication()
		{
			return _features != null && _features.IsTrackingApplication();
		}

		/// <summary>
		/// isPrintingApplication.
		/// </summary>
		/// <returns></returns>
		public bool IsPrintingApplication()
		{
			return _features != null && _features.IsPrintingApplication();
		}

		/// <summary>
		/// isStation.
		/// </summary>
		/// <returns></returns>
		public bool IsStation()
		{
			return _features != null && _features.IsStation();
		}
	}
}
