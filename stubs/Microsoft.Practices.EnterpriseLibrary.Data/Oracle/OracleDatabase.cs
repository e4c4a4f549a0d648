// Stands in for Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase (Enterprise Library 5 Data Access Block): a database reached through System.Data.OracleClient.
using System.Data.OracleClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Oracle
{
    public class OracleDatabase : Database
    {
        public OracleDatabase(string connectionString)
            : base(connectionString, OracleClientFactory.Instance)
        {
        }
    }
}
