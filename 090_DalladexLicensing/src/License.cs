using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using SyneRa.Networking;
using SyneRa.SystemInfo;
using Dalladex.Desktop.Common;
using Dalladex.LocalApplicationData;
using Dalladex.UiLocalization;
using Math = System.Math;

namespace Dalladex.Licensing
{
    public class License
    {
        private const string RegistryDatabaseTableFieldNameLicenseKey = "LicenseKey";
        private const string RegistryDatabaseTableFieldNameActivationKey = "ActivationKey";
        private const string RegistryDatabaseTableFieldNameDisableProductFlag = "DisableProductFlag";
        private const string WindowsRegistryKeyLicenseKey = "unicode";
        private const string WindowsRegistryKeyActivationKey = "ansi";
        private const string WindowsRegistryKeyDisableProductFlag = "utf";
        private const string LicenseIsDisabledValue = "1";
        private const string LicenseIsNotDisabledValue = "0";
        internal const int ActivationGracePeriod = 5;
        internal const int ExpirationThreshold = 14;
        private const int ActivationDateTokenPosition = 0;
        private const int ActivationDateTokenLength = 8;
        private const int ActivationDateChecksumPosition = 8;
        private const int ActivationDateChecksumLength = 2;
        private const int ActivationDaysTokenPosition = 10;
        private const int ActivationDaysTokenLength = 6;
        private const int ActivationDaysChecksumPosition = 16;
        private const int ActivationDaysChecksumLength = 2;
        private const int ActivationProductChecksumPosition = 18;
        private const int ActivationProductChecksumLength = 2;
        private const int ActivationHardwareChecksumPosition = 20;
        internal const int ActivationHardwareChecksumLength = 2;
        private const string EncodingSymbolsOdd = "7084931256";
        private const string EncodingSymbolsEven = "8746092513";
        private const string ReversedEncodingSymbolsOdd = "6521394807";
        private const string ReversedEncodingSymbolsEven = "3152906478";
        private const int ProductTokenPosition = 0;
        private const int ProductTokenLength = 2;
        private const int EditionTokenPosition = 2;
        private const int EditionTokenLength = 2;
        private const int FinalCheckTokenPosition = 0;
        private const int FinalCheckTokenLength = 14;
        private const int ProductCheckSumPosition = 4;
        private const int ProductCheckSumLength = 2;
        private const int EditionCheckSumPosition = 6;
        private const int EditionCheckSumLength = 2;
        private const int KeyCheckSumPosition = 14;
        private const int KeyCheckSumLength = 2;
        private const int SerialTokenPosition = 9;
        private const int SerialTokenLength = 6;
        internal const int LicenseKeyLength = 16;
        internal const int LicenseKeyPartitionLength = 4;
        internal const int ActivationKeyLength = 24;
        internal const int ActivationKeyPartitionLength = 6;
        private const int ChecksumModValue = 37;
        private const int AlternateChecksumModValue = 97;
        private const string ActivationUrl = "https://activation.example/activation/auto-activate-052007.php?aid=1&lid={0}&hid={1}&vid=8&cn={2}";
        private const string DeactivationUrl = "https://activation.example/activation/auto-activate-052007.php?aid=2&lid={0}&hid={1}&act={2}&cn={3}";
        private const string GetActivationInfoUrl = "https://activation.example/activation/auto-activate-052007.php?aid=3&lid={0}&cn={1}";
        private const string CheckIfLicenseIsValidUrl = "https://activation.example/activation/auto-activate-052007.php?aid=4&lid={0}&act={1}&cn={2}";
        private const string ResponseSeparatorToken = "#";
        private const string KeyValuePairSeparatorToken = "=";
        private const string ActivationKeyToken = "act";
        private const string ActivationInfoToken = "inf";

        private static readonly object LockObject = new object();
        private static License _instance;
        private static System.ComponentModel.BackgroundWorker _checkIfLicenseIsDisabledBackgroundWorker;
        private bool _isProductActivated;
        private LicenseStore _licenseStore = LicenseStore.Database;

        private License()
        {
            Reset();
        }

        public static License Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new License();
                }
            }
        }

        public void Reset()
        {
            if (Features.Instance().IsMobileProduct()
                || Features.Instance().IsWebProduct())
            {
                ChangeLicenseStore(LicenseStore.Database);
            }
            else
            {
                ChangeLicenseStore(LicenseStore.Registry);
            }

            _isProductActivated = IsActivationKeyValid(ReadActivationKey(false), false /* considerActivationGracePeriod */);
        }

        public int GetPartitionLength()
        {
            return LicenseKeyPartitionLength;
        }

        /// <summary>
        /// Reads the license key from the configured location
        /// </summary>
        /// <param name="hyphenateKey"></param>
        /// <returns>license key if one exists, otherwise empty string</returns>
        public string ReadLicenseKey(bool hyphenateKey)
        {
            return ReadLicenseKey(Features.Instance().Product, hyphenateKey);
        }

        /// <summary>
        /// Reads the license key from the configured location
        /// </summary>
        /// <param name="product"></param>
        /// <param name="hyphenateKey"></param>
        /// <returns>license key if one exists, otherwise empty string</returns>
        public string ReadLicenseKey(Product product, bool hyphenateKey)
        {
            string licenseKey = string.Empty;
            try
            {
                switch (_licenseStore)
                {
                    case LicenseStore.Registry: // === Windows ===
                        WindowsUserAccount windowsUserAccount = new WindowsUserAccount();
                        licenseKey = RegistryManager.ReadRegistryFieldValue(
                            Features.GetRegistryKey(product),
                            WindowsRegistryKeyLicenseKey, 
                            windowsUserAccount.IsRunningAsAdministrator() == WindowsUserAccount.IsRunningAsAdministratorResult.Yes);
                        break;

                    case LicenseStore.Database: // === SQLite ===
                        // look for value in registry
                        licenseKey = GetRegistryTableKeyValue(RegistryDatabaseTableFieldNameLicenseKey);
                        break;

                    case LicenseStore.Config: // === Android ===
                        licenseKey = ConfigurationManager.AppSettings["license_key"];
                        break;
                }

                // cleanup the license key
                licenseKey = CleanKey(licenseKey);

                // hyphenate the license key, if necessary
                if (hyphenateKey)
                {
                    licenseKey = HyphenateKey(licenseKey, GetPartitionLength());
                }
            }
            catch (Exception exc)
            {
                // handle exception
                exc.HandleException();
            }

            return !string.IsNullOrEmpty(licenseKey)
                ? licenseKey
                : string.Empty;
        }

        public void WriteLicenseKey(string licenseKey)
        {
            try
            {
                // cleanup license key
                licenseKey = CleanKey(licenseKey);

                switch (_licenseStore)
                {
                    case LicenseStore.Registry: // === Windows ===
                        RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), WindowsRegistryKeyLicenseKey, licenseKey);
                        break;

                    case LicenseStore.Database: // === SQLite ===
                        SetRegistryTableKeyValue(RegistryDatabaseTableFieldNameLicenseKey, licenseKey);
                        break;

                    case LicenseStore.Config: // === Android ===
                        ConfigurationManager.AppSettings.Set("license_key", licenseKey);
                        break;
                }
            }
            catch (Exception exc)
            {
                // handle exception
                exc.HandleException();
            }
        }

        public bool IsLicenseKeyValid()
        {
            return IsLicenseKeyValid(Features.Instance().Product, ReadLicenseKey(false /* hyphenateKey */));
        }

        public bool IsLicenseKeyValid(string licenseKey)
        {
            return IsLicenseKeyValid(Features.Instance().Product, licenseKey);
        }

        public static bool IsLicenseKeyValid(Product product, string licenseKey) 
        {
            try
            {
                // default edition
                if (product == Product.Unknown || Features.Instance().Edition == Edition.Enterprise)
                {
                    return true;
                }
                
                if (!IsLicenseKeyFormatValid(ref licenseKey))
                {
                    return false;
                }

                string unEncryptedLicenseKey = DecryptKey(licenseKey);

                // License Key is checked out based on product only (and NOT EDITION) because the 
                // product is installed on the client machine and cannot be changed
                if (Convert.ToInt32(unEncryptedLicenseKey.Substring(ProductTokenPosition, ProductTokenLength)) != (int)product)
                {
                    return false;
                }
                
                if (!IsEditionValidForProduct(GetEditionFromLicenseKey(licenseKey), product))
                {
                    return false;
                }

                long productCheckSum = ComputeCheckSum(unEncryptedLicenseKey.Substring(ProductTokenPosition, ProductTokenLength), false /* useAlternateModValue */);
                long editionCheckSum = ComputeCheckSum(unEncryptedLicenseKey.Substring(EditionTokenPosition, EditionTokenLength), false /* useAlternateModValue */);
                long finalCheckSum = ComputeCheckSum(unEncryptedLicenseKey.Substring(FinalCheckTokenPosition, FinalCheckTokenLength), false /* useAlternateModValue */);

                return (productCheckSum == Convert.ToInt32(unEncryptedLicenseKey.Substring(ProductCheckSumPosition, ProductCheckSumLength)))
                    && (editionCheckSum == Convert.ToInt32(unEncryptedLicenseKey.Substring(EditionCheckSumPosition, EditionCheckSumLength)))
                    && (finalCheckSum == Convert.ToInt32(unEncryptedLicenseKey.Substring(KeyCheckSumPosition, KeyCheckSumLength)));
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return false;
        }

        public static void StartLicenseValidationThread()
        {
            _checkIfLicenseIsDisabledBackgroundWorker = new System.ComponentModel.BackgroundWorker{WorkerReportsProgress = true};
            _checkIfLicenseIsDisabledBackgroundWorker.DoWork -= CheckIfLicenseIsDisabledBackgroundWorkerDoWork;
            _checkIfLicenseIsDisabledBackgroundWorker.DoWork += CheckIfLicenseIsDisabledBackgroundWorkerDoWork;
            _checkIfLicenseIsDisabledBackgroundWorker.RunWorkerAsync();
        }

        private static void CheckIfLicenseIsDisabledBackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // get this site's license and activation keys
            string licenseKey = Instance().ReadLicenseKey(false /* hyphenateKey */);
            string activationKey = Instance().ReadActivationKey(false /* hyphenateKey */);

            // validate license and activation key formats
            if (string.IsNullOrEmpty(licenseKey)
                || string.IsNullOrEmpty(activationKey))
            {
                return;
            }

            // retrieve license validity from server
            if (GetIsLicenseValidOnServer(licenseKey, activationKey))
            {
                // license is valid on server
                return;
            }

            // license is NOT valid on server, disable license on this site
            WriteLicenseIsDisabledFlag(true /* isDisabled */);
        }

        public bool IsLicenseKeyValid(Product product)
        {
            return IsLicenseKeyValid(product, ReadLicenseKey(product, false /* hyphenateKey */));
        }

        public static Edition GetEditionFromLicenseKey(string licenseKey)
        {
            long editionValue = -1;
            try
            {
                if (IsLicenseKeyFormatValid(ref licenseKey))
                {
                    editionValue = Convert.ToInt64(DecryptKey(licenseKey).Substring(EditionTokenPosition, EditionTokenLength));
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return (Edition)editionValue;
        }

        public static Product GetProductFromLicenseKey(string licenseKey)
        {
            long product = -1;
            if (IsLicenseKeyFormatValid(ref licenseKey))
            {
                product = Convert.ToInt64(DecryptKey(licenseKey).Substring(ProductTokenPosition, ProductTokenLength));
            }

            return (Product)product;
        }

#if false // vendor-side key generator: it mints valid keys, so it is kept out of the build
        internal static void GenerateLicenseKeyFile(Product product, Edition edition, long startSerial, long numberOfKeys, string fileName, bool formatForSql)
        {
            try
            {
                using (CsvWriter writer = new CsvWriter(fileName, false, true))
                {
                    DataTable dataTable = new DataTable();
                    DataColumn dataColumn = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = RegistryDatabaseTableFieldNameLicenseKey };
                    dataTable.Columns.Add(dataColumn);

                    if (formatForSql)
                    {
                        dataColumn = new DataColumn { DataType = Type.GetType("System.String"), ColumnName = "SqlItem" };
                        dataTable.Columns.Add(dataColumn);
                    }

                    for (int i = 0; i < numberOfKeys; i++)
                    {
                        string key = GenerateLicenseKey(product, edition, startSerial + i);
                        
                        DataRow row = dataTable.NewRow();
                        row[RegistryDatabaseTableFieldNameLicenseKey] = key;

                        if (formatForSql)
                        {
                            row["SqlItem"] = "0";
                        }

                        writer.WriteLine(row, null);
                    }
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        internal static string GenerateLicenseKey(Product product, Edition edition, long serialNumber)
        {
            try
            {
                string productToken = Convert.ToInt32(product).ToString(CultureInfo.InvariantCulture).PadLeft(ProductTokenLength, '0');
                string editionToken = Convert.ToInt32(edition).ToString(CultureInfo.InvariantCulture).PadLeft(EditionTokenLength, '0');
                string serialToken = Convert.ToInt32(serialNumber).ToString(CultureInfo.InvariantCulture).PadLeft(SerialTokenLength, '0');

                string productCheckSum = ComputeCheckSum(productToken, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(ProductCheckSumLength, '0');
                string editionCheckSum = ComputeCheckSum(editionToken, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(EditionCheckSumLength, '0');

                string unencryptedLicenseKey = productToken + editionToken + productCheckSum + editionCheckSum + serialToken;
                string finalCheckToken = ComputeCheckSum(Convert.ToString(unencryptedLicenseKey), false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(KeyCheckSumLength, '0');

                string result = EncryptKey(unencryptedLicenseKey + finalCheckToken, false /* invertKey */);
                return result;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return string.Empty;
            }
        }
#endif

        private static bool IsLicenseKeyFormatValid(ref string licenseKey)
        {
            if (string.IsNullOrEmpty(licenseKey))
            {
                return false;
            }

            licenseKey = CleanKey(licenseKey);
            return (licenseKey.Length == LicenseKeyLength) && IsEncryptedKeyValid(CleanKey(licenseKey));
        }

        private static bool IsEditionValidForProduct(Edition edition, Product product)
        {
            switch (edition)
            {
                case Edition.Enterprise:
                    return (product == Product.DalladexTax) || (product == Product.DalladexRemittance);
                
                case Edition.Professional:
                    return (product == Product.DalladexTax) || (product == Product.DalladexPayCheckPro);
                
                case Edition.Standard:
                    return product == Product.DalladexTax;
                
                case Edition.Intro:
                    return product == Product.DalladexTax;
                
                case Edition.Trial:
                    return product != Product.DalladexRemittance;
                
                case Edition.Lite:
                    return product == Product.DalladexPayCheck;
                
                case Edition.Demo:
                    return false;
                
                case Edition.Custom:
                    return true;
            }

            return false;
        }

        public string ReadActivationKey(bool hyphenateKey)
        {
            return ReadActivationKey(Features.Instance().Product, hyphenateKey);
        }

        /// <summary>
        /// Reads the activation key from the configured location
        /// </summary>
        /// <param name="product"></param>
        /// <param name="hyphenateKey"></param>
        /// <returns>activation key if one exists, otherwise empty string</returns>
        public string ReadActivationKey(Product product, bool hyphenateKey)
        {
            string activationKey = string.Empty;
            try
            {
                switch (_licenseStore)
                {
                    case LicenseStore.Registry:  // === Windows ===
                        WindowsUserAccount windowsUserAccount = new WindowsUserAccount();
                        activationKey = RegistryManager.ReadRegistryFieldValue(
                            Features.GetRegistryKey(product),
                            WindowsRegistryKeyActivationKey,
                            windowsUserAccount.IsRunningAsAdministrator() == WindowsUserAccount.IsRunningAsAdministratorResult.Yes);
                        activationKey = DecryptKey(activationKey);
                        break;

                    case LicenseStore.Database: // === SQLite ===
                        activationKey = GetRegistryTableKeyValue(RegistryDatabaseTableFieldNameActivationKey);
                        activationKey = DecryptKey(activationKey);
                        break;

                    case LicenseStore.Config: // === Android ====
                        activationKey = CleanKey(ConfigurationManager.AppSettings["activation_key"]);
                        break;
                }

                if (hyphenateKey)
                {
                    activationKey = HyphenateKey(activationKey, 6);
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return !string.IsNullOrEmpty(activationKey)
                ? activationKey
                : string.Empty;
        }

        /// <summary>
        /// Writes activation key to the configured location
        /// </summary>
        /// <param name="activationKey">unencrypted key in its original format (10 digits)</param>
        /// <returns></returns>
        public bool WriteActivationKey(string activationKey)
        {
            bool result = true;

            try
            {
                activationKey = CleanKey(activationKey);
                // encrypt key
                string encryptedActivationKey = EncryptKey(activationKey, false /* invertKey */);

                switch (_licenseStore)
                {
                    case LicenseStore.Registry:  // === Windows ===
                        RegistryManager.WriteRegistryFieldValue(
                            Features.GetRegistryKey(),
                            WindowsRegistryKeyActivationKey,
                            encryptedActivationKey);

                        // set License flag to not disabled
                        RegistryManager.WriteRegistryFieldValue(
                            Features.GetRegistryKey(),
                            WindowsRegistryKeyDisableProductFlag,
                            LicenseIsNotDisabledValue);

                        // remove old license disabled value from local application data table (modifying keys in HKCU registry without admin priviliges is not allowed on Windows Vista +)
                        if (!LocalApplicationDataManager.Instance().IsLoaded())
                        {
                            LocalApplicationDataManager.Instance().Load();
                        }

                        LocalApplicationDataManager.Instance().DeleleValueFromRegistryTable(RegistryDatabaseTableFieldNameDisableProductFlag);
                        
                        break;

                    case LicenseStore.Database:  // === SQLite ===
                        SetRegistryTableKeyValue(RegistryDatabaseTableFieldNameActivationKey, encryptedActivationKey);
                        break;

                    case LicenseStore.Config:  // === Android ===
                        ConfigurationManager.AppSettings.Set("activation_key", encryptedActivationKey);
                        break;

                    default:
                        result = false;
                        break;
                }
            }
            catch (Exception exc)
            {
                // handle exception
                exc.HandleException();
            }

            return result;
        }

        public bool IsLicenseDisabled()
        {
            string prodDisabled = ReadLicenseIsDisabledFlag(Features.Instance().Product);
            return !string.IsNullOrEmpty(prodDisabled) && prodDisabled != LicenseIsNotDisabledValue;
        }

        private static string ReadLicenseIsDisabledFlag(Product product)
        {
            string isDisabled = string.Empty;
            try
            {
                WindowsUserAccount windowsUserAccount = new WindowsUserAccount();

                // read license disabled flag from registry HKLM (if running without admin priviliges app will read from HKCU, which can be modified regular user)
                isDisabled = RegistryManager.ReadRegistryFieldValue(
                    Features.GetRegistryKey(product),
                    WindowsRegistryKeyDisableProductFlag,
                    windowsUserAccount.IsRunningAsAdministrator() == WindowsUserAccount.IsRunningAsAdministratorResult.Yes);

                // read from local application data table, if license disabled flag wasn't found (modifying keys in HKCU registry without admin priviliges is not allowed on Windows Vista +)
                if (string.IsNullOrEmpty(isDisabled) || isDisabled == LicenseIsNotDisabledValue)
                {
                    if (!LocalApplicationDataManager.Instance().IsLoaded())
                    {
                        LocalApplicationDataManager.Instance().Load();
                    }

                    isDisabled = LocalApplicationDataManager.Instance().GetValueFromRegistryTable(RegistryDatabaseTableFieldNameDisableProductFlag);

                    // if we read value from local application table we must write it to registry, to take advantage of isLicenseKeyValid method checking for disabled value on startup
                    // note: if no admin priviliages then we cannot write value to HKLM
                    if (!string.IsNullOrEmpty(isDisabled) && windowsUserAccount.IsRunningAsAdministrator() == WindowsUserAccount.IsRunningAsAdministratorResult.Yes)
                    {
                        WriteLicenseIsDisabledFlag(isDisabled == LicenseIsDisabledValue ? true : false);
                    }
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return !string.IsNullOrEmpty(isDisabled)
                ? isDisabled
                : string.Empty;
        }

        private static void WriteLicenseIsDisabledFlag(bool isDisabled)
        {
            try
            {
                string isDisabledText = isDisabled == true
                    ? LicenseIsDisabledValue
                    : LicenseIsNotDisabledValue;

                WindowsUserAccount windowsUserAccount = new WindowsUserAccount();

                // write to registry, if running with admin credentials (if no admin credentials then will write to HKCU, which can be modified by regular user on same machine)
                if (windowsUserAccount.IsRunningAsAdministrator() == WindowsUserAccount.IsRunningAsAdministratorResult.Yes)
                {
                    RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), WindowsRegistryKeyDisableProductFlag, isDisabledText);

                    // clear activation key to prevent writing of new license disabled value to local application util table (DeleleValueFromRegistryTable method checks for values in Hardware Key, hence we clear active key)
                    RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), WindowsRegistryKeyActivationKey, string.Empty);
                }
                else
                {
                    // write to local application data table, if no admin priviledges, to bypass Windows Vista security that doesn't allow non-administrators to modify keys in HKCU registry
                    if (!LocalApplicationDataManager.Instance().IsLoaded())
                    {
                        LocalApplicationDataManager.Instance().Load();
                    }

                    LocalApplicationDataManager.Instance().WriteValueToRegistryTable(RegistryDatabaseTableFieldNameDisableProductFlag, isDisabledText);
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        public static string GetHardwareId()
        {
            return HardwareInfo.GetHardwareId();
        }

        private static string GetMachineNameForUrl()
        {
            try
            {
                string machineName = Environment.MachineName;
                machineName = Uri.EscapeDataString(machineName);

                if (machineName.Length > 200)
                {
                    machineName = machineName.Substring(0, 200);
                }
                
                return machineName;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return string.Empty;
            }
        }

        public bool IsProductActivatedAndValid(bool skipIsDiabledCheck = false)
        {
            _isProductActivated = IsActivationKeyValid(ReadActivationKey(false), false /* considerActivationGracePeriod */);

            // no need to check for disabled flag if product is not activated and it MUST be activated for activation to be valid
            if (!_isProductActivated || skipIsDiabledCheck)
            {
                return _isProductActivated;
            }

            string isDisabled = ReadLicenseIsDisabledFlag(Features.Instance().Product);
            _isProductActivated &= string.IsNullOrEmpty(isDisabled) || isDisabled == LicenseIsNotDisabledValue;

            return _isProductActivated;
        }

        public bool IsActivationKeyValid(string activationKey, bool considerActivationGracePeriod)
        {
            try
            {
                activationKey = CleanKey(activationKey);
                if (string.IsNullOrEmpty(activationKey) || activationKey.Length != ActivationKeyLength)
                {
                    return false;
                }

                if (!DoesHardwareChecksumMatch(activationKey))
                {
                    return false;
                }

                if (!DoesProductChecksumMatch(activationKey))
                {
                    return false;
                }

                int allowedDays;
                DateTime issueDate;
                if (!ParseActivationKey(activationKey, out allowedDays, out issueDate))
                {
                    return false;
                }

                if (allowedDays <= ExpirationThreshold)
                {
                    Localization.ShowExpirationNotice(allowedDays);
                }

                if (HasKeyExpired(issueDate, allowedDays))
                {
                    return false;
                }

                if (considerActivationGracePeriod && HasKeyExpired(issueDate, ActivationGracePeriod))
                {
                    return false;
                }

                return true;
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return false;
        }

        // for activation grace period
        public bool HasActivationKeyDaysAllowedExpired(out int daysRemaining)
        {
            try
            {
                int allowedDays;
                DateTime issueDate;
                // this method is specific for the activation grace period (it will not expire without activation)
                if (!ParseActivationKey(ReadActivationKey(false), out allowedDays, out issueDate))
                {
                    daysRemaining = 0;
                    return false;
                }

                daysRemaining = GetNumberOfDaysUntilKeyExpires(issueDate, allowedDays);
                return daysRemaining < 0;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                daysRemaining = 0;
                return true;
            }
        }

        public bool IsLicenseDeactivationAllowed(out int daysRemaining)
        {
            daysRemaining = 0;
            try
            {
                int allowedDays;
                DateTime issueDate;
                if (!ParseActivationKey(ReadActivationKey(false), out allowedDays, out issueDate))
                {
                    return false;
                }

                TimeSpan difference = DateTime.Now.Subtract(issueDate);
                int days = Convert.ToInt32(Math.Floor(difference.TotalDays));

                daysRemaining = ActivationGracePeriod - days + 1;
                return days > ActivationGracePeriod;
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return false;
        }

#if false // vendor-side key generator: it mints valid keys, so it is kept out of the build
        internal static string GenerateActivationKey(string licenseKey, string hardwareId, DateTime issueDate, long activationDays)
        {
            try
            {
                string decrpytedLicenseKey = DecryptKey(CleanKey(licenseKey));
                string issueDateToken = string.Format("{0:ddMMyyyy}", issueDate);
                string activationDaysToken = Convert.ToString(activationDays, CultureInfo.InvariantCulture).PadLeft(ActivationDaysTokenLength, '0');

                string removedLicenseKeyCheck = ComputeCheckSum(decrpytedLicenseKey, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(ActivationDaysChecksumLength, '0');
                string joinedHardwareCheck = ComputeCheckSum(hardwareId, true /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(ActivationHardwareChecksumLength, '0');
                string separateHardwareCheck = ComputeCheckSum(hardwareId, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(ActivationHardwareChecksumLength, '0');

                string unencryptedKey = issueDateToken + ChecksumModValue + activationDaysToken + joinedHardwareCheck + removedLicenseKeyCheck + separateHardwareCheck;
                string finalCheckToken = ComputeCheckSum(unencryptedKey, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(KeyCheckSumLength, '0');

                string result = EncryptKey(unencryptedKey + finalCheckToken, false /* invertKey */);

                return result;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return string.Empty;
            }
        }
#endif

        /// <summary>
        /// Generates deactivation key
        /// </summary>
        /// <param name="activationKey">current activation key on the client machine that needs to be deactivated</param>
        /// <returns>deactivation key</returns>
        internal static string GenerateDeactivationKey(string activationKey)
        {
            string result = string.Empty;
            try
            {
                activationKey = CleanKey(activationKey);
                if (string.IsNullOrEmpty(activationKey))
                {
                    return result;
                }

                result = EncryptKey(DecryptKey(activationKey), true /* invertKey */);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return result;
        }

        internal static DateTime GetActivationKeyGenerationDate(string activationKey)
        {
            var dateOfActivationKeyGeneration = DateTime.MaxValue;

            try
            {
                // NOTE: "unencryptedKey" is DD/MM/YYYY.ChecksumModValue.XXXXXX.YY.ZZ.WW
                // activationKey.Substring(0, 8) is DD/MM/YYYY
                activationKey = CleanKey(activationKey);
                dateOfActivationKeyGeneration = DateTime.ParseExact(DecryptKey(activationKey.Substring(ActivationDateTokenPosition, ActivationDateTokenLength)), "ddMMyyyy", CultureInfo.InvariantCulture);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return dateOfActivationKeyGeneration;
        }
        
        public bool GetActivationInfoFromServer(string licenseKey, out string registeredHardwareId, out string registeredActivationKey)
        {
            registeredActivationKey = string.Empty;
            registeredHardwareId = string.Empty;

            try
            {
                string retrieveActivationInfoFromServerUrl = string.Format(GetActivationInfoUrl, licenseKey, GetMachineNameForUrl());

                string response;
                var result = new WebManager().GetHttpResponse(retrieveActivationInfoFromServerUrl, out response);
                if ((result == TelnerenWebRequestErrors.None) && !ParseActivationInfoServerResponse(response, out registeredHardwareId, out registeredActivationKey))
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }

            return true;
        }

        private bool IsRegisteredActivationKeyValidForThisPc(ref string activationKey)
        {
            string registeredHardwareId;
            string registeredActivationKey;
            if (!GetActivationInfoFromServer(ReadLicenseKey(false), out registeredHardwareId, out registeredActivationKey))
            {
                return false;
            }

            if (HardwareInfo.IsHardwareIdValid(registeredHardwareId) && IsActivationKeyValid(registeredActivationKey, false))
            {
                activationKey = registeredActivationKey;
                return true;
            }

            return false;
        }

        public string GetActivationKeyFromServer()
        {
            string activationKey = string.Empty;

            try
            {
                if (IsRegisteredActivationKeyValidForThisPc(ref activationKey))
                {
                    return activationKey;
                }

                // retrieve activation info from the server
                string getActivationKeyFromServer = string.Format(
                    ActivationUrl, 
                    ReadLicenseKey(false), 
                    GetHardwareId(),
                    GetMachineNameForUrl());

                string responseText;
                if (new WebManager().GetHttpResponse(getActivationKeyFromServer, out responseText) == TelnerenWebRequestErrors.None)
                {
                    activationKey = ParseActivationServerResponse(responseText);
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return activationKey;
        }

        /// <summary>
        /// Checks whether the license key and activation key given is valid on the server
        /// (has not expired, is not disabled and is the registered key for this PC)
        /// </summary>
        /// <returns></returns>
        private static bool GetIsLicenseValidOnServer(string licenseKey, string activationKey)
        {
            try
            {
                string getLicenseMustBeDisabledFromServer = string.Format(
                    CheckIfLicenseIsValidUrl,
                    licenseKey,
                    activationKey,
                    GetMachineNameForUrl());

                string responseText;
                if (new WebManager().GetHttpResponse(getLicenseMustBeDisabledFromServer, out responseText) == TelnerenWebRequestErrors.None)
                {
                    return responseText != "0";
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            // assume license is valid if we don't contact the server
            return true;
        }

        public string DeactivateSoftware(bool uninstalling = false)
        {
            string deactivationKey = string.Empty;
            try
            {
                // if this is an uninstall, override wait time limit
                if (!uninstalling)
                {
                    // ensure that deactivation is allowed
                    int daysRemaining;
                    if (!IsLicenseDeactivationAllowed(out daysRemaining))
                    {
                        DalladexFileLogger.Instance().Write("Deactivation is not allowed for another " + daysRemaining + " days.", MessageType.Warning);
                        return string.Empty;
                    }
                }

                // generate deactivation key
                deactivationKey = GenerateDeactivationKey();

                if (string.IsNullOrEmpty(deactivationKey))
                {
                    DalladexFileLogger.Instance().Write("Unable to generate deactivation key.", MessageType.Warning);
                    return string.Empty;
                }

                deactivationKey = HyphenateKey(deactivationKey, 6);

                // record key information
                string licenseKey = ReadLicenseKey(false);
                string hardwareId = GetHardwareId();
                string myActivationKey = ReadActivationKey(false);

                // clear license and activation keys
                RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), WindowsRegistryKeyLicenseKey, string.Empty);
                RegistryManager.WriteRegistryFieldValue(Features.GetRegistryKey(), WindowsRegistryKeyActivationKey, string.Empty);

                if (!string.IsNullOrEmpty(ReadLicenseKey(false)) || !string.IsNullOrEmpty(ReadActivationKey(false)))
                {
                    return string.Empty;
                }

                DalladexFileLogger.Instance().Write("Deactivated License, Hardware ID: " + hardwareId, MessageType.Debug);
                DalladexFileLogger.Instance().Write("Deactivation code generated.", MessageType.Debug);

                string serverHardwareId;
                string serverActivationKey;
                if (GetActivationInfoFromServer(licenseKey, out serverHardwareId, out serverActivationKey))
                {
                    if (HardwareInfo.IsHardwareIdValid(serverHardwareId))
                    {
                        hardwareId = serverHardwareId;
                    }
                    else
                    {
                        DalladexFileLogger.Instance().Write("Registered hardware ID is not valid for this PC (" + serverHardwareId + ")", MessageType.Warning);
                    }
                }

                // build deactivation URL
                string deactivationUrl = string.Format(DeactivationUrl, licenseKey, hardwareId, myActivationKey, GetMachineNameForUrl());
                
                // deactivate product
                string responseText;
                new WebManager().GetHttpResponse(deactivationUrl, out responseText);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return deactivationKey;
        }

        private string GenerateDeactivationKey()
        {
            return GenerateDeactivationKey(ReadActivationKey(false));
        }

        private static bool HasKeyExpired(DateTime issueDate, int allowedDays)
        {
            TimeSpan difference = DateTime.Now.Subtract(issueDate);
            int days = Convert.ToInt32(Math.Floor(difference.TotalDays));
            return days > allowedDays;
        }

        private static int GetNumberOfDaysUntilKeyExpires(DateTime issueDate, int allowedDays)
        {
            TimeSpan difference = DateTime.Now.Subtract(issueDate);
            int days = Convert.ToInt32(Math.Floor(difference.TotalDays));
            return allowedDays - days;
        }

        // For parsing systematically-generated Activation Keys
        // Do not use this method to parse user-entered Activation Keys - use IsActivationKeyValid
        private static bool ParseActivationKey(string activationKey, out int allowedDays, out DateTime issueDate)
        {
            allowedDays = 0;
            issueDate = DateTime.Now;
            try
            {
                activationKey = CleanKey(activationKey);
                if (string.IsNullOrEmpty(activationKey) || activationKey.Length != ActivationKeyLength)
                {
                    return false;
                }

                allowedDays = GetNumberOfAllowedDaysOfUse(activationKey);
                issueDate = GetActivationKeyGenerationDate(activationKey);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string ParseActivationServerResponse(string response)
        {
            string activationKey = string.Empty;

            try
            {
                if (response.Contains(ResponseSeparatorToken + ActivationKeyToken + KeyValuePairSeparatorToken))
                {
                    activationKey = response.Substring((ResponseSeparatorToken + ActivationKeyToken + KeyValuePairSeparatorToken).Length);
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return activationKey;
        }

        private static bool ParseActivationInfoServerResponse(string response, out string hardwareId, out string activationKey)
        {
            hardwareId = string.Empty;
            activationKey = string.Empty;

            if (string.IsNullOrEmpty(response))
            {
                return false;
            }

            try
            {
                if (!response.Contains(ResponseSeparatorToken + ActivationInfoToken + KeyValuePairSeparatorToken))
                {
                    return false;
                }

                string hardwareIdAndActivationKey = response.Substring((ResponseSeparatorToken + ActivationInfoToken + KeyValuePairSeparatorToken).Length);
                hardwareId = hardwareIdAndActivationKey.Substring(ActivationDateTokenPosition, ActivationDaysTokenPosition);
                activationKey = hardwareIdAndActivationKey.Substring(ActivationDaysTokenPosition, ActivationKeyLength);
                    
                return true;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }
        }

        private static int GetNumberOfAllowedDaysOfUse(string activationKey)
        {
            int numAllowedDaysOfUse = -1;

            try
            {
                activationKey = CleanKey(activationKey);
                if (string.IsNullOrEmpty(CleanKey(activationKey)))
                {
                    return -1;
                }

                // NOTE: "unencryptedKey" is DD/MM/YYYY.ChecksumModValue.XXXXXX.YY.ZZ.WW
                // activationKey.Substring(0, 8) is DD/MM/YYYY
                // activationKey.Substring(10, 6) is XXXXXX
                numAllowedDaysOfUse = Convert.ToInt32(DecryptKey(activationKey.Substring(ActivationDaysTokenPosition, ActivationDaysTokenLength)));
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }

            return numAllowedDaysOfUse;
        }

        /// <summary>
        /// Validates activation key by checking that 
        /// the Hardware ID checksums match the key values
        /// </summary>
        private static bool DoesHardwareChecksumMatch(string activationKey)
        {
            try
            {
                if (string.IsNullOrEmpty(activationKey))
                {
                    return false;
                }

                if (!HardwareInfo.IsHardwareIdChecksumValid(DecryptKey(activationKey.Substring(ActivationHardwareChecksumPosition, ActivationHardwareChecksumLength)), false /* useSeparateHardwareIdChecksum */))
                {
                    return false;
                }

                return HardwareInfo.IsHardwareIdChecksumValid(DecryptKey(activationKey.Substring(ActivationDaysChecksumPosition, ActivationDaysChecksumLength)), true /* useSeparateHardwareIdChecksum */);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Validates activation key by checking that 
        /// the License Key checksum matches the key value
        /// </summary>
        private bool DoesProductChecksumMatch(string activationKey)
        {
            try
            {
                activationKey = CleanKey(activationKey);
                if (string.IsNullOrEmpty(activationKey))
                {
                    return false;
                }

                string licenseKey = CleanKey(DecryptKey(ReadLicenseKey(false)));
                string licenseKeyChecksum = DecryptKey(activationKey.Substring(ActivationProductChecksumPosition, ActivationProductChecksumLength));
                string checksumLicenseKeyValue = ComputeCheckSum(licenseKey, false /* useAlternateModValue */).ToString(CultureInfo.InvariantCulture).PadLeft(ActivationProductChecksumLength, '0');
                return licenseKeyChecksum == checksumLicenseKeyValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal void ChangeLicenseStore(LicenseStore licenseStore)
        {
            try
            {
                _licenseStore = licenseStore;
                _isProductActivated = IsActivationKeyValid(ReadActivationKey(false), false /* considerActivationGracePeriod */);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        public static bool AreKeysSame(string key1, string key2)
        {
            try
            {
                key1 = CleanKey(key1);
                key2 = CleanKey(key2);
                return key1 == key2;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }
        }

        // === AKA FormatWithHyphen - use this method when you want to show the key to the user
        internal static string HyphenateKey(string key, int partitionSize)
        {
            string hyphenatedKey = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(key) || partitionSize < 1)
                {
                    return key;
                }

                // first remove existing dashes -- needed for SQLite
                key = CleanKey(key);

                // create the new, dashed key
                for (int i = 0; i < key.Length; i += partitionSize)
                {
                    if (hyphenatedKey != string.Empty)
                    {
                        hyphenatedKey += "-";
                    }

                    hyphenatedKey += key.Substring(i, partitionSize);
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return key;
            }

            return hyphenatedKey;
        }

        // === AKA CleanKey
        // === This method removes all hyphens from key and other characters so that key is in cleanest format.
        // === Use this function to get a clean operational key that may be used with i.e. IsLicenseExpired()
        internal static string CleanKey(string key)
        {
            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    return string.Empty;
                }

                // remove non-numeric and non-alpha digits
                Regex regex = new Regex("[^0-9A-z]");
                key = regex.Replace(key, "");
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return key;
            }

            return key;
        }

        // 10-digit (traditional) key becomes substituted-symbol encoded key (64 character long)
        internal static string EncryptKey(string key, bool invertKey)
        {
            // For the beginning of each encoding method (symbol substitution)
            // we need to know whether we are incrementing forwards or decrementing backwards to find the appropriate digit for the symbol we are replacing.
            // We do this by first checking to see whether the position of the value being replaced is odd or even so we know which way to go.
            // Then we check to see which batch of symbols (1-length or 2-length) we are using.
            // This lets us know where to start counting from.

            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            string result = string.Empty;
            for (int i = 0; i < key.Length; i++)
            {
                // this loop is both forwards for encryption and backwards for decryption

                // because we are using substitution symbols we don't want to multiply or divide; we want to (add) or (subtract) depending on encrypt or decrypt
                // we take: enterValue, encryptToken, firstNumberIsOdd
                result += NumberToSymbol(Convert.ToInt32(key.Substring(i, 1)), i, invertKey);
            }

            return result;
        }

        private static string DecryptKey(string key)
        {
            // For the beginning of each encoding method (symbol substitution)
            // we need to know whether we are incrementing forwards or decrementing backwards to find the appropriate digit for the symbol we are replacing.
            // We do this by first checking to see whether the position of the value being replaced is odd or even so we know which way to go.
            // Then we check to see which batch of symbols (1-length or 2-length) we are using.
            // This lets us know where to start counting from.
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            string result = string.Empty;
            for (int i = 0; i < key.Length; i++)
            {
                // this loop is both forwards for encryption and backwards for decryption

                // because we are using substitution symbols we don't want to multiply or divide; we want to (add) or (subtract) depending on encrypt or decrypt
                result += SymbolToNumber(key.Substring(i, 1), i).ToString(CultureInfo.InvariantCulture);
            }

            return result;
        }

        private static bool IsEncryptedKeyValid(string encryptedKey)
        {
            if (string.IsNullOrEmpty(encryptedKey))
            {
                return false;
            }

            for (int i = 0; i < encryptedKey.Length; i++)
            {
                if (!IsSymbolValid(encryptedKey.Substring(i, 1), i))
                {
                    return false;
                }
            }

            return true;
        }

        internal static long ComputeCheckSum(string value, bool useAlternateModValue)
        {
            int result = 0;
            for (int i = 0; i < value.Length; i++)
            {
                result += Convert.ToInt32(value[i]) - Convert.ToInt32('0');    // '48' is the ASCII value for ZERO ('0')
            }

            result = (result + 19) * 17;
            result = useAlternateModValue
                ? result % AlternateChecksumModValue
                : result % ChecksumModValue;

            return result;
        }

        private static bool IsSymbolValid(string symbol, long symPos)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return false;
            }

            return !IsEven(symPos)
                ? EncodingSymbolsOdd.IndexOf(symbol, StringComparison.Ordinal) + 1 > 0
                : EncodingSymbolsEven.IndexOf(symbol, StringComparison.Ordinal) + 1 > 0;
        }

        private static long SymbolToNumber(string symbol, long symPos)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return -1;
            }

            return IsEven(symPos)
                ? EncodingSymbolsEven.IndexOf(symbol, StringComparison.Ordinal)
                : EncodingSymbolsOdd.IndexOf(symbol, StringComparison.Ordinal);
        }

        private static string NumberToSymbol(int number, int numPos, bool invert)
        {
            string evenSymbols = invert ? ReversedEncodingSymbolsEven : EncodingSymbolsEven;
            string oddSymbols = invert ? ReversedEncodingSymbolsOdd : EncodingSymbolsOdd;

            number = Math.Min(Math.Max(0, number), 9);
            return !IsEven(numPos)
                ? oddSymbols.Substring(number, 1)
                : evenSymbols.Substring(number, 1);
        }

        private static bool IsEven(long number)
        {
            return (number & 1) != 0;
        }

        private string GetRegistryTableKeyValue(string keyName)
        {
            return WorkstationDataManager.Instance().GetWorkstationRegistryObject(keyName, null).ToString();
        }

        private void SetRegistryTableKeyValue(string keyName, string keyValue)
        {
            WorkstationDataManager.Instance().SetWorkstationRegistryObject(keyName, keyValue);
        }
    }
}
