/*
 * Exposes the watch-list manager to COM clients. ExecuteWatchListCheck, AreSettingsConfigured and
 * ShowConfigurationUi forward to the manager singleton. The other members read a configuration
 * that InitializeWatchListConfiguration parses into _configuration, so that call has to come
 * first. Every method catches all exceptions, passes them to HandleException and returns a
 * fallback such as false, -1 or an empty string. A getter called before initialization therefore
 * returns its fallback instead of throwing to the host.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.WatchListManager.Configuration;
using Dalladex.WatchListManager.Manager;

namespace Dalladex.WatchListManager.Connector
{
    [Guid("92FCFA0E-F4DD-4d9b-A97F-7EB60055C30E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class WatchListConnector : IWatchListConnector
    {
        #region IWatchListConnector Members

        /// <summary>
        /// Null until InitializeWatchListConfiguration runs, and replaced by a new object on each
        /// call to it; every getter below reads it.
        /// </summary>
        private WatchListConfiguration _configuration;

        public bool ExecuteWatchListCheck(string configurationXml, string recordDataXml, bool useRelaxedCheck, bool showMatchingRecords, out string resultXml)
        {
            try
            {
                return Manager.WatchListManager.Instance.ExecuteWatchListCheck(configurationXml, recordDataXml, useRelaxedCheck, showMatchingRecords, out resultXml);
            }
            catch (Exception exception)
            {
                // C# requires the out parameter to be set on every path. Here an empty string
                // together with false tells the host that the check failed.
                resultXml = string.Empty;
                exception.HandleException();

                return false;
            }
            

        }

        public bool AreSettingsConfigured(string configurationXml)
        {
            try
            {
                return Manager.WatchListManager.Instance.AreSettingsConfigured(configurationXml);
            }
            catch (Exception exception)
            {
                exception.HandleException();

                return false;
            }
        }

        public bool ShowConfigurationUi(ref string configurationXml, string cardSourcePropertiesXml)
        {
            try
            {
                return Manager.WatchListManager.Instance.ShowConfigurationUi(ref configurationXml, cardSourcePropertiesXml);
            }
            catch (Exception exception)
            {

                exception.HandleException();

                return false;
            }

        }

        public void InitializeWatchListConfiguration(string configruationXml)
        {

            try
            {
                // The new object is assigned before ReadXml runs, so if parsing throws,
                // _configuration still holds this object with whatever ReadXml had set by then.
                _configuration = new WatchListConfiguration();
                _configuration.ReadXml(configruationXml);

            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        public bool IsWatchListDatabaseEnabled()
        {
            try
            {
                // When the database watch list is switched off, the method returns false without
                // touching the connection settings.
                if(!_configuration.CheckDatabaseWatchList)
                {
                    return false;
                }
                return _configuration.DatabaseWatchListSetup.AreConnectionSettingsConfigured();
            }
            catch (Exception exception)
            {
                exception.HandleException();

                return false;
            }
        }

        public int GetWatchListDatabaseType()
        {
            try
            {
             // Returns the enum value cast to int. A -1 from the catch block means the lookup
             // threw, for example because no configuration was loaded.
             return (int)_configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.DatabaseType;
            }
            catch (Exception exception)
            {
                exception.HandleException();

               return -1;
            }
        }

        public string GetWatchListDatabaseConnectionString()
        {
            string connString;
            try
            {
                // This getter returns empty when the database check is off. The type, user id,
                // password and table-name getters do not test this flag.
                if(!_configuration.CheckDatabaseWatchList)
                {
                    return string.Empty;
                    
                }
                var dbType = _configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.DatabaseType;
                // For the five listed types the host gets only DataSource. For MsSqlServer that is
                // the DataSource value alone, not a full connection string. Every other type gets
                // the string built by GetConnectionString.
                switch (dbType)
                {
                    case Dalladex.Database.DatabaseType.MsSqlServer:
                    case Dalladex.Database.DatabaseType.Oracle:
                    case Dalladex.Database.DatabaseType.MsAccess:
                    case Dalladex.Database.DatabaseType.OleDbUdlFile:
                    case Dalladex.Database.DatabaseType.OdbcNamedDsn:
                        connString = _configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.DataSource;
                        break;
                    default:
                        connString = _configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.GetConnectionString();
                        break;
                }

                return connString;
                
            }
            catch (Exception exception)
            {
                exception.HandleException();

                return String.Empty;
            }

        }

        public string GetWathcListDatabaseUserId()
        {
            try
            {
                // The value is passed through SyneRa.Encryption.EncryptString before it goes to the
                // host. An empty return means the lookup threw, not that the value was blank.
                return SyneRa.Encryption.EncryptString(_configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.UserId);
               
            }
            catch (Exception exception)
            {
                exception.HandleException();

               return string.Empty;
            }
        }

        public string GetWatchListDatabasePassword()
        {
            try
            {
                // The password goes through the same EncryptString call as the user id, and an
                // empty return again means the lookup threw.
                return SyneRa.Encryption.EncryptString(_configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.DatabaseConnectionInfo.Password);

            }
            catch (Exception exception)
            {
                exception.HandleException();

               return string.Empty;
            }
        }

        public string GetWatchListDatabaseTableName()
        {
            try
            {
               // This returns the configured table name whether or not the database watch list is
               // enabled.
               return _configuration.DatabaseWatchListSetup.ConnectionSettings.WatchListDatabaseSettings.TableInfo.TableName;
            }
            catch (Exception exception)
            {
                exception.HandleException();

               return string.Empty;
            }
        }

        public bool ShowMatchesInKiosk()
        {
            try
            {
                // Reads the kiosk flag from the stored configuration, so this also returns false
                // if InitializeWatchListConfiguration was never called.
                return _configuration.ShowMatchesInKioskMode;
            }
            catch (Exception exception)
            {
                exception.HandleException();

                return false;
            }
        }

        #endregion
    }
}
