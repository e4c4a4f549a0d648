/*
 * Wraps the feature checks for COM clients, which pass and receive plain integers instead of the
 * enums. Initialize must run first: it builds a private Features object from four integers, and
 * every later call reads that object. Calling anything else first therefore throws a
 * NullReferenceException, except the methods that return a constant. The upper group forwards
 * one-to-one to the same-named check, while the later group maps other feature names onto existing
 * checks or returns true unconditionally.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Features.Common;

namespace Dalladex.Features.Vb6
{
    // This class exists solely for exposing the criteria methods in the features library to a COM consumer

    [Guid("8F1E0B8D-6CD1-4cc2-91DA-89508FA7FC78")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6Features : IVb6Features
    {
        /// <summary>
        /// Set only by Initialize. This object is separate from Features.Instance(), so settings
        /// made here and settings made through Init do not affect each other.
        /// </summary>
        private Common.Features _features;

        #region IVb6Features Members

        /// <summary>
        /// The casts do not check range, so an unknown number becomes an unnamed enum value that
        /// takes each switch's default result. Example: product 42 with edition 3 (Premier) gives
        /// AllowUpgrade false and AllowRecordCenter true. Calling again replaces the object.
        /// </summary>
        public void Initialize(int product, int edition, int designerScope, int applicationInterface)
        {
            this._features = new Common.Features((Product)product, (Edition)edition, (DesignerScope)designerScope, (ApplicationInterface)applicationInterface);
        }
            
        /// <summary>
        /// Returns the same integer passed to Initialize, even if it names no enum member.
        /// </summary>
        public int GetProduct()
        {
            return (int) this._features.Product;
        }
 
        /// <summary>
        /// Returns the edition number as given, for example 99 for Nfr.
        /// </summary>
        public int GetEdition()
        {
            return (int) this._features.Edition;
        }

        #region General Features

        /// <summary>
        /// Each method in this region returns the same-named Features check with no extra logic, so
        /// the rules themselves change only in Features.
        /// </summary>
        public bool AllowUpgrade()
        {
            return this._features.AllowUpgrade();
        }

        public bool AllowRecordCenter()
        {
            return this._features.AllowRecordCenter();
        }

        public bool AllowExternalDatabase()
        {
            return this._features.AllowExternalDatabase();
        }

        public bool AllowOdbc()
        {
            return this._features.AllowOdbc();
        }

        public bool AllowBatchUpdate()
        {
            return this._features.AllowBatchUpdate();
        }

        public bool AllowRecordDataFormatting()
        {
            return this._features.AllowRecordDataFormatting();
        }

        public bool AllowDuplicateRecordCheck()
        {
            return this._features.AllowDuplicateRecordCheck();
        }

        public bool AllowDataImportExport()
        {
            return this._features.AllowDataImportExport();
        }

        public bool AllowAutoFieldUpdates()
        {
            return this._features.AllowAutoFieldUpdates();
        }

        public bool AllowDoubleSided()
        {
            return this._features.AllowDoubleSided();
        }

        public bool AllowMagStripe()
        {
            return this._features.AllowMagStripe();
        }

        public bool AllowSmartCard()
        {
            return this._features.AllowSmartCard();
        }

        public bool AllowRfid()
        {
            return this._features.AllowRfid();
        }

        public bool Allow2DBarcode()
        {
            return this._features.Allow2DBarcode();
        }

        public bool AllowTemplateSelection()
        {
            return this._features.AllowTemplateSelection();
        }

        public bool AllowKPanel()
        {
            return this._features.AllowKPanel();
        }

        public bool AllowUvPanel()
        {
            return this._features.AllowUvPanel();
        }

        public bool AllowPrintCenter()
        {
            return this._features.AllowPrintCenter();
        }

        public bool AllowPrintCondition()
        {
            return this._features.AllowPrintCondition();
        }

        public bool AllowPrintRules()
        {
            return this._features.AllowPrintRules();
        }

        public bool AllowImageBackgroundRemoval()
        {
            return this._features.AllowImageBackgroundRemoval();
        }

        public bool AllowFaceDetect()
        {
            return this._features.AllowFaceDetect();
        }

        public bool AllowCanonCameraIntegration()
        {
            return this._features.AllowCanonCameraIntegration();
        }

        public bool AllowCaptureSignature()
        {
            return this._features.AllowCaptureSignature();
        }

        public bool AllowCaptureFingerprint()
        {
            return this._features.AllowCaptureFingerprint();
        }

        public bool AllowNetworking()
        {
            return this._features.AllowNetworking();
        }

        public bool AllowVeldaVioManagement()
        {
            return this._features.AllowVeldaVioManagement();
        }

        public bool AllowEmail()
        {
            return this._features.AllowEmail();
        }

        public bool AllowLinkExternalAccounts()
        {
            return this._features.AllowLinkExternalAccounts();
        }

        /// <summary>
        /// Like the other DataCenter-dependent checks here, the result follows the interface number
        /// given to Initialize, where 0 is DataCenter.
        /// </summary>
        public bool AllowRegistration()
        {
			return this._features.AllowRegistration();
        }

        public bool AllowHostLookup()
        {
            return this._features.AllowHostLookup();
        }

        public bool AllowWatchList()
        {
            return this._features.AllowWatchList();
        }

        public bool AllowNda()
        {
            return this._features.AllowNda();
        }

        public bool AllowLicenseScan()
        {
            return this._features.AllowLicenseScan();
        }

        public bool AllowAccessControlIntegration()
        {
            return this._features.AllowAccessControlIntegration();
        }

        public bool AllowFindRecord()
        {
            return this._features.AllowFindRecord();
        }

        public bool AllowTodaysList()
        {
            return this._features.AllowTodaysList();
        }

        public bool AllowCheckInOut()
        {
            return this._features.AllowCheckInOut();
        }

        /// <summary>
        /// Follows AllowAutoCheckout, so any product number except 0, 1 or 4 gets true at edition
        /// 3.
        /// </summary>
        public bool AllowAutoCheckout()
        {
            return this._features.AllowAutoCheckout();
        }

        public bool AllowTurnstileControl()
        {
            return this._features.AllowTurnstileControl();
        }

        public bool AllowBasicCheckInRules()
        {
            return this._features.AllowBasicCheckInRules();
        }

        public bool AllowBackgroundScan()
        {
            return this._features.AllowBackgroundScan();
        }

        public bool AllowPortableScanner()
        {
            return this._features.AllowPortableScanner();
        }



        public bool AllowReportCenter()
        {
            return this._features.AllowReportCenter();
        }

        public bool AllowCustomLogs()
        {
            return this._features.AllowCustomLogs();
        }

        /// <summary>
        /// Granted for any people-management product, whatever the edition number.
        /// </summary>
        public bool AllowEvacuationReport()
        {
            return this._features.AllowEvacuationReport();
        }

        public bool AllowTimeAndAttendance()
        {
            return this._features.AllowTimeAndAttendance();
        }

        public bool AllowSchoolAttendance()
        {
            return this._features.AllowSchoolAttendance();
        }

        public bool AllowFileOpenSave()
        {
            return this._features.AllowFileOpenSave();
        }

        public bool AllowConsole()
        {
            return this._features.AllowConsole();
        }

        public bool AllowDataCenter()
        {
            return this._features.AllowDataCenter();
        }

        public bool AllowKioskMode()
        {
            return this._features.AllowKioskMode();
        }

        public bool AllowRunNewRecordTask()
        {
            return this._features.AllowRunNewRecordTask();
        }

        /// <summary>
        /// True for interface 0, or for designer scope 1 (EditOnly) with any interface.
        /// </summary>
        public bool IsLinkedToVeldaVio()
        {
            return this._features.IsLinkedToVeldaVio();
        }

        /// <summary>
        /// Interface numbers map as 0 DataCenter, 1 Designer, 2 Kiosk, per the ApplicationInterface
        /// enum.
        /// </summary>
        public bool IsDataCenter()
        {
            return this._features.IsDataCenter();
        }

        public bool IsDesigner()
        {
            return this._features.IsDesigner();
        }

        public bool IsKiosk()
        {
            return this._features.IsKiosk();
        }

        public bool IsBadger()
        {
            return this._features.IsBadger();
        }

        public bool IsPhotoIdPrinting()
        {
            return this._features.IsPhotoIdPrinting();
        }

        public bool IsBarcodeLabeling()
        {
            return this._features.IsBarcodeLabeling();
        }

        public bool IsVisitorManagement()
        {
            return this._features.IsVisitorManagement();
        }

        public bool IsSchoolAttendance()
        {
            return this._features.IsSchoolAttendance();
        }

        public bool IsEventManagement()
        {
            return this._features.IsEventManagement();
        }

        public bool IsMemberManagement()
        {
            return this._features.IsMemberManagement();
        }

        public bool IsTimeAndAttendance()
        {
            return this._features.IsTimeAndAttendance();
        }

        public bool IsAssetManagement()
        {
            return this._features.IsAssetManagement();
        }

        public bool IsPeopleManagement()
        {
            return this._features.IsPeopleManagement();
        }

        /// <summary>
        /// Covers products 10 to 12 only; the mobile station variants 13 and 14 give false.
        /// </summary>
        public bool IsStation()
        {
            return this._features.IsStation();
        }

        public bool IsTrackingApplication()
        {
            return this._features.IsTrackingApplication();
        }

        public bool IsPrintingApplication()
        {
            return this._features.IsPrintingApplication();
        }


        #endregion

        #region Old Influey

        /// <summary>
        /// Returns true without reading _features, so it works even before Initialize.
        /// </summary>
        public bool AllowDatabaseSetup()
        {
            //Allow always
            return true;
        }

        /// <summary>
        /// Alias for AllowRecordCenter: false only for station products.
        /// </summary>
        public bool AllowRecordManagement()
        {
            return this._features.AllowRecordCenter();
        }

        /// <summary>
        /// Alias for AllowOdbc, so true only for edition 3.
        /// </summary>
        public bool AllowJoins()
        {
            return this._features.AllowOdbc();
        }

        public bool AllowSpreadSheetView()
        {
            //Allow always
            return true;
        }

        /// <summary>
        /// This and the next four methods all return AllowRecordDataFormatting, which is true for
        /// edition 2 or 3.
        /// </summary>
        public bool AllowFieldFormatting()
        {
            return this._features.AllowRecordDataFormatting();
        }

        public bool AllowDbImagePathFormat()
        {
            return this._features.AllowRecordDataFormatting();
        }

        public bool AllowDropDownListFormat()
        {
            return this._features.AllowRecordDataFormatting();
        }

        public bool AllowDefaultValues()
        {
            return this._features.AllowRecordDataFormatting();
        }

        public bool AllowEditRecordLayout()
        {
            return this._features.AllowRecordDataFormatting();
        }


        /// <summary>
        /// True for product 0, 1 or 5 through IsPrintingApplication.
        /// </summary>
        public bool AllowDesigner()
        {
            return this._features.AllowDesigner();
        }


        #region GENERAL NODE

        /// <summary>
        /// Alias for AllowSmartCard: needs edition 3 and a product other than BarcodeLabeling or
        /// AssetManagement.
        /// </summary>
        public bool AllowIntegratedChip()
        {
            return this._features.AllowSmartCard();
        }

        public bool AllowVfDateTime()
        {
            //allow always
            return true;
        }

        public bool AllowFillInField()
        {
            //allow always
            return true;
        }

        public bool AllowFilePassword()
        {
            //allow always
            return true;
        }

        /// <summary>
        /// Both barcode options follow Allow2DBarcode, so only Lite (edition 0) is refused.
        /// </summary>
        public bool AllowEncodeBinary()
        {
            return this._features.Allow2DBarcode();
        }

        public bool AllowEncryptBarcode()
        {
            return this._features.Allow2DBarcode();
        }

        #endregion


        #region PRINTING

        /// <summary>
        /// Alias for AllowPrintCenter, which also needs interface 0.
        /// </summary>
        public bool AllowPrintTask()
        {
            return this._features.AllowPrintCenter();
        }

        public bool AllowBatchPrint()
        {
            //allow always
            return true;
        }

        public bool AllowCaptureImage()
        {
            //allow always
            return true;
        }

        public bool AllowVariableImage()
        {
            //allow always
            return true;
        }

        /// <summary>
        /// Follows AllowDataImportExport: edition 2 or 3.
        /// </summary>
        public bool AllowImportExportPhotos()
        {
            return this._features.AllowDataImportExport();
        }

        #endregion


        #region NETWORKING

        /// <summary>
        /// Follows IsLinkedToVeldaVio, whereas AllowCompanyServer follows AllowVeldaVio, a
        /// Premier-only check.
        /// </summary>
        public bool AllowCompany()
        {
            return this._features.IsLinkedToVeldaVio();
        }

        /// <summary>
        /// True only when the interface number is 0.
        /// </summary>
        public bool AllowCompanySourceSetup()
        {
            return this._features.IsDataCenter();
        }

        public bool AllowCompanyServer()
        {
            return this._features.AllowVeldaVio();
        }

        /// <summary>
        /// This and AllowSecurityPolicy check only the product, refusing station products.
        /// </summary>
        public bool AllowGlobalSettingsManagement()
        {
            return this._features.AllowVeldaVioManagement();
        }

        public bool AllowSecurityPolicy()
        {
            return this._features.AllowVeldaVioManagement();
        }

        public bool AllowUserAccountsSetup()
        {
            return this._features.AllowUserAccounts();
        }

        /// <summary>
        /// Follows AllowEmail, so EventManagement, TimeAndAttendance and MemberManagement are
        /// refused even at Premier.
        /// </summary>
        public bool AllowEmailNotification()
        {
            return this._features.AllowEmail();
        }

        /// <summary>
        /// Maps onto AllowNetworking: Premier only.
        /// </summary>
        public bool AllowMultipleLocations()
        {
            return this._features.AllowNetworking();
        }

        #endregion


        #region CHECK IN OUT

        /// <summary>
        /// AllowCheckIn, AllowCheckOut and AllowBatchCheckInOut all return AllowCheckInOut, so they
        /// are enabled or disabled together.
        /// </summary>
        public bool AllowCheckIn()
        {
            return this._features.AllowCheckInOut();
        }

        public bool AllowCheckOut()
        {
            return this._features.AllowCheckInOut();
        }
        /// <summary>
        /// Follows AllowAccessControlIntegration: PhotoIdPrinting or VisitorManagement at Premier.
        /// </summary>
        public bool AllowAccessControl()
        {
            return this._features.AllowAccessControlIntegration();
        }

        public bool AllowActionRules()
        {
            return this._features.AllowActionRules();
        }

        public bool AllowAlerts()
        {
            return this._features.AllowAlerts();
        }

        public bool AllowManualUpdateFields()
        {
            return this._features.AllowManualUpdateFields();
        }

        public bool AllowBatchCheckInOut()
        {
            return this._features.AllowCheckInOut();
        }

        #endregion


        #region REPORTING

        /// <summary>
        /// Alias for AllowReportCenter, which refuses ScanStation and PrintStation and needs
        /// interface 0.
        /// </summary>
        public bool AllowReporting()
        {
            return this._features.AllowReportCenter();
        }

        /// <summary>
        /// The three attendance actions in this region all follow AllowSchoolAttendance: product 6
        /// under interface 0.
        /// </summary>
        public bool AllowMarkAsAbsent()
        {
            return this._features.AllowSchoolAttendance();
        }

        public bool AllowMarkTardy()
        {
            return this._features.AllowSchoolAttendance();
        }

        public bool AllowPrintTardySlip()
        {
            return this._features.AllowSchoolAttendance();
        }
        #endregion

        /// <summary>
        /// This method and the two after it return true without reading _features.
        /// </summary>
        public bool AllowFileSave()
        {
            //allow always
            return true;
        }

        public bool AllowRecordCenterFilterWizard()
        {
            //allow always
            return true;
        }

        public bool AllowSaveFilters()
        {
            return true;
        }

        #endregion


        #endregion
    }
}
