/*
 * Describes a Microsoft Access file connection. The file path lives in DataSource, an optional
 * database password is the only credential, and the OLE DB provider is chosen from the file
 * extension when the connection string is built. When a custom connection string is set, the
 * inherited GetConnectionString uses it instead.
 */
using System;
using System.Data.OleDb;
using System.IO;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Database.ConnectionInfo
{
    public class MsAccessConnectionInfo : DatabaseConnectionInfo
    {
        private const string MsAccessProviderName = "System.Data.Oledb";
        private const string MsAceProvider= "Microsoft.ACE.OLEDB.12.0";
        protected const string MsJetProvider="Microsoft.Jet.OLEDB.4.0";
        private const string MsJetFileExtension = ".accdb";
        private const string MsAccessPasswordKey = "Jet OLEDB:Database Password";
        public new const string XmlTagConst = "Dalladex.Database.ConnectionInfo.MsAccessConnectionInfo";

        public override string XmlTag => XmlTagConst;
        public override DatabaseType DatabaseType => DatabaseType.MsAccess;

        public MsAccessConnectionInfo()
        {
            ProviderName = MsAccessProviderName;
        }

        public override bool IsFileSelectionSupported() { return true; }

        public override bool IsDatabaseSelectionSupported() { return false; }

        public override bool IsLoginIdSupported() { return false; }

        public override bool IsPasswordSupported() { return true; }

        #region "Overridden methods (from DatabaseConnectionInfo)"

        /// <summary>
        /// If anything in the expression throws, the exception is passed to HandleException and an
        /// empty string is returned.
        /// </summary>
        public override string GetDatabaseNameForDisplay()
        {
            try
            {
                // Shows the custom string with its password entries removed, or the file path.
                return IsVeldaVio ? "Dalladex Server" : !string.IsNullOrEmpty(CustomConnectionString) ? DatabaseUtilities.RemovePasswordFromConnectionString(CustomConnectionString) : DataSource;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns empty when DataSource is null, since Path.GetExtension then returns null.
        /// </summary>
        protected override string BuildConnectionString()
        {
            var connectionStringBuilder = new OleDbConnectionStringBuilder();

            var extension = Path.GetExtension(DataSource);
            if (extension == null)
            {
                return string.Empty;
            }

            // Only a .accdb extension, in any letter case, selects the ACE provider.
            // "C:\data\shop.accdb" gets Microsoft.ACE.OLEDB.12.0, while ".mdb" or no extension
            // gets Microsoft.Jet.OLEDB.4.0.
            connectionStringBuilder.Provider = extension.Equals(MsJetFileExtension, StringComparison.OrdinalIgnoreCase) ? MsAceProvider : MsJetProvider;
            connectionStringBuilder.DataSource = DataSource;
            if (!string.IsNullOrEmpty(Password))
            {
                // The Access password goes under the provider-specific Jet OLEDB key, and UserId
                // is never written.
                connectionStringBuilder.Add(MsAccessPasswordKey, Password);
            }

            return connectionStringBuilder.ToString();
        }

        #endregion
    }
}
