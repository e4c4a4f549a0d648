// Stands in for Microsoft.Practices.EnterpriseLibrary.Data.Database (Enterprise Library 5 Data Access Block): hands each call on to the ADO.NET provider factory.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// A database reached through an ADO.NET provider factory and a connection string.
    /// </summary>
    public abstract class Database
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _dbProviderFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            _connectionString = connectionString;
            _dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString
        {
            get { return _connectionString; }
        }

        /// <summary>
        /// The connection string with its user and password entries taken out.
        /// </summary>
        public string ConnectionStringWithoutCredentials
        {
            get
            {
                var builder = _dbProviderFactory.CreateConnectionStringBuilder() ?? new DbConnectionStringBuilder();
                builder.ConnectionString = _connectionString;
                foreach (var key in new[] { "user id", "uid", "user", "username", "password", "pwd" })
                    builder.Remove(key);
                return builder.ConnectionString;
            }
        }

        public DbProviderFactory DbProviderFactory
        {
            get { return _dbProviderFactory; }
        }

        /// <summary>
        /// A new, closed connection to the database.
        /// </summary>
        public virtual DbConnection CreateConnection()
        {
            var connection = _dbProviderFactory.CreateConnection();
            connection.ConnectionString = _connectionString;
            return connection;
        }

        /// <summary>
        /// A new data adapter of the provider.
        /// </summary>
        public DbDataAdapter GetDataAdapter()
        {
            return _dbProviderFactory.CreateDataAdapter();
        }

        /// <summary>
        /// Runs the command and returns the number of rows it changed.
        /// </summary>
        public virtual int ExecuteNonQuery(DbCommand command)
        {
            using (var connection = OpenConnectionFor(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the command and returns its result sets, filled by the provider's data adapter.
        /// </summary>
        public virtual DataSet ExecuteDataSet(DbCommand command)
        {
            using (var connection = OpenConnectionFor(command))
            {
                var dataSet = new DataSet();
                using (var adapter = GetDataAdapter())
                {
                    adapter.SelectCommand = command;
                    adapter.Fill(dataSet);
                }
                return dataSet;
            }
        }

        /// <summary>
        /// A command that already holds an open connection runs on it (and within its
        /// transaction); any other command gets a new open connection, closed when the call ends.
        /// </summary>
        private IDisposable OpenConnectionFor(DbCommand command)
        {
            if (command.Connection != null && command.Connection.State == ConnectionState.Open)
                return null;

            var connection = CreateConnection();
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }
}
