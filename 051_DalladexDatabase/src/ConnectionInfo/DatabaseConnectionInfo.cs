using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Dalladex.Database.ConnectionInfo
{
    /// <summary>
    /// Base for all connection settings: holds the shared fields, saves and reads them as XML,
    /// compares them, and builds the Enterprise Library database object.
    /// </summary>
    public abstract class DatabaseConnectionInfo : DalladexBaseClass<DatabaseConnectionInfo>, IEquatable<DatabaseConnectionInfo>
    {
        public abstract DatabaseType DatabaseType { get; }
        public abstract bool IsFileSelectionSupported();
        public abstract bool IsDatabaseSelectionSupported();
        public abstract bool IsLoginIdSupported();
        public abstract bool IsPasswordSupported();
        protected abstract string BuildConnectionString();

        #region Properties

        public virtual bool IsVeldaVio { get; set; }
        public virtual string DataSource { get; set; }
        public string DatabaseName { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public string ProviderName { get; set; }
        public string CustomConnectionString { get; set; }
        protected virtual string ConnectionStringUserToken => "UID";
        protected virtual string ConnectionStringPasswordToken => "PWD";
        protected bool IncludeServerAndInstanceName { get; set; }

        #endregion

        /// <summary>
        /// Element names must match the ones used by WriteXml; unknown elements are skipped without
        /// error.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "IsVeldaVio":
                    IsVeldaVio = reader.ReadBool(true);
                    break;
                case "DataSource":
                    DataSource = reader.ReadString();
                    break;
                case "DatabaseName":
                    DatabaseName = reader.ReadString();
                    break;
                case "UserId":
                    UserId = reader.ReadString();
                    break;
                case "Password":
                    Password = reader.ReadString();
                    break;
                case "ProviderName":
                    ProviderName = reader.ReadString();
                    break;
                case "CustomConnectionString":
                    CustomConnectionString = reader.ReadString();
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("IsVeldaVio", IsVeldaVio);
            xmlClassWriter.WriteString("DataSource", DataSource);
            xmlClassWriter.WriteString("DatabaseName", DatabaseName);
            xmlClassWriter.WriteString("UserId", UserId);
            // The password is written exactly as held in memory, with no change by this method.
            xmlClassWriter.WriteString("Password", Password);
            xmlClassWriter.WriteString("ProviderName", ProviderName);
            xmlClassWriter.WriteString("CustomConnectionString", CustomConnectionString);
        }

        #region "IEquatable"

        /// <summary>
        /// Support of IEquatable
        /// </summary>
        /// <param name="other"></param>
        /// <returns>true if equal, false otherwise</returns>
        public virtual bool Equals(DatabaseConnectionInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All stored fields must match exactly, with case-sensitive string comparison; null
            // and empty strings count as different.
            return (DatabaseType == other.DatabaseType &&
                    string.Equals(DataSource, other.DataSource) &&
                    string.Equals(DatabaseName, other.DatabaseName) &&
                    string.Equals(UserId, other.UserId) &&
                    string.Equals(Password, other.Password) &&
                    string.Equals(ProviderName, other.ProviderName) &&
                    string.Equals(CustomConnectionString, other.CustomConnectionString) &&
                    IsVeldaVio == other.IsVeldaVio);
        }
        #endregion

        /// <summary>
        /// A non-empty custom string is returned unchanged and overrides every built value.
        /// </summary>
        public virtual string GetConnectionString()
        {
            return string.IsNullOrEmpty(CustomConnectionString) ? BuildConnectionString() : CustomConnectionString;
        }

        /// <summary>
        /// Calls the server, if applicable, to get a list of known database names.
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetDatabaseNames()
        {
            return new List<string>();
        }

        public virtual string GetDatabaseNameForDisplay()
        {
            string connectionString = GetConnectionString();
            return GetConnectionStringForDisplay(connectionString);
        }

        public string GetCustomConnectionStringForDisplay()
        {
            return GetConnectionStringForDisplay(CustomConnectionString);
        }

        /// <summary>
        /// Server connections always show a fixed label, so their address and credentials never
        /// reach the screen.
        /// </summary>
        private string GetConnectionStringForDisplay(string connectionString)
        {
            return IsVeldaVio ? "Dalladex Server" : CleanConnectionStringForDisplay(connectionString);
        }

        /// <summary>
        /// Removes any sensitive information from a database connection string prior to using it for display or reporting errors.
        /// </summary>
        /// <param name="connectionString">The original database connection string</param>
        /// <returns>A connection string without the credentials that can be used for displays and error messages</returns>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities",
            Justification = "This replace only deletes sensitive information")]
        public static string CleanConnectionStringForDisplay(string connectionString)
        {
            // Used for display and error messages; any failure yields an empty string rather than
            // an exception.
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                    return string.Empty;

                var cleanConnectionString = connectionString;
                // Make sure connection string ends with a semi-colon so that the substring will only grab the credentials
                if (!connectionString.Substring(connectionString.Length - 1).Equals(";"))
                    cleanConnectionString += ";";

                // Matching ignores letter case and spacing around the key and '='; each
                // pattern needs a non-empty value.
                cleanConnectionString = Regex.Replace(cleanConnectionString, @"User\s*ID\s*=[^;]+;", string.Empty, RegexOptions.IgnoreCase);
                cleanConnectionString = Regex.Replace(cleanConnectionString, @"Password\s*=[^;]+;", string.Empty, RegexOptions.IgnoreCase);
                cleanConnectionString = Regex.Replace(cleanConnectionString, @"UID\s*=[^;]+;", string.Empty, RegexOptions.IgnoreCase);
                cleanConnectionString = Regex.Replace(cleanConnectionString, @"PWD\s*=[^;]+;", string.Empty, RegexOptions.IgnoreCase);
                cleanConnectionString = Regex.Replace(cleanConnectionString, "uid=[^;]+;", string.Empty);
                cleanConnectionString = Regex.Replace(cleanConnectionString, "pwd=[^;]+;", string.Empty);
                return cleanConnectionString;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return string.Empty;
            }
        }


        public List<string> SearchForDatabaseServers()
        {
            return DalladexDatabaseFactory.SearchForDatabaseServers(ProviderName, IncludeServerAndInstanceName);
        }

        /// <summary>
        /// This function is used to create a named Database Object already
        /// associated with the Connection Information set as a particular user.
        /// In any other Situation it should just return the Current Database in 
        /// the UI Thread that is being initiated.
        /// </summary>
        /// <returns>A valid Enterprise Library Database Object</returns>
        public Microsoft.Practices.EnterpriseLibrary.Data.Database CreateDatabase()
        {
            // Declared outside the try block so the catch block can report which factory and
            // connection string were used.
            DbProviderFactory factory = null;
            var connectionString = string.Empty;
            try
            {
                connectionString = GetConnectionString();

                // For an Oracle connection, we need to use the Oracle provider so that the connection string is parsed correctly by the enterprise library.
                if (DatabaseType == DatabaseType.Oracle)
                    return new OracleDatabase(connectionString);

                if (DatabaseType == DatabaseType.MsSqlServer)
                    return new SqlDatabase(connectionString); 

                // Use the GenericDatabase provider instead of the tightly coupled sql, oracle ones 
                // Need to provide the Invariant type because we are using generic database
                factory = DbProviderFactories.GetFactory(ProviderName);
                return new GenericDatabase(connectionString, factory);
            }
            catch (Exception ex)
            {
                ex.AddExtendedProperty("DatabaseType", DatabaseType.ToString());
                ex.AddExtendedProperty("ProviderName", ProviderName);
                ex.AddExtendedProperty("ConnectionString", DatabaseUtilities.HidePasswordInConnectionString(connectionString));
                ex.AddExtendedProperty("Factory", factory != null ? factory.ToString() : "null");
                // Rethrows only when the handler asks for it; otherwise callers receive null.
                if (ex.HandleException())
                    throw;
                return null;
            }
        }

        /// <summary>
        /// Keeps the key name the custom string used for its database, either "initial catalog" or
        /// "database", and replaces the value with DatabaseName when that is set, or else restores
        /// the original value.
        /// </summary>
        protected string GetCustomVeldaVioConnectionString(DbConnectionStringBuilder connectionStringBuilder)
        {
            if (connectionStringBuilder == null)
                return string.Empty;

            string databaseKeyName = "initial catalog";
            string initialCatalogFromCustomConnectionStringInJdoSession = string.Empty;
            if (connectionStringBuilder.Keys != null)
            {
                // Get DatabaseName information from the Connection String if it doesn't exist already of use it to build the new connection string with the right database name.
                foreach (var key in from object key in connectionStringBuilder.Keys where key.ToString().ToLower() == "initial catalog" || key.ToString().ToLower() == "database" select key)
                {
                    databaseKeyName = key.ToString();
                    initialCatalogFromCustomConnectionStringInJdoSession = connectionStringBuilder[databaseKeyName].ToString();
                    connectionStringBuilder.Remove(databaseKeyName);
                    break;
                }
            }

            if (!string.IsNullOrEmpty(DatabaseName))
            {
                connectionStringBuilder.Add(databaseKeyName, DatabaseName);
            }
            else if (!string.IsNullOrEmpty(initialCatalogFromCustomConnectionStringInJdoSession))
            {
                connectionStringBuilder.Add(databaseKeyName, initialCatalogFromCustomConnectionStringInJdoSession);
            }

            // Need to replace the Company credentials saved in the custom connection string with the Dalladex Server credentials.
            RemoveCredentialsFromConnectionString(connectionStringBuilder);
            AddCredentialsToConnectionString(connectionStringBuilder);
            return connectionStringBuilder.ToString();
        }

        protected static void RemoveCredentialsFromConnectionString(DbConnectionStringBuilder connectionStringBuilder)
        {
            if (connectionStringBuilder == null || connectionStringBuilder.Keys == null)
                return;

            // The keys are all gathered before any is removed, so removing them does not change
            // the collection while it is being walked.
            foreach (var key in from object key in connectionStringBuilder.Keys where key.ToString().ToLower() == "uid" || key.ToString().ToLower() == "pwd" || key.ToString().ToLower() == "user id" || key.ToString().ToLower() == "password" select key)
            {
                connectionStringBuilder.Remove(key.ToString());
            }
        }

        /// <summary>
        /// Empty values are skipped, so no blank credential keys are written; the key names come
        /// from the subclass token properties.
        /// </summary>
        protected void AddCredentialsToConnectionString(DbConnectionStringBuilder connectionStringBuilder)
        {
            if (connectionStringBuilder == null)
                return;

            if (!string.IsNullOrEmpty(UserId))
            {
                connectionStringBuilder.Add(ConnectionStringUserToken, UserId);
            }
            if (!string.IsNullOrEmpty(Password))
            {
                connectionStringBuilder.Add(ConnectionStringPasswordToken, Password);
            }
        }

        /// <summary>
        /// Gives the lower-cased text that subclasses search to find the underlying provider; it is
        /// never null.
        /// </summary>
        protected string GetProviderConnectionString()
        {
            return string.IsNullOrEmpty(CustomConnectionString) ? (DataSource ?? string.Empty).ToLower() : CustomConnectionString.ToLower();
        }
    }
}
