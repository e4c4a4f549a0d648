/*
 * COM-visible declaration of the product settings and feature checks that VB6 reads from
 * Vb6Features, using only int, string and bool so each member crosses COM as a plain type. With no
 * InterfaceType attribute the interface is dual, so the order of its members is the COM vtable
 * layout; early-bound VB6 clients depend on that order, so new members belong at the end.
 */
using System.Runtime.InteropServices;

namespace SyneRa
{
    /// <summary>
    /// The COM face of Vb6Features, through which VB6 code asks the Features singleton.
    /// </summary>
    [ComVisible(true)]
    public interface IVb6Features
    {
        /// <summary>
        /// The edition argument is an Edition number: Unknown is -1, Intro 0 and Free 6, and the
        /// later members go on from Enterprise at 7 to Alarm at 12.
        /// </summary>
        void Initialize(int product, int edition, int designerScope, int applicationInterface);
        void InitializeNewInstance(int product, int edition, int designerScope, int applicationInterface);
        /// <summary>
        /// Each setting can also be read or changed alone, as the same kind of int that Initialize
        /// takes.
        /// </summary>
        int Product { get; set; }
        int Edition { get; set; }
        int DesignerMode { get; set; }
        int ApplicationInterface { get; set; }
        /// <summary>
        /// These two flags are not among the Initialize arguments, so in this interface they are
        /// set only through these properties.
        /// </summary>
        bool IsKioskMode { get; set; }
        bool IsTrialCopy { get; set; }
        /// <summary>
        /// The text forms have no setter here, so a COM client changes a setting through the number
        /// properties above.
        /// </summary>
        string ProductString { get; }
        string GetProductTitle();
        string EditionString { get; }
        string AppDesignModeString { get; }
        string AppInterfaceString { get; }
        /// <summary>
        /// Each Allow method takes no argument and returns one bool for one feature, so a COM
        /// client asks about every feature with a separate call.
        /// </summary>
        bool AllowUpgrade();
        bool AllowRegistration();
        bool AllowFindRecord();
        bool AllowCheckInOut();
        bool AllowCheckInOutConfiguration();
        bool AllowLibraryCheckOutReturn();
        bool AllowSignInOut();
        bool AllowInventoryReceiveIssue();
        bool AllowAudit();
        bool AllowSchoolAttendance();
        bool AllowTimeAndAttendance();
        bool AllowReportCenter();
        bool AllowDepreciation();
        bool AllowRecordCenter();
        bool AllowMobileSync();
        bool AllowEventSync();
        bool AllowGlobalSearch();
        bool AllowVisitList();
        bool AllowExternalDatabase();
        bool AllowOdbc();
        bool AllowBatchUpdate();
        bool AllowRecordDataFormatting();
        bool AllowDuplicateRecordCheck();
        bool AllowDataImportExport();
        bool AllowLookupImport();
        bool AllowAutoFieldUpdates();
        bool AllowGroupSelectionBasedOnIdPrefix();
        bool AllowRecordManagement();
        bool AllowGroupRegistration();
        bool AllowDoubleSided();
        bool AllowMagStripe();
        bool AllowSmartCard();
        bool AllowRfid();
        bool Allow2DBarcode();
        bool AllowTemplateSelection();
        bool AllowKPanel();
        bool AllowUvPanel();
        bool AllowPrinting();
        bool AllowPrintCenter();
        bool AllowPrintCondition();
        bool AllowPrintRules();
        bool AllowBatchPrint();
        bool AllowImageBackgroundRemoval();
        bool AllowFaceDetect();
        bool AllowCapturePhoto();
        bool AllowCanonCameraIntegration();
        bool AllowCaptureSignature();
        bool AllowCaptureFingerprint();
        bool AllowNetworking();
        bool AllowVeldaVio();
        bool AllowVeldaVioManagement();
        bool AllowEmail();
        bool AllowEmailCalendarInvite();
        bool AllowLinkExternalAccounts();
        bool AllowUserAccounts();
        bool AllowVisits();
        bool AllowHostLookup();
        bool AllowWatchList();
        bool AllowNda();
        bool AllowLicenseScan();
        bool AllowAccessControlIntegration();
        bool AllowRegistrationRecordSearch();
        bool AllowPreRegistration();
        bool AllowPreRegistrationConfiguration();
        bool AllowAutoCheckout();
        bool AllowTurnstileControl();
        bool AllowBasicCheckInRules();
        bool AllowBackgroundScan();
        bool AllowPortableScanner();
        bool AllowActionRules();
        bool AllowAlerts();
        bool AllowManualUpdateFields();
        bool AllowBorrowerLookup();
        bool AllowCustomLogs();
        bool AllowEvacuationReport();
        bool AllowFileOpenSave();
        bool AllowConsole();
        bool AllowDataCenter();
        bool AllowKioskMode();
        bool AllowDesigner();
        bool AllowRunNewRecordTask();
        bool AllowCardDesign();
        /// <summary>
        /// Like the Allow methods, the Is methods take no argument and return a bool; their names
        /// describe the kind of product rather than one feature.
        /// </summary>
        bool IsLinkedToVeldaVio();
        bool IsDataCenter();
        bool IsDesigner();
        bool IsKiosk();
        bool IsBadger();
        bool IsPhotoIdPrinting();
        bool IsBarcodeLabeling();
        bool IsLabelBasedProduct();
        bool IsVisitorManagement();
        bool IsSchoolAttendance();
        bool IsEventManagement();
        bool IsMemberManagement();
        bool IsTimeAndAttendance();
        bool IsAssetManagement();
        bool IsInventoryManagement();
        bool IsPeopleManagement();
        bool IsTrackingApplication();
        bool IsPrintingApplication();
        bool IsStation();
    }
}
