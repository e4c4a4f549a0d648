/*
 * Bundles the state of one transfer: each side's provider name, connection string, factory and
 * connection, the table, identity column, row and column in hand, and the mapping.
 */
using System.Data;
using System.Data.Common;

namespace Dalladex.Database.DataTransfer
{
    public class DataTransferInfo
    {
        public string SourceProviderName { get; set; }
        public string SourceConnectionString { get; set; }
        public DbProviderFactory SourceFactory { get; set; }
        public DbConnection SourceConnection { get; set; }

        /// <summary>
        /// Nothing here sets the current-position members; the caller must keep them in step as it
        /// moves between tables and rows.
        /// </summary>
        public string CurrentSourceTableName { get; set; }
        public string CurrentSourceTableIdentityName { get; set; }
        public DataRow SourceDataRow { get; set; }
        public DataColumn SourceDataColumn { get; set; }

        public string DestinationProviderName { get; set; }
        public string DestinationConnectionString { get; set; }
        public DbProviderFactory DestinationFactory { get; set; }
        public DbConnection DestinationConnection { get; set; }

        public string CurrentDestinationTableName { get; set; }
        public string CurrentDestinationTableIdentityName { get; set; }
        public DataRow DestinationDataRow { get; set; }
        public DataColumn DestinationDataColumn { get; set; }

        public DataMappingInfo DataMappingInfo;

        #region Constructors

        /// <summary>
        /// Only the mapping is created, so connections, factories and strings start null.
        /// </summary>
        public DataTransferInfo()
        {
            this.DataMappingInfo = new DataMappingInfo();
        }

        #endregion
    }
}
