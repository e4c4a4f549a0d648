/*
 * Constant file names for the device: a local data file path, an app config file, and two SQLite
 * database files that other classes can read.
 */
namespace Dalladex.MobileSync.Services {
    public class MobileSyncAppSettings {
        private const string LocalApplicationDataFilePath = "Application Data\\dalladexLocalApplicationData.dat";
        private const bool LocalDataPassword = true;

        private const string DeviceAppConfigName = "App.config";
        /// <summary>
        /// Public const values are compiled into the code that uses them, so changing one means
        /// rebuilding that code.
        /// </summary>
        public const string DeviceVeldaVioDatabaseName = "mobile-veldavio.sqlite";
        public const string DeviceCustomerDatabaseName = "mobile-customer.sqlite";
    } // end class MobileSyncAppSettings
} // end namespace Dalladex.MobileSync.Services
