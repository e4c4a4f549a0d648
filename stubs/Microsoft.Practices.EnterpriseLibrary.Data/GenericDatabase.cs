// Stands in for Microsoft.Practices.EnterpriseLibrary.Data.GenericDatabase (Enterprise Library 5 Data Access Block): a database of any ADO.NET provider.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }
    }
}
