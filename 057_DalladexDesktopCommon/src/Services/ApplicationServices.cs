namespace Dalladex.Desktop.Common.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.Sql;
    using System.Globalization;
    using System.Linq;
    using SyneRa;
    using SyneRa.Exceptions;
    using SyneRa.SystemInfo;
    using Dalladex.CustomerData;
    using Dalladex.Database;
    using Dalladex.Database.ConnectionInfo;
    using Dalladex.VeldaVio;
    using Dalladex.VeldaVio.Models;
    using Dalladex.LocalApplicationData;

    /// <summary>
    ///     Singleton class that provides some application specific services.
    /// </summary>
    public class ApplicationServices
    {
        private static readonly Object LockObject = new Object();
        private static ApplicationServices _instance;

        /// <summary>
        /// Callers must allow for null. If creation raises an OleDbException that HandleException
        /// does not rethrow, null is returned, and the next call tries creation again.
        /// </summary>
        public static ApplicationServices Instance()
        {
            try
            {
                CreateInstance();
            }
            catch (OleDbException exception)
            {
                _instance = null;
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return _instance;
        }

        private static void CreateInstance()
        {
            // The null check sits inside the lock, so concurrent first calls build only one
            // instance.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new ApplicationServices();
                }
            }
        }

        private ApplicationServices()
        {
            // Connection info is loaded once here. Later changes need
            // ReloadVeldaVioConnectionInfo.
            LoadVeldaVioConnectionInfo();
        }

        public static string GetDesktopProductNameForDisplay()
        {
            return InstallInfo.GetProductDisplayName(WorkstationDataManager.Instance().SelectedDesktopProduct);
        }

        /// <summary>
        ///     Get selected desktop product.
        /// </summary>
        /// <returns>product</returns>
        public static Product GetDesktopProduct()
        {
            try
            {
                return WorkstationDataManager.Instance().SelectedDesktopProduct;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            // Product.None is returned only after a handled exception.
            return Product.Unknown;
        }

        /// <summary>
        /// Determine if the desktop product selected from the in the Workstation Task-Settings
        /// is a product that is currently installed...
        /// The user could have changed the workstation configuration file and chosen a product
        /// that is no longer installed...
        /// </summary>
        /// <returns>Value indicating whether the desktop product is installed or not</returns>
        public static bool IsDesktopProductValid()
        {
            try
            {
                var selectedDesktopProduct = WorkstationDataManager.Instance().SelectedDesktopProduct;
                // None means no product is chosen, so the install check is skipped.
                if (selectedDesktopProduct == Product.Unknown)
                {
                    return false;
                }
                return InstalledProductsServices.Instance().IsProductInstalled(selectedDesktopProduct);
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        ///     Gets current location id.
        /// </summary>
        /// <returns>location id</returns>
        public static int GetWorkstationLocation()
        {
            // Returns 0 when no location is stored, so an unset location and id 0 look the same.
            return LocalApplicationDataManager.Instance().GetWorkstationOptions().LocationId ?? 0;
        }

        /// <summary>
        ///     Handles logging into Dalladex Server.
        /// </summary>
        /// <param name="userName">user's name</param>
        /// <param name="password">user's password</param>
        /// <returns>value indicating success</returns>
        public bool LogInToVeldaVio(string userName, string password)
        {
            return VeldaVioDataManager.Instance().Login(userName, password);
        }

        /// <summary>
        ///     Handles selecting the workstation's card source.
        /// </summary>
        /// <param name="cardSourceId">card source id</param>
        /// <returns>value indicating success</returns>
        public bool LoadCardSource(int cardSourceId)
        {
            return VeldaVioDataManager.Instance().LoadCardSource(cardSourceId);
        }

        /// <summary>
        /// Get the Database Connection Info of the linked Dalladex Server group tables.
        /// </summary>
        /// <returns></returns>
        public static DatabaseConnectionInfo GetLinkedDalladexGroupTablesConnectionInfo()
        {
            return CustomerDataManager.GetVeldaVioGroupTablesConnectionInfo();
        }

        /// <summary>
        ///     Reload Dalladex Server connection info.
        /// </summary>
        public static void ReloadVeldaVioConnectionInfo()
        {
            // Does nothing before the singleton exists. Creating it would load the info anyway.
            if (_instance == null)
            {
                return;
            }
            Instance().LoadVeldaVioConnectionInfo();
        }

        /// <summary>
        ///     Get Dalladex Server location.
        /// </summary>
        /// <returns>location</returns>
        public static string GetVeldaVioLocation()
        {
            try
            {
                return VeldaVioDataManager.Instance().ConnectionInfo.DataSource;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return string.Empty;
        }

        /// <summary>
        ///     Gets the selected Dalladex Server database type.
        /// </summary>
        /// <returns>database type</returns>
        public static DatabaseType GetVeldaVioDatabaseType()
        {
            try
            {
                return VeldaVioDataManager.Instance().ConnectionInfo.DatabaseType;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return DatabaseType.Unknown;
        }

        /// <summary>
        /// Gets all id/name combinations of the locations in Dalladex Server.
        /// </summary>
        /// <returns>list of locations or null if an exception was thrown</returns>
        public static Dictionary<int, string> GetLocations()
        {
            try
            {
                return VeldaVioDataManager.Instance().GetIdNameDictionary<LocationTable, Location>();
            }
            //Linked to EntityFramework Errors: System.Data.EntityCommandExecutionException & System.Data.EntityException
            catch (System.Data.EntityCommandExecutionException)
            {
                throw;
            }
            catch (System.Data.EntityException)
            {
                throw;
            }
            catch(Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets all id/name combinations of the card sources in Dalladex Server.
        /// </summary>
        /// <returns>list of card sources or null if an exception was thrown</returns>
        public static Dictionary<int, string> GetCardSources()
        {
            try
            {
                return VeldaVioDataManager.Instance().GetIdNameDictionary<CardSourceTable, VeldaVio.Models.CardSource>();
            }
            //Linked to EntityFramework Errors: System.Data.EntityCommandExecutionException & System.Data.EntityException
            catch (System.Data.EntityCommandExecutionException)
            {
                throw;
            }
            catch (System.Data.EntityException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }
            }
            return null;
        }
        #region IVeldaVioManager methods
        /// <summary>
        ///     Load Dalladex Server connection info from local application database.
        /// </summary>
        private void LoadVeldaVioConnectionInfo()
        {
            try
            {
                var veldaVioDataManager = VeldaVioDataManager.Instance();
                // Cleared first so that a failed load leaves no connection info from an earlier
                // load. On failure ConnectionInfo stays null.
                veldaVioDataManager.ConnectionInfo = null;
                var localApplicationDataManager = LocalApplicationDataManager.Instance();
                if (!localApplicationDataManager.Load())
                {
                    // ERROR loading local application data
                    // user will not be able to connect to
                    // Dalladex Server
                    return;
                }
                var databaseConnectionInfo = localApplicationDataManager.GetVeldaVioConnectionInfo();
                if (databaseConnectionInfo == null)
                {
                    // ERROR retrieving Dalladex Server database connection info from
                    // local application database.
                    // user will not be able to connect to
                    // Dalladex Server.
                    return;
                }
                veldaVioDataManager.ConnectionInfo = databaseConnectionInfo;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
        }

        public string GetCustomerDatabaseTableName()
        {
            try
            {
                var veldaVioDataManager = VeldaVioDataManager.Instance();
                // Empty when no card source is selected, and null after a handled exception.
                // Callers may get either.
                return veldaVioDataManager.SelectedCardSource == null
                           ? string.Empty
                           : veldaVioDataManager.SelectedCardSource.CustomerDatabaseSettings.TableInfo
                                 .TableName;
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
            }
            return null;
        }

        public List<string> GetCustomerDatabaseColumnNames(bool includeBlankEntry = false)
        {
            try
            {
                // Any failure here is swallowed after HandleException, whatever it returns, and an
                // empty list comes back.
                var columnNames = DalladexDatabaseFactory.GetSchemaColumnNames(
                    GetLinkedDalladexGroupTablesConnectionInfo(),
                    GetCustomerDatabaseTableName());
                if (includeBlankEntry)
                {
                    // Puts an empty choice at index 0, e.g. {"", "Id", "Name"}.
                    columnNames.Insert(0, "");
                }
                return columnNames;
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
            return new List<string>();
        }

        public bool DoesCustomerDatabaseColumnExist(string columnName)
        {
            // Null or empty names are never looked up.
            if (string.IsNullOrEmpty(columnName))
            {
                return false;
            }
            try
            {
                // Ordinal and case-insensitive, so "lastname" matches "LastName".
                return GetCustomerDatabaseColumnNames().Any(s => s.Equals(columnName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
            return false;
        }
        /// <summary>
        /// Searches for available instances of SQL Server on the network, sorted by name
        /// and filtered by the specified string
        /// </summary>
        /// <param name="instanceFilter">Only return instances that contain this string</param>
        /// <returns>List of servers</returns>
        public static List<string> GetServers(string instanceFilter)
        {
            DataTable table;
            try
            {
                // If enumeration fails, the empty table gives no rows and so an empty list.
                table = SqlDataSourceEnumerator.Instance.GetDataSources();
            }
            catch
            {
                table = new DataTable{Locale = CultureInfo.InvariantCulture};
            }
            var serverNames = new List<string>();

            var numRows = table.Rows.Count;
            for (var i = 0; i < numRows; i++)
            {
                var serverName = table.Rows[i]["ServerName"].ToString();
                var instanceName = table.Rows[i]["InstanceName"].ToString();

                // instanceFilter must not be null. An instance name containing a non-empty filter,
                // ignoring case, adds the server name alone. For example, filter "express" with
                // instance SQLEXPRESS on SRV1 adds "SRV1".
                if (instanceFilter.Length > 0 && instanceName.ToUpper().Contains(instanceFilter.ToUpper()))
                {
                    serverNames.Add(serverName);
                }
                else if (instanceName.Length == 0 && instanceFilter.Length == 0)
                {
                    serverNames.Add(serverName);
                }
                else if (instanceFilter.Length == 0)
                {
                    serverNames.Add(serverName + @"\" + instanceName);
                }
            }
            // Duplicates are kept. A server with two matching instances appears twice.
            serverNames.Sort();

            return serverNames;
        }
        #endregion
    }
}
