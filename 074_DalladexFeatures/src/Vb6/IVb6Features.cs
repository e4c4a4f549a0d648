/*
 * Declares a COM-visible contract through which a caller passes four integer settings to
 * Initialize and then asks yes-or-no questions about which features, product kinds and application
 * roles apply. The interface holds no state of its own. Initialize is the only member that takes
 * input, so every Get, Allow and Is answer can depend only on what an implementation derives from
 * those four values. All members use int and bool, which the interop marshaler handles by default.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.Features.Vb6
{
    /// <summary>
    /// ComVisible exposes the interface to COM, and the fixed Guid gives it a stable interface
    /// identifier. Early-bound COM clients depend on both that Guid and the member order, so
    /// changing either breaks existing callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("E2965E07-38BA-4be7-BCB0-A14A09ADD6F5")]
    public interface IVb6Features
    {
        /// <summary>
        /// The four parameters are plain ints rather than enums, so the interface sets no range on
        /// them. What values are accepted and how they are checked is left to the implementing
        /// class.
        /// </summary>
        void Initialize(int product, int edition, int designerScope, int applicationInterface);

        /// <summary>
        /// Returns an int rather than an enum, which keeps the COM signature to simple types, as
        /// GetEdition does.
        /// </summary>
        int GetProduct();
        int GetEdition();
        /// <summary>
        /// Each Allow query reports whether one feature is enabled. An interface supplies no
        /// default, so every implementer must answer each of them.
        /// </summary>
        bool AllowUpgrade();
        bool AllowRegistration();
        bool AllowFindRecord();
        bool AllowCheckInOut();
        bool AllowSchoolAttendance();
        bool AllowTimeAndAttendance();
        bool AllowReportCenter();
        bool AllowPrintCenter();
        bool AllowRecordCenter();
        bool AllowExternalDatabase();
        bool AllowOdbc();
        bool AllowBatchUpdate();
        bool AllowRecordDataFormatting();
        bool AllowDuplicateRecordCheck();
        bool AllowDataImportExport();
        bool AllowDoubleSided();
        bool AllowMagStripe();
        bool AllowSmartCard();
        bool AllowRfid();
        bool Allow2DBarcode();
        bool AllowTemplateSelection();
        bool AllowKPanel();
        bool AllowUvPanel();
        bool AllowPrintCondition();
        bool AllowPrintRules();
        bool AllowImageBackgroundRemoval();
        bool AllowFaceDetect();
        bool AllowCanonCameraIntegration();
        bool AllowCaptureSignature();
        bool AllowCaptureFingerprint();
        bool AllowNetworking();
        bool AllowVeldaVioManagement();
        bool AllowLinkExternalAccounts();
        bool AllowEmail();
        bool AllowHostLookup();
        bool AllowWatchList();
        bool AllowNda();
        bool AllowLicenseScan();
        bool AllowAccessControlIntegration();
        bool AllowTodaysList();
        bool AllowAutoCheckout();
        bool AllowTurnstileControl();
        bool AllowBasicCheckInRules();
        bool AllowBackgroundScan();
        bool AllowPortableScanner();
        bool AllowCustomLogs();
        bool AllowEvacuationReport();
        bool AllowFileOpenSave();
        bool AllowConsole();
        bool AllowDataCenter();
        bool AllowKioskMode();
        bool AllowRunNewRecordTask();
        /// <summary>
        /// These Is queries describe the kind of product or role rather than a single feature, and
        /// they sit between two runs of Allow queries.
        /// </summary>
        bool IsLinkedToVeldaVio();
        bool IsDataCenter();
        bool IsDesigner();
        bool IsKiosk();
        bool IsBadger();
        bool IsPhotoIdPrinting();
        bool IsBarcodeLabeling();
        bool IsVisitorManagement();
        bool IsSchoolAttendance();
        bool IsEventManagement();
        bool IsMemberManagement();
        bool IsTimeAndAttendance();
        bool IsAssetManagement();
        bool IsPeopleManagement();
        bool IsTrackingApplication();
        bool IsPrintingApplication();
        bool IsStation();
        /// <summary>
        /// Allow queries resume here. Because COM binds by slot position, related members cannot
        /// simply be moved next to each other without shifting the later slots.
        /// </summary>
        bool AllowDatabaseSetup();
        bool AllowRecordManagement();
        bool AllowJoins();
        bool AllowSpreadSheetView();
        bool AllowFieldFormatting();
        bool AllowDbImagePathFormat();
        bool AllowDropDownListFormat();
        bool AllowDefaultValues();
        bool AllowEditRecordLayout();
        bool AllowDesigner();
        bool AllowIntegratedChip();
        bool AllowVfDateTime();
        bool AllowFillInField();
        bool AllowFilePassword();
        bool AllowEncodeBinary();
        bool AllowEncryptBarcode();
        bool AllowPrintTask();
        bool AllowBatchPrint();
        bool AllowCaptureImage();
        bool AllowVariableImage();
        bool AllowImportExportPhotos();
        bool AllowCompany();
        bool AllowCompanySourceSetup();
        bool AllowCompanyServer();
        bool AllowGlobalSettingsManagement();
        bool AllowSecurityPolicy();
        bool AllowUserAccountsSetup();
        bool AllowEmailNotification();
        bool AllowMultipleLocations();
        bool AllowCheckIn();
        bool AllowCheckOut();
        bool AllowAccessControl();
        bool AllowActionRules();
        bool AllowAlerts();
        bool AllowManualUpdateFields();
        bool AllowAutoFieldUpdates();
        bool AllowBatchCheckInOut();
        bool AllowReporting();
        bool AllowMarkAsAbsent();
        bool AllowMarkTardy();
        bool AllowPrintTardySlip();
        bool AllowFileSave();
        bool AllowRecordCenterFilterWizard();
        /// <summary>
        /// This is the last slot. New members should be appended after it so that existing slots
        /// stay where compiled clients expect them.
        /// </summary>
        bool AllowSaveFilters();
    }
}
