namespace Dalladex.Database.Extensions
{
    using System.Data.Common;

    public static class DbConnectionExtension
    {
        /// <summary>
        /// The connection's string with its password entries taken out, for error reports.
        /// </summary>
        public static string ConnectionStringWithoutPassword(this DbConnection connection)
        {
            return DatabaseUtilities.RemovePasswordFromConnectionString(connection.ConnectionString);
        }
    }
}
