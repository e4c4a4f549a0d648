/*
 * Holds the running application's Product, Edition, DesignerMode and ApplicationInterface, and
 * answers capability questions, display titles and a per-product registry key string from them.
 * Instance() lazily creates one shared object under a lock. Reset() swaps it for a fresh object
 * whose four selectors hold their enum default values until Init is called on some Features object
 * to overwrite them. The Allow* and Is* methods read nothing beyond those four selectors, apart
 * from IsKiosk, which returns the kiosk flag. Many of them nest an Edition switch inside a Product
 * switch and defer to IsDataCenter, so the same license can answer differently in the data-center
 * and designer interfaces.
 */
using System;

namespace SyneRa
{
    /// <summary>
    /// Instance() always constructs this exact type. The virtual Allow* and Is* members therefore
    /// change behaviour only for subclass objects that callers create and hold themselves, never
    /// for the shared instance.
    /// </summary>
    public class Features
    {
        #region Singleton, Factories and Reset capabilities

        #region singleton
        /// <summary>
        /// Serialises the null check and the creation in CreateInstance, so two threads calling
        /// Instance() at once cannot each build their own object.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Stays null until the first Instance() call. Reset clears it, and Init writes through it
        /// rather than through the receiving object.
        /// </summary>
        private static Features _instance;

        /// <summary>
        /// Takes the lock on every call, even after the object exists, then returns whatever the
        /// field holds. Repeated calls return the same reference until Reset replaces it.
        /// </summary>
        public static Features Instance()
        {
            CreateInstance();
            return _instance;
        }

        /// <summary>
        /// The replacement comes from the private constructor, so its selectors are enum defaults,
        /// IsKioskMode and IsTrialCopy are false and ApplicationPolicy is null. References obtained
        /// before the reset keep pointing at the old object and its old values.
        /// </summary>
        public static Features Reset()
        {
            // Clearing the field is what makes the following Instance() call build a new object
            // instead of returning the current one.
            _instance = null;
            return Instance();
        }

        /// <summary>
        /// A single null check inside the lock. A second or later call finds the field set and
        /// leaves it untouched, so creation happens at most once between resets.
        /// </summary>
        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new Features();
                }
            }
        }

        /// <summary>
        /// Reached only from CreateInstance. It sets nothing, so every auto-property keeps its type
        /// default until Init or an internal setter changes it.
        /// </summary>
        private Features()
        {
        }

        #endregion

        /// <summary>
        /// Builds a standalone object that is not the shared instance. Instance(), the static
        /// GetRegistryKey() and Init never see or change it, but its own Allow* and Is* methods
        /// answer from the values passed here.
        /// </summary>
        public Features(Product product, Edition edition, DesignerMode designerMode, ApplicationInterface applicationInterface)
        {
            Product = product;
            Edition = edition;
            DesignerMode = designerMode;
            ApplicationInterface = applicationInterface;
        }

        /// <summary>
        /// Although it is an instance method, it writes to the shared object, not to this. A call
        /// such as Features.Instance().Init(p, e, d, a) therefore configures the singleton. If no
        /// shared object exists yet, for example when the call is made on an object built with the
        /// public constructor before Instance() has run, nothing is changed.
        /// </summary>
        public void Init(Product product, Edition edition, DesignerMode designerMode, ApplicationInterface applicationInterface)
        {
            // Without this guard the assignments below would throw on a null field. With it,
            // calling Init before any Instance() call is simply ignored.
            if (_instance != null)
            {
                _instance.Product = product;
                _instance.Edition = edition;
                _instance.DesignerMode = designerMode;
                _instance.ApplicationInterface = applicationInterface;
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Each constant is returned for exactly one Product case in GetRegistryKey. The verbatim @
        /// prefix keeps the backslash as a literal separator between the two path segments.
        /// </summary>
        private const string DalladexRegistryBarcodeLabelingKey = @"Dalladex\Label Flow";
        private const string DalladexRegistryAssetManagementKey = @"Dalladex\Asset Track";
        private const string DalladexRegistryInventoryManagementKey = @"Dalladex\Inventory Track";

        private const string DalladexRegistryPhotoIdPrintingKey = @"Dalladex\ID Flow";
        private const string DalladexRegistryDalladexBadgerKey = @"Dalladex\Dalladex Badger";

        private const string DalladexRegistryVisitorManagementKey = @"Dalladex\Lobby Track";
        private const string DalladexRegistrySchoolAttendanceKey = @"Dalladex\School Track";
        /// <summary>
        /// GetRegistryKey returns this constant for Product.Eventleaf. No Product case is named
        /// after it.
        /// </summary>
        private const string DalladexRegistryEventManagementKey = @"Dalladex\Event Track";
        private const string DalladexRegistryMemberManagementKey = @"Dalladex\Member Track";
        private const string DalladexRegistryTimeAndAttendanceKey = @"Dalladex\Time Track";

        private const string DalladexRegistryScanStationKey = @"Dalladex\Scan Station";
        private const string DalladexRegistryReportStationKey = @"Dalladex\Report Station";
        private const string DalladexRegistryPrintStationKey = @"Dalladex\Print Station";

        private const string DalladexRegistryScanStationMobileKey = @"Dalladex\Scan Station Mobile";
        private const string DalladexRegistryLobbyTrackMobileKey = @"Dalladex\Lobby Track Mobile";
        /// <summary>
        /// GetRegistryKey returns this constant for Product.EventleafMobile.
        /// </summary>
        private const string DalladexRegistryEventTrackMobileKey = @"Dalladex\Event Track Mobile";

        private const string DalladexRegistryOnlineRegistrationKey = @"Dalladex\Online Registration";

        /// <summary>
        /// Returned for Product.AttendanceTrack. That product is also singled out in many Allow*
        /// switches below.
        /// </summary>
        private const string DalladexRegistryAttendanceTrackKey = @"Dalladex\Attendance Track";

        /// <summary>
        /// Used by standalone apps not related to Dalladex as a registry key when no Dalladex product key is expected.
        /// </summary>
        private const string DalladexRegistryDefaultKey = @"Dalladex\Misc";

        #endregion

        #region Properties

        /// <summary>
        /// The internal setters mean code outside this assembly can change the selector only
        /// through the public constructor or Init.
        /// </summary>
        public Product Product { get; internal set; }

        public Edition Edition { get; internal set; }

        public DesignerMode DesignerMode { get; internal set; }

        /// <summary>
        /// Compared against DataCenter and Designer by IsDataCenter and IsDesigner. Most Allow*
        /// methods that grant a feature only in the data-center interface go through IsDataCenter.
        /// </summary>
        public ApplicationInterface ApplicationInterface { get; internal set; }

        /// <summary>
        /// For installations with the new ECommerce setup.
        /// </summary>
        public bool IsTrialCopy { get; set; }

        /// <summary>
        /// Use this as an extensibility point to supply a custom security framework.
        /// </summary>
        public string ApplicationPolicy { get; set; }

        #endregion

        #region Kiosk Mode

        /// <summary>
        /// Stores the flag as given without consulting AllowKioskMode, so callers must check that
        /// method themselves. IsKiosk reads the same value back.
        /// </summary>
        public void SetKioskMode(bool enabled)
        {
            IsKioskMode = enabled;
        }

        /// <summary>
        /// Special version of application interface in which UI elements are much reduced, exposing only the data being printed.
        /// </summary>
        public bool IsKioskMode { get; set; }

        #endregion

        #region Titles

        /// <summary>
        /// Any Edition value without a case below, including any value added to the enum later,
        /// yields an empty string rather than a placeholder. Callers that concatenate it get no
        /// extra text.
        /// </summary>
        public string GetEditionTitle()
        {
            switch (Edition)
            {
                case Edition.Intro:
                    return "Intro";
                case Edition.Complete:
                    return "Complete";
                case Edition.Free:
                    return "Free";
                case Edition.LightClient:
                    return "Light Client";
                case Edition.Premier:
                    return "Premier";
                case Edition.Standard:
                    return "Standard";
                case Edition.Professional:
                    return "Professional";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads this object's Product. This differs from the static GetRegistryKey(), which always
        /// reads the shared instance.
        /// </summary>
        public string GetProductTitle()
        {
            return GetProductTitle(Product);
        }

        /// <summary>
        /// Unlike GetRegistryKey, this falls back to "Unknown". MobileSync, AssetTrackMobile and
        /// InventoryTrackMobile have no case here, so they produce that fallback.
        /// </summary>
        public string GetProductTitle(Product product)
        {
            switch (product)
            {
                case Product.AssetTrack:
                    return "Asset Track";
                case Product.LabelFlow:
                    return "Label Flow";
                case Product.Eventleaf:
                    return "Eventleaf Desktop";
                case Product.EventleafMobile:
                    return "Eventleaf Mobile";
                case Product.DalladexBadger:
                    return "Dalladex Badger";
                case Product.MemberTrack:
                    return "Member Track";
                case Product.OnlineRegistration:
                    return "Online Registration";
                case Product.IdFlow:
                    return "ID Flow";
                case Product.PrintStation:
                    return "Print Station";
                case Product.ReportStation:
                    return "Report Station";
                case Product.ScanStation:
                    return "Scan Station";
                case Product.ScanStationMobile:
                    return "Scan Station Mobile";
                case Product.SchoolTrack:
                    return "School Track";
                case Product.TimeTrack:
                    return "Time Track";
                case Product.LobbyTrack:
                    return "Lobby Track";
                case Product.LobbyTrackMobile:
                    return "Lobby Track Mobile";
                case Product.AttendanceTrack:
                    return "Attendance Track";
                case Product.InventoryTrack:
                    return "Inventory Track";
                default:
                    return "Unknown";
            }
        }

        #endregion

        #region RegistryKeys

        /// <summary>
        /// Static, so it calls Instance(), which creates the shared object if needed, and uses its
        /// Product. Settings held only on an object from the public constructor do not affect the
        /// result.
        /// </summary>
        public static string GetRegistryKey()
        {
            return GetRegistryKey(Features.Instance().Product);
        }

        /// <summary>
        /// Products without a case, among them MobileSync, AssetTrackMobile and
        /// InventoryTrackMobile, fall through to the same default key that non-product apps get.
        /// Two of them would therefore share one key string.
        /// </summary>
        public static string GetRegistryKey(Product product)
        {
            switch (product)
            {
                case Product.LabelFlow:
                    return DalladexRegistryBarcodeLabelingKey;
                case Product.AssetTrack:
                    return DalladexRegistryAssetManagementKey;
                case Product.InventoryTrack:
                    return DalladexRegistryInventoryManagementKey;
                case Product.IdFlow:
                    return DalladexRegistryPhotoIdPrintingKey;
                case Product.DalladexBadger:
                    return DalladexRegistryDalladexBadgerKey;
                case Product.LobbyTrack:
                    return DalladexRegistryVisitorManagementKey;
                case Product.SchoolTrack:
                    return DalladexRegistrySchoolAttendanceKey;
                case Product.Eventleaf:
                    return DalladexRegistryEventManagementKey;
                case Product.MemberTrack:
                    return DalladexRegistryMemberManagementKey;
                case Product.TimeTrack:
                    return DalladexRegistryTimeAndAttendanceKey;
                case Product.ScanStation:
                    return DalladexRegistryScanStationKey;
                case Product.ReportStation:
                    return DalladexRegistryReportStationKey;
                case Product.PrintStation:
                    return DalladexRegistryPrintStationKey;
                case Product.ScanStationMobile:
                    return DalladexRegistryScanStationMobileKey;
                case Product.LobbyTrackMobile:
                    return DalladexRegistryLobbyTrackMobileKey;
                case Product.EventleafMobile:
                    return DalladexRegistryEventTrackMobileKey;
                case Product.OnlineRegistration:
                    return DalladexRegistryOnlineRegistrationKey;
                case Product.AttendanceTrack:
                    return DalladexRegistryAttendanceTrackKey;

                //used by standalone apps not related to Dalladex.
                default:
                    // Also reached when the shared instance still holds the enum default Product
                    // after Reset, unless that default value has its own case above.
                    return DalladexRegistryDefaultKey;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// This method is used to identify all product\edition combinations that are too expensive for the Dalladex 
        /// internet self-activation process to support. Returning 'true' will result is Dalladex Customer Care 
        /// providing application activation.
        /// </summary>
        /// <returns></returns>
        public virtual bool AllowUpgrade()
        {
            // The decision depends on Edition first and looks at Product only for Premier. For
            // example, Complete gives false, Premier with SchoolTrack gives true, Premier with
            // LabelFlow gives false, and Standard with any product gives true.
            // ApplicationInterface plays no part.
            switch (Edition)
            {
                /*
                 *  The Complete product includes all features across all product lines and, as such, no upgrades
                 *  are possible.
                 */
                case Edition.Complete:
                    return false;

                /*
                 * Although a case can be made for weighing the desktop publishing products that can run the Premier Edition
                 * (LabelFlow and AssetTrack) against premier School Track, because School Track provides more cost value 
                 * opportunity, we conclude that any installation running School Track Premier will recieve a new Premier license
                 * at no charge, while LabelFlow or AssetTrack Premier users would need to purchase a Premier license.
                 **/
                case Edition.Premier:
                    // SchoolTrack is the only product for which a Premier edition answers true.
                    if (Product == Product.SchoolTrack)
                        return true;
                    else
                        return false;
                // Every edition other than Complete and Premier answers true, including any value
                // not named in this switch.
                default:
                    return true;
            }
        }

        /// <summary>
        /// This method is used to identify all product\edition combinations that are too expensive for the Dalladex 
        /// internet self-registration process to support. Returning 'true' will result is Dalladex Customer Care 
        /// providing registration services where the input of billing information is required.
        /// </summary>
        public virtual bool AllowRegistration()
        {
            // The product switch decides first, and only the fall-through group consults Edition.
            // For example, ScanStation gives false in every interface, and LobbyTrack Intro in the
            // data-center interface gives true because that group ignores Edition. LabelFlow
            // LightClient gives false even in the data-center interface.
            switch (Product)
            {
                case Product.ScanStation:
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.MobileSync:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                case Product.IdFlow:
                case Product.LobbyTrack:
                case Product.Eventleaf:
                case Product.MemberTrack:
                    // These four products skip the edition check entirely, so only the
                    // ApplicationInterface decides.
                    return IsDataCenter();
                // The labels listed here share a section with default, so they behave exactly like
                // any Product value not named in this switch.
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.DalladexBadger:
                case Product.SchoolTrack:
                case Product.TimeTrack:
                case Product.OnlineRegistration:
                default:
                    // Every branch except LightClient returns IsDataCenter(), so in effect this
                    // reads as "LightClient is refused, anything else follows the interface".
                    switch (Edition)
                    {
                        case Edition.Premier:
                            return IsDataCenter();
                        case Edition.Complete:
                            return IsDataCenter();
                        case Edition.Free:
                            return IsDataCenter();
                        case Edition.LightClient:
                            return false;
                        default:
                            return IsDataCenter();
                    }
            }
        }

        public virtual bool AllowFindRecord()
        {
            // Three station-type products are refused outright. Every other product is refused for
            // LightClient and otherwise granted only in the data-center interface.
            switch (Product)
            {
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.MobileSync:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                            return false;
                        default:
                            return IsDataCenter();
                    }
            }
        }

        /// <summary>
        /// Allow access to the Check In/Out Function in Badger
        /// </summary>
        public virtual bool AllowCheckInOut()
        {
            // AssetTrack is refused here, yet AllowCheckInOutConfiguration does not list it and
            // returns true for it. The configuration and the function itself can therefore answer
            // differently for that product.
            switch (Product)
            {
                case Product.IdFlow:
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.DalladexBadger:
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.AssetTrackMobile:
                case Product.MobileSync:
                case Product.InventoryTrack:
                case Product.InventoryTrackMobile:
                    return false;
                default:
                    // Remaining products get the function only in the data-center interface,
                    // whatever the Edition.
                    return IsDataCenter();
            }
        }

        /// <summary>
        /// Before to Office 2.0, check in/out required Premier. This function
        /// allows us, given operational requirements, to enable this function
        /// at different levels.
        /// </summary>
        /// <returns></returns>
        public virtual bool AllowCheckInOutConfiguration()
        {
            // Looks at neither Edition nor ApplicationInterface, so the answer is the same in the
            // designer and data-center interfaces.
            switch (Product)
            {
                case Product.IdFlow:
                case Product.LabelFlow:
                case Product.DalladexBadger:
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.AssetTrackMobile:
                case Product.MobileSync:
                case Product.InventoryTrack:
                case Product.InventoryTrackMobile:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowLibraryCheckOutReturn()
        {
            // Only the two AssetTrack variants can be granted, and only in the data-center
            // interface.
            switch (Product)
            {
                case Product.AssetTrack:
                case Product.AssetTrackMobile:
                    return IsDataCenter();
                default:
                    return false;
            }
        }

        public virtual bool AllowSignInOut()
        {
            // LobbyTrack in the data-center interface is the only combination that returns true.
            switch (Product)
            {
                case Product.LobbyTrack:
                    return IsDataCenter();
                default:
                    return false;
            }
        }

        public virtual bool AllowInventoryReceiveIssue()
        {
            // Limited to the two InventoryTrack variants, gated by the interface and not by
            // Edition.
            switch (Product)
            {
                case Product.InventoryTrack:
                case Product.InventoryTrackMobile:
                    return IsDataCenter();
                default:
                    return false;
            }
        }

        public virtual bool AllowAudit()
        {
            // Same product set and interface gate as AllowLibraryCheckOutReturn.
            switch (Product)
            {
                case Product.AssetTrack:
                case Product.AssetTrackMobile:
                    return IsDataCenter();
                default:
                    return false;
            }
        }

        public virtual bool AllowReportCenter()
        {
            // Granted for every product except the two listed, provided the interface is
            // DataCenter.
            switch (Product)
            {
                case Product.PrintStation:
                case Product.MobileSync:
                    return false;
                default:
                    return IsDataCenter();
            }
        }

        public virtual bool AllowSchoolAttendance()
        {
            // SchoolTrack in the data-center interface is the only combination that returns true.
            switch (Product)
            {
                case Product.SchoolTrack:
                    return IsDataCenter();
                default:
                    return false;
            }
        }

        public virtual bool AllowTimeAndAttendance()
        {
            // ReportStation is granted in any interface and edition. The five other listed
            // products need the data-center interface, and all remaining products are refused.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.TimeTrack:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    return IsDataCenter();
                case Product.ReportStation:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowPrintCenter()
        {
            // Refused for the four listed products. Every other product gets it only in the
            // data-center interface, whatever the Edition.
            switch (Product)
            {
                case Product.ScanStation:
                case Product.ReportStation:
                case Product.MobileSync:
                case Product.AttendanceTrack:
                    return false;
                default:
                    return IsDataCenter();
            }
        }

        public virtual bool AllowDepreciation()
        {
            // Only AssetTrack with Premier or LightClient qualifies. Neither the interface nor any
            // other edition, Complete included, gives true.
            switch (Product)
            {
                case Product.AssetTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                            return true;
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowRecordCenter()
        {
            // Follows the same shape as AllowFindRecord with AttendanceTrack added to the refused
            // list. It does not consult the interface, so the designer interface gets the same
            // answer.
            switch (Product)
            {
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.MobileSync:
                case Product.AttendanceTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                            return false;
                        default:
                            return true;
                    }
            }
        }

        /// <summary>
        /// Returns false unconditionally, so only an override in a subclass can grant it.
        /// </summary>
        public virtual bool AllowMobileSync()
        {
            return false;
        }

        public virtual bool AllowEventSync()
        {
            // Eventleaf Premier is the only combination that returns true. Every other Eventleaf
            // edition is refused.
            switch (Product)
            {
                case Product.Eventleaf:
                    switch (Edition)
                    {
                        case Edition.Premier:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowGlobalSearch()
        {
            // Edition-only check. Intro, Free and LightClient are refused for every product, and
            // everything else is granted.
            switch (Edition)
            {
                case Edition.Intro:
                case Edition.Free:
                case Edition.LightClient:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowVisitList()
        {
            // LobbyTrack is granted in any edition and interface. AllowVisits below uses the same
            // rule.
            switch (Product)
            {
                case Product.LobbyTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowExternalDatabase()
        {
            // Intro is the only edition refused, regardless of product.
            switch (Edition)
            {
                case Edition.Intro:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowOdbc()
        {
            // Grants four editions. Intro, Free, Standard and any unlisted value are refused.
            switch (Edition)
            {
                case Edition.Complete:
                case Edition.Premier:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowBatchUpdate()
        {
            // Unlike AllowOdbc, LightClient is not granted here.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowRecordDataFormatting()
        {
            // Lists every edition named in this class except Intro, so Intro and any unlisted
            // Edition value are refused.
            switch (Edition)
            {
                case Edition.Free:
                case Edition.LightClient:
                case Edition.Premier:
                case Edition.Complete:
                case Edition.Standard:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowDuplicateRecordCheck()
        {
            // LobbyTrack gets a narrower edition set than other products, without LightClient and
            // Professional. InventoryTrack is refused for every edition.
            switch (Product)
            {
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                            return true;
                        default:
                            return false;
                    }
                case Product.InventoryTrack:
                    return false;
                // For the remaining products, for example LabelFlow Professional, the check is
                // granted.
                default:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowDataImportExport()
        {
            // Compared with AllowRecordDataFormatting, Free is left out, so Intro and Free are
            // refused.
            switch (Edition)
            {
                case Edition.LightClient:
                case Edition.Premier:
                case Edition.Complete:
                case Edition.Standard:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowLookupImport()
        {
            // Only IdFlow can be granted. Its refusal list names four editions, so Premier,
            // Complete, LightClient and any other value pass. IdFlow Complete, for example,
            // returns true.
            switch (Product)
            {
                case Product.IdFlow:
                    switch (Edition)
                    {
                        case Edition.Intro:
                        case Edition.Free:
                        case Edition.Standard:
                        case Edition.Professional:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowAutoFieldUpdates()
        {
            // Three editions are granted regardless of product. AllowPrintRules and
            // AllowManualUpdateFields use the same rule.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowGroupSelectionBasedOnIdPrefix()
        {
            // LabelFlow and IdFlow are refused for every edition. For every other product only
            // Intro is refused.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.IdFlow:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
            }
        }

        public virtual bool AllowRecordManagement()
        {
            // AttendanceTrack is the only product refused. Edition and interface are ignored.
            switch (Product)
            {
                case Product.AttendanceTrack:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowGroupRegistration()
        {
            // Three products are eligible, each refused only for Intro. Every other product is
            // refused.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.Eventleaf:
                case Product.ScanStation:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowDoubleSided()
        {
            // Four label- or attendance-oriented products are refused. IdFlow and LobbyTrack lose
            // it only for Intro, and every other product keeps it for any edition, Intro included.
            // AllowMagStripe applies the same rule.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                case Product.IdFlow:
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        public virtual bool AllowMagStripe()
        {
            // Same product and edition logic as AllowDoubleSided.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                case Product.IdFlow:
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        public virtual bool AllowSmartCard()
        {
            // After the five refused products, four editions qualify. For example, IdFlow Standard
            // is refused while IdFlow Professional is granted.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowRfid()
        {
            // The edition decides first, and ScanStation is then refused even in a qualifying
            // edition. For example, ScanStation Premier gives false and LobbyTrack Premier gives
            // true.
            switch (Edition)
            {
                case Edition.LightClient:
                case Edition.Premier:
                case Edition.Complete:
                case Edition.Standard:
                case Edition.Professional:
                    return Product != Product.ScanStation;
                default:
                    return false;
            }
        }

        public virtual bool Allow2DBarcode()
        {
            // Refused only for Intro and Free, across all products.
            switch (Edition)
            {
                case Edition.Intro:
                case Edition.Free:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowPrinting()
        {
            // The only refusal is LobbyTrack in the LightClient edition. Every other combination
            // can print.
            switch (Edition)
            {
                case Edition.LightClient:
                    switch (Product)
                    {
                        case Product.LobbyTrack:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        public virtual bool AllowPrintCondition()
        {
            // Every edition named in this class except Intro and Free is granted.
            switch (Edition)
            {
                case Edition.LightClient:
                case Edition.Premier:
                case Edition.Complete:
                case Edition.Standard:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowTemplateSelection()
        {
            // Same edition rule as Allow2DBarcode.
            switch (Edition)
            {
                case Edition.Intro:
                case Edition.Free:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowKPanel()
        {
            // Decided by product alone. The four listed products are refused and everything else
            // is granted.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowUvPanel()
        {
            // Refuses the same four products as AllowKPanel, then also refuses Intro, Free and any
            // unlisted Edition value.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowPrintRules()
        {
            // Same three-edition rule as AllowAutoFieldUpdates.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowBatchPrint()
        {
            // Intro is the only edition refused.
            switch (Edition)
            {
                case Edition.Intro:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowImageBackgroundRemoval()
        {
            // Refused for Intro and Free, whatever the product.
            switch (Edition)
            {
                case Edition.Intro:
                case Edition.Free:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowFaceDetect()
        {
            // Same product and edition rule as AllowUvPanel.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowCapturePhoto()
        {
            // The refused list here includes ScanStation but not AttendanceTrack, so
            // AttendanceTrack captures photos in every edition. LobbyTrack is refused for
            // LightClient and Intro only.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                    return false;
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return true;
            }
        }

        public virtual bool AllowCanonCameraIntegration()
        {
            // LobbyTrack is limited to Premier, Complete and Standard, so LobbyTrack LightClient
            // or Professional is refused even though other products allow those editions.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                            return true;
                        default:
                            return false;
                    }
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowCaptureSignature()
        {
            // Unlike AllowCapturePhoto, the fall-through products also need one of the five listed
            // editions. For example, IdFlow Intro returns false.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowCaptureFingerprint()
        {
            // Same shape as AllowCanonCameraIntegration, except that ScanStation rather than
            // AttendanceTrack is refused outright.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                    return false;
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                            return true;
                        default:
                            return false;
                    }
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowNetworking()
        {
            // AllowVeldaVio, AllowUserAccounts, AllowEmail and AllowCustomLogs grant exactly these
            // same four editions.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowVeldaVio()
        {
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowUserAccounts()
        {
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowVeldaVioManagement()
        {
            // Refuses three products outright and otherwise refuses only LightClient. The
            // interface is not consulted.
            switch (Product)
            {
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.MobileSync:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                            return false;
                        default:
                            return true;
                    }
            }
        }

        public virtual bool AllowEmail()
        {
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowEmailCalendarInvite()
        {
            // LobbyTrack needs Premier or LightClient, while SchoolTrack needs Complete or
            // LightClient. No other product qualifies.
            switch (Product)
            {
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowLinkExternalAccounts()
        {
            // Premier, Complete and LightClient are granted whatever the product.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowVisits()
        {
            switch (Product)
            {
                case Product.LobbyTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowHostLookup()
        {
            // LobbyTrack accepts Premier, Complete and LightClient, and SchoolTrack accepts
            // Complete and LightClient. AllowWatchList uses the same rule.
            switch (Product)
            {
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowWatchList()
        {
            // Identical product and edition rule to AllowHostLookup.
            switch (Product)
            {
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowNda()
        {
            // AttendanceTrack is granted in every edition, and IdFlow only in Premier. The two
            // tracking products follow their usual edition sets.
            switch (Product)
            {
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.AttendanceTrack:
                    return true;
                case Product.IdFlow:
                    switch (Edition)
                    {
                        case Edition.Premier:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowLicenseScan()
        {
            // LobbyTrack accepts Standard, Premier and Complete but not LightClient, whereas the
            // fall-through products accept LightClient and Professional as well.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Standard:
                        case Edition.Premier:
                        case Edition.Complete:
                            return true;
                        default:
                            return false;
                    }
                default:
                    switch (Edition)
                    {
                        case Edition.LightClient:
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.Standard:
                        case Edition.Professional:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowAccessControlIntegration()
        {
            // IdFlow accepts Premier and LightClient but not Complete. LobbyTrack accepts Premier
            // and Complete but not LightClient.
            switch (Product)
            {
                case Product.IdFlow:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                            return true;
                        default:
                            return false;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowRegistrationRecordSearch()
        {
            // IdFlow Premier is the only combination that returns true.
            switch (Product)
            {
                case Product.IdFlow:
                    switch (Edition)
                    {
                        case Edition.Premier:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowPreRegistration()
        {
            // LobbyTrack is refused only for Intro and Free, while SchoolTrack needs Complete.
            // Every other product is refused.
            switch (Product)
            {
                case Product.LobbyTrack:
                    switch (Edition)
                    {
                        case Edition.Intro:
                        case Edition.Free:
                            return false;
                        default:
                            return true;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowPreRegistrationConfiguration()
        {
            // Product-only check. The configuration is offered for both products in every edition,
            // even where AllowPreRegistration itself is refused, for example SchoolTrack Premier.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.SchoolTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowBorrowerLookup()
        {
            // AssetTrack accepts three editions, SchoolTrack two, and every other product is
            // refused.
            switch (Product)
            {
                case Product.AssetTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowBackgroundScan()
        {
            // The seven people-oriented products qualify in four editions, leaving Professional,
            // Intro, Free and unlisted values out.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.SchoolTrack:
                case Product.Eventleaf:
                case Product.TimeTrack:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.LightClient:
                        case Edition.Complete:
                        case Edition.Standard:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowPortableScanner()
        {
            // Six scanning products qualify in any edition except Intro and Free.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.AssetTrack:
                case Product.Eventleaf:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.InventoryTrack:
                    switch (Edition)
                    {
                        case Edition.Intro:
                        case Edition.Free:
                            return false;
                        default:
                            return true;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowAutoCheckout()
        {
            // After the five refused products, four editions qualify. Professional is not among
            // them.
            switch (Product)
            {
                case Product.IdFlow:
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                case Product.MobileSync:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.LightClient:
                        case Edition.Complete:
                        case Edition.Standard:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowTurnstileControl()
        {
            // SchoolTrack needs Complete or LightClient. The other four eligible products need
            // Premier, LightClient or Complete.
            switch (Product)
            {
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.LobbyTrack:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.LightClient:
                        case Edition.Complete:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return false;
            }
        }

        public virtual bool AllowBasicCheckInRules()
        {
            // Four of the eligible products get the rules in every edition, while SchoolTrack
            // still needs Complete or LightClient.
            switch (Product)
            {
                case Product.SchoolTrack:
                    switch (Edition)
                    {
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
                case Product.LobbyTrack:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool AllowActionRules()
        {
            // LabelFlow and IdFlow are refused, and other products need Premier, Complete or
            // LightClient.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.IdFlow:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Premier:
                        case Edition.Complete:
                        case Edition.LightClient:
                            return true;
                        default:
                            return false;
                    }
            }
        }

        public virtual bool AllowAlerts()
        {
            // AssetTrack is refused entirely. Every other product is refused only for Intro.
            switch (Product)
            {
                case Product.AssetTrack:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
            }
        }

        public virtual bool AllowManualUpdateFields()
        {
            // Same three-edition rule as AllowAutoFieldUpdates and AllowPrintRules.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                    return true;
                default:
                    return false;
            }
        }


        public virtual bool AllowCustomLogs()
        {
            // Same four-edition set as AllowNetworking.
            switch (Edition)
            {
                case Edition.Premier:
                case Edition.Complete:
                case Edition.LightClient:
                case Edition.Professional:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// For an official list of participants in a physical set of extraordinary circumstances.
        /// </summary>
        /// <returns></returns>
        public virtual bool AllowEvacuationReport()
        {
            // Product-only check covering the people-oriented products plus ReportStation, in
            // every edition and interface.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.SchoolTrack:
                case Product.Eventleaf:
                case Product.TimeTrack:
                case Product.MemberTrack:
                case Product.ScanStation:
                case Product.ReportStation:
                case Product.AttendanceTrack:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The ability to view, save and switch between Design files inside the Designer window.
        /// </summary>
        public virtual bool AllowFileOpenSave()
        {
            // Depends only on DesignerMode. Product, Edition and ApplicationInterface do not
            // affect it.
            return DesignerMode == DesignerMode.FullControl;
        }

        public virtual bool AllowConsole()
        {
            // Premier of any product is the only edition granted, so Complete is refused here.
            return Edition == Edition.Premier;
        }

        public virtual bool AllowDataCenter()
        {
            // DalladexBadger is the only product refused. IsDataCenter does not consult this
            // method, so the two can disagree.
            switch (Product)
            {
                case Product.DalladexBadger:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only ID Flow, Dalladex Badger and Label Flow can reach true, because
        /// IsPrintingApplication covers just those; the Scan Station and Attendance Track cases
        /// return false either way.
        /// </summary>
        public virtual bool AllowDesigner()
        {
            // Neither Edition nor ApplicationInterface is consulted on any path.
            switch (Product)
            {
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    return false;
                default:
                    return IsPrintingApplication();
            }
        }

        public virtual bool AllowKioskMode()
        {
            // IdFlow is granted only in Premier and LabelFlow never. Every other product is
            // refused only for Intro.
            switch (Product)
            {
                case Product.IdFlow:
                    return Edition == Edition.Premier;
                case Product.LabelFlow:
                    return false;
                default:
                    switch (Edition)
                    {
                        case Edition.Intro:
                            return false;
                        default:
                            return true;
                    }
            }
        }

        public virtual bool AllowRunNewRecordTask()
        {
            // Product-only check. The six listed products are refused in every edition and
            // interface.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.ScanStation:
                case Product.MobileSync:
                case Product.InventoryTrack:
                case Product.AttendanceTrack:
                    return false;
                default:
                    return true;
            }
        }

        public virtual bool AllowCardDesign()
        {
            // ScanStation and AttendanceTrack are the only products refused.
            switch (Product)
            {
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    return false;
                default:
                    return true;
            }
        }

        #endregion

        #region App Type Helpers

        public virtual bool IsLinkedToVeldaVio()
        {
            // True in the data-center interface, or in any interface while the designer runs in
            // EditOnly mode. For example, the Designer interface with FullControl mode returns
            // false.
            return IsDataCenter() || DesignerMode == DesignerMode.EditOnly;
        }

        public virtual bool IsDataCenter()
        {
            // The single interface test that most data-center-gated Allow* methods rely on.
            return ApplicationInterface == ApplicationInterface.DataCenter;
        }

        public virtual bool IsDesigner()
        {
            return ApplicationInterface == ApplicationInterface.Designer;
        }

        public virtual bool IsKiosk()
        {
            // Returns the flag set through SetKioskMode or the IsKioskMode setter. AllowKioskMode
            // is not involved.
            return IsKioskMode;
        }

        public virtual bool IsBadger()
        {
            return Product == Product.DalladexBadger;
        }

        public virtual bool IsPhotoIdPrinting()
        {
            // Covers IdFlow and DalladexBadger. IsPrintingApplication builds on this result.
            switch (Product)
            {
                case Product.IdFlow:
                case Product.DalladexBadger:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool IsBarcodeLabeling()
        {
            return Product == Product.LabelFlow;
        }

        public virtual bool IsLabelBasedProduct()
        {
            // A broader set than IsBarcodeLabeling, which is true only for LabelFlow. AssetTrack
            // and InventoryTrack count here too.
            switch (Product)
            {
                case Product.LabelFlow:
                case Product.AssetTrack:
                case Product.InventoryTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool IsVisitorManagement()
        {
            return Product == Product.LobbyTrack;
        }

        public virtual bool IsSchoolAttendance()
        {
            return Product == Product.SchoolTrack;
        }

        public virtual bool IsEventManagement()
        {
            return Product == Product.Eventleaf;
        }

        public virtual bool IsMemberManagement()
        {
            return Product == Product.MemberTrack;
        }

        public virtual bool IsTimeAndAttendance()
        {
            return Product == Product.TimeTrack;
        }

        public virtual bool IsAssetManagement()
        {
            return Product == Product.AssetTrack;
        }

        public virtual bool IsInventoryManagement()
        {
            return Product == Product.InventoryTrack;
        }

        public virtual bool IsPeopleManagement()
        {
            // The seven products listed match the people-oriented group used by
            // AllowBackgroundScan, and IsTrackingApplication builds on this result.
            switch (Product)
            {
                case Product.LobbyTrack:
                case Product.Eventleaf:
                case Product.TimeTrack:
                case Product.MemberTrack:
                case Product.SchoolTrack:
                case Product.ScanStation:
                case Product.AttendanceTrack:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool IsStation()
        {
            // Any LightClient edition counts as a station whatever the product. For example,
            // LobbyTrack LightClient returns true just as ReportStation does in every edition.
            switch (Product)
            {
                case Product.ReportStation:
                case Product.PrintStation:
                case Product.MobileSync:
                    return true;
                default:
                    return Edition == Edition.LightClient;
            }
        }

        public virtual bool IsTrackingApplication()
        {
            // A union of three product tests. Printing products such as LabelFlow and the mobile
            // variants are not covered, so they return false.
            return IsPeopleManagement() || IsAssetManagement() || IsInventoryManagement();
        }

        public virtual bool IsPrintingApplication()
        {
            // True for IdFlow, DalladexBadger or LabelFlow. AllowDesigner depends on exactly this
            // result.
            return IsPhotoIdPrinting() || IsBarcodeLabeling();
        }

        public virtual bool IsMobileProduct()
        {
            // Counts only the five product values with a mobile suffix, so MobileSync is not
            // treated as a mobile product.
            switch (Product)
            {
                case Product.ScanStationMobile:
                case Product.LobbyTrackMobile:
                case Product.EventleafMobile:
                case Product.AssetTrackMobile:
                case Product.InventoryTrackMobile:
                    return true;
                default:
                    return false;
            }
        }

        public virtual bool IsWebProduct()
        {
            // OnlineRegistration is the only product treated as a web product.
            switch (Product)
            {
                case Product.OnlineRegistration:
                    return true;
                default:
                    return false;
            }
        }

        #endregion
    }
}
