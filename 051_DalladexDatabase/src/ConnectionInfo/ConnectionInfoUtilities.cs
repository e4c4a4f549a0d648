/*
 * Turns two serialized database addresses into a DatabaseConnectionInfo: a company-address XML
 * document, and a session string whose Address tag is read as text. Each parser gets the concrete
 * type from DalladexDatabaseFactory, puts the location in DataSource or CustomConnectionString
 * depending on the type, and sets the credentials. Each then ends with
 * FixVb6DatabaseConnectionInfo, which has to run last because it overwrites DataSource and
 * DatabaseName for some types.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Database.ConnectionInfo
{
    public static class ConnectionInfoUtilities
    {
        /// <summary>
        /// Returns null for null input or an unrecognized type, and malformed XML makes LoadXml
        /// throw. The result is flagged IsVeldaVio whatever its type.
        /// </summary>
        public static DatabaseConnectionInfo ParseVeldaVioCompanyAddress(string companyAddressXml)
        {
            if (companyAddressXml == null)
                return null;

            var companyAddressDoc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            companyAddressDoc.XmlResolver = null;
            companyAddressDoc.LoadXml(companyAddressXml);
            var addressNode = companyAddressDoc.DocumentElement;

            var databaseType = DalladexDatabaseFactory.ConvertAddressDbTypeToJdoDatabaseType(XmlUtilities.GetNodeValue(addressNode, "DatabaseType"));

            if (databaseType == DatabaseType.Unknown)
                return null;

            var databaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(databaseType);
            databaseConnectionInfo.IsVeldaVio = true;

            // Any other type leaves both DataSource and CustomConnectionString unset.
            switch (databaseType)
            {
                case DatabaseType.VeldaVio:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OdbcNamedDsn:
                case DatabaseType.OleDbUdlFile:
                case DatabaseType.JltFile:
                case DatabaseType.MySql:
                    databaseConnectionInfo.DataSource = XmlUtilities.GetNodeValue(addressNode, "Location");
                    break;
                case DatabaseType.OleDbConnectionString:
                    databaseConnectionInfo.CustomConnectionString = XmlUtilities.GetNodeValue(addressNode, "Location");
                    break;
            }

            databaseConnectionInfo.DatabaseName = XmlUtilities.GetNodeValue(addressNode, "Database");
            databaseConnectionInfo.UserId = XmlUtilities.GetNodeValue(addressNode, "Login");
            databaseConnectionInfo.Password = Encryption.DecryptString(XmlUtilities.GetNodeValue(addressNode, "Password"));

            FixVb6DatabaseConnectionInfo(databaseConnectionInfo);

            return databaseConnectionInfo;
        }

        /// <summary>
        /// Returns null when the Address tag is missing or empty. DBType is cast straight to
        /// DatabaseType, so a non-numeric value makes Convert.ToInt32 throw. IsVeldaVio is not set
        /// here.
        /// </summary>
        public static DatabaseConnectionInfo ParseJdoSessionXml(string jdoSessionXml)
        {
            var jdoAddressXml = StringHelper.ReadTagValue(jdoSessionXml, "Address");
            if (string.IsNullOrEmpty(jdoAddressXml))
                return null;

            var jdoDatabaseType = (DatabaseType)Convert.ToInt32(StringHelper.ReadTagValue(jdoAddressXml, "DBType"));
            var databaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(jdoDatabaseType);
            var jdoSessionConnectionSettings = StringHelper.ReadTagValue(jdoAddressXml, "ConnectionSettings");

            switch (jdoDatabaseType)
            {
                case DatabaseType.SampleDatabase:
                case DatabaseType.MsAccess:
                case DatabaseType.Excel:
                case DatabaseType.TextFile:
                case DatabaseType.OdbcDsnFile:
                case DatabaseType.OdbcNamedDsn:
                case DatabaseType.OleDbUdlFile:
                    databaseConnectionInfo.DataSource = jdoSessionConnectionSettings;
                    break;
                case DatabaseType.VeldaVio:
                    // Leave everything in databaseConnectionInfo as default value
                    break;
                // Any type not named above treats ConnectionSettings as a complete connection
                // string, which GetConnectionString then prefers over a built one.
                default:
                    databaseConnectionInfo.CustomConnectionString = jdoSessionConnectionSettings;
                    break;
            }

            // These are set for every type, VeldaVio included, and overwrite any defaults the
            // created object carried.
            databaseConnectionInfo.UserId = GetUserId(jdoAddressXml);
            databaseConnectionInfo.Password = GetPassword(jdoAddressXml);

            FixVb6DatabaseConnectionInfo(databaseConnectionInfo);

            return databaseConnectionInfo;
        }

        #region "Private methods"

        /// <summary>
        /// Prefers the decrypted UserIdEnc value and falls back to the plain UserId tag when
        /// decryption yields null or empty.
        /// </summary>
        private static string GetUserId(string jdoAddressXml)
        {
            var userId = Encryption.DecryptString(StringHelper.ReadTagValue(jdoAddressXml, "UserIdEnc"));
            if (string.IsNullOrEmpty(userId))
                userId = StringHelper.ReadTagValue(jdoAddressXml, "UserId");
            return userId;
        }

        private static string GetPassword(string jdoAddressXml)
        {
            var password = Encryption.DecryptString(StringHelper.ReadTagValue(jdoAddressXml, "UserPasswordEnc"));
            if (string.IsNullOrEmpty(password))
                password = StringHelper.ReadTagValue(jdoAddressXml, "UserPassword");
            return password;
        }

        /// <summary>
        /// Only two types change. SampleDatabase is pointed at the sample database file path
        /// whatever was parsed. VeldaVio gets the \DALLADEX suffix and the fixed name Dalladex, so
        /// "SRV01" becomes "SRV01\DALLADEX". An empty DataSource stays empty rather than becoming a
        /// bare suffix.
        /// </summary>
        private static void FixVb6DatabaseConnectionInfo(DatabaseConnectionInfo databaseConnectionInfo)
        {
            switch (databaseConnectionInfo.DatabaseType)
            {
                case DatabaseType.SampleDatabase:
                    databaseConnectionInfo.DataSource = AppFolderPaths.GetSampleDatabaseFilePath();
                    break;
                case DatabaseType.VeldaVio:
                    if (!string.IsNullOrEmpty(databaseConnectionInfo.DataSource))
                        databaseConnectionInfo.DataSource += "\\DALLADEX";
                    databaseConnectionInfo.DatabaseName = "Dalladex";
                    break;
            }
        }

        #endregion
    }
}
