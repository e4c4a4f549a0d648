/*
 * Wraps one SqlConnection. Open creates and opens it from an argument or ConnectString; GetRows,
 * AddRow and ExecuteScalar run commands on it; Close and Dispose release it. A failure is rethrown
 * only when HandleException says so. Otherwise it is written into the optional CommandResult given
 * to the constructor, and the method returns an empty array, 0, null or false. Static helpers
 * build connection strings and bracket SQL identifiers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.AccessControl.Base
{
    public class DatabaseAccess : IDisposable
    {
        /// <summary>
        /// Null until Open succeeds, and again after Close or a failed Open.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Used when Open is called without an argument.
        /// </summary>
        public string ConnectString { get; set; }

        /// <summary>
        /// Get the DB row(s) using the specified SQL text.
        /// </summary>
        /// <param name="commandText"></param>
        /// <returns></returns>
        public Dictionary<string, object>[] GetRows(string commandText)
        {
            // Comes back as an empty array when not connected, when the query yields no table or
            // no rows, and on a handled failure.
            var rows = new List<Dictionary<string, object>>();

            if (_connection == null)
            {
                DalladexFileLogger.Instance().Write("DBA::GetRows not connected", MessageType.Warning);
                return rows.ToArray();
            }

            try
            {
                var sqlCommand = new SqlCommand(commandText, _connection) { CommandTimeout = 30 };
                var dataAdapter = new SqlDataAdapter();
                dataAdapter.SelectCommand = sqlCommand;
                var dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                // Only the first result table is read, so extra result sets from a multi-statement
                // query are ignored; the query times out after 30 seconds.
                if (dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
                {
                    DalladexFileLogger.Instance().Write("DBA::GetRows empty", MessageType.Warning);
                    return rows.ToArray();
                }

                // Load dictionary
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    var row = new Dictionary<string, object>();

                    foreach (DataColumn column in dataSet.Tables[0].Columns)
                    {
                        // Keys are column names; a SQL NULL arrives as DBNull.Value, not null.
                        row[column.ColumnName] = dataRow[column];
                    }

                    rows.Add(row);
                }

                DalladexFileLogger.Instance().Write("DBA::GetRows got rows = " + rows.Count, MessageType.Info);
            }
            catch (Exception exception)
            {
                // When HandleException returns true the exception is rethrown; otherwise it is
                // recorded on the command result, if there is one, and the rows gathered so far
                // are returned.
                if (exception.HandleException()) { throw; }

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    _commandResult.ErrorMessage = exception.Message;
                }
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Add a row to a table, using a map of key/value pairs.
        /// </summary>
        /// <param name="table">The DB table.</param>
        /// <param name="mapRow">The map row.</param>
        /// <returns></returns>
        public int AddRow(string table, Dictionary<string, object> mapRow)
        {
            // Returns the number of rows inserted; 0 covers no connection, a handled failure and a
            // statement that inserted nothing alike.
            if (_connection == null)
            {
                DalladexFileLogger.Instance().Write("DBA::AddRow not connected", MessageType.Warning);
                return 0;
            }

            var strColumns = string.Empty;
            var strValues = string.Empty;
            var parameters = new List<SqlParameter>();

            foreach (var pair in mapRow)
            {
                // Columns and parameters are joined with commas. For {Name: "Ann", Badge: 7} this
                // gives "[Name],[Badge]" and "@p0,@p1". Values are sent as strings, and a null
                // or DBNull value as DBNull, so it inserts NULL.
                var value = string.IsNullOrEmpty(strColumns) ? string.Empty : ",";
                var parameterName = "@p" + parameters.Count;
                strColumns += value + QuoteIdentifier(pair.Key);
                strValues += value + parameterName;
                parameters.Add(new SqlParameter(parameterName, pair.Value == null || pair.Value is DBNull ? (object)DBNull.Value : Convert.ToString(pair.Value)));
            }

            // Add database entry
            var strSql = @"INSERT INTO " + QuoteIdentifier(table) + " (" + strColumns + ") VALUES (" + strValues + ")";
            int rows;

            try
            {
                // For table "dbo.Users" and the pairs above the text is INSERT INTO [dbo].[Users]
                // ([Name],[Badge]) VALUES (@p0,@p1); values reach SQL only as parameters.
                var sqlCommand = new SqlCommand(strSql, _connection) { CommandTimeout = 30 };
                sqlCommand.Parameters.AddRange(parameters.ToArray());
                rows = sqlCommand.ExecuteNonQuery();

                DalladexFileLogger.Instance().Write("DBA::GetRows added rows = " + rows, MessageType.Info);
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) { throw; }

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    _commandResult.ErrorMessage = exception.Message;
                }
                return 0;
            }

            return rows;
        }

        /// <summary>
        /// Returns the first column of the first row with SQL NULL turned into null, so null means
        /// no row, a NULL value or a handled failure.
        /// </summary>
        public object ExecuteScalar(string commandText)
        {
            // No _connection check here: without an open connection the call fails inside the try
            // and goes through the catch below.
            var sqlCommand = new SqlCommand(commandText, _connection);
            try
            {
                var value = sqlCommand.ExecuteScalar();

                DalladexFileLogger.Instance().Write("DBA::ExecuteScalar = " + value, MessageType.Info);

                return value is DBNull ? null : value;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) { throw; }

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    _commandResult.ErrorMessage = exception.Message;
                }
                return null;
            }
        }


        //Helper Methods
        private static string QuoteIdentifier(string name)
        {
            // Brackets each dot-separated part: "dbo.Users" gives "[dbo].[Users]". A part already
            // in brackets is unwrapped and its "]]" turned back into "]", so "[Card]]Data]" comes
            // out unchanged rather than bracketed twice.
            var parts = name.Split('.');
            for (var i = 0; i < parts.Length; i++)
            {
                var part = parts[i].Trim();
                if (part.Length > 1 && part.StartsWith("[") && part.EndsWith("]"))
                    part = part.Substring(1, part.Length - 2).Replace("]]", "]");
                parts[i] = "[" + part.Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }

        /// <summary>
        /// With maxLen above 0, a longer field is cut to maxLen - 3 characters plus "...", so
        /// ("Abcdefg", 5) gives "Ab...". Cutting runs before quotes are doubled, so each kept quote
        /// adds one character, as in "O'Brien" to "O''Brien".
        /// </summary>
        public static string Wrap(string field, int maxLen = -1)
        {
            if (maxLen > 0)
                if (field.Length > maxLen)
                    field = field.Substring(0, maxLen - 3) + "...";

            // Single quotes are stored as double single quotes
            return field.Replace(@"'", "''");
        }

        /// <summary>
        /// Gets the connection string sent by the connector to use to connect to SQL Server.
        /// </summary>
        /// <returns>THe SQL Server connection string.</returns>
        public static string GetConnectString(string serverName, string databaseName, string userId = null, string password = null)
        {
            // ("srv", "Access") gives "Data Source=srv;Database=Access;Integrated Security=SSPI;".
            // A password is added only together with a user id; without one, Windows
            // authentication is used and any password is dropped.
            var connectString = "Data Source=" + QuoteValue(serverName) + ";";

            if (!string.IsNullOrEmpty(databaseName))
                connectString += "Database=" + QuoteValue(databaseName) + ";";

            if (!string.IsNullOrEmpty(userId))
            {
                connectString += "UID=" + QuoteValue(userId) + ";";

                if (!string.IsNullOrEmpty(password))
                    connectString += "PWD=" + QuoteValue(password) + ";";
            }
            else
                connectString += "Integrated Security=SSPI;";

            return connectString;
        }

        /// <summary>
        /// A value holding ';', '=', a quote or outer spaces is put in double quotes, with inner
        /// double quotes doubled; any other value is kept as it is.
        /// </summary>
        private static string QuoteValue(string value)
        {
            // Null or empty comes back as it is, so a null server name yields "Data Source=;".
            if (string.IsNullOrEmpty(value) || (value.IndexOfAny(new[] { ';', '=', '"', '\'' }) < 0 && value.Trim() == value))
                return value;

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Shared by every method and only written on failure, so it holds the last error until the
        /// caller resets it.
        /// </summary>
        private CommandResult _commandResult;
        /// <summary>
        /// Null means not connected, which GetRows and AddRow check before running.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Lets Dispose(bool) call Close only the first time.
        /// </summary>
        private bool _isDisposed;



        //Lifetime Management
        /// <summary>
        ///   Constructor.
        /// </summary>
        public DatabaseAccess(CommandResult commandResult = null) { _commandResult = commandResult; }

        /// <summary>
        ///   Cleanup our resources.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize keeps the finalizer from running Dispose a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Second phase of our destruction sequence where work is actually done.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
                Close();

            _isDisposed = true;
        }

        /// <summary>
        ///   Destructor.
        /// </summary>
        ~DatabaseAccess() { Dispose(false); }


        //Database Management
        public bool Open(string connectString = null)
        {
            // Only null falls back to ConnectString; an empty string is passed on as it is.
            if (connectString == null)
                connectString = ConnectString;

            try
            {
                _connection = new SqlConnection(connectString);
                _connection.Open();

                // Written only after the connect succeeds, so ConnectString holds the last string
                // that actually connected.
                ConnectString = connectString;
            }
            catch (UnauthorizedAccessException uaException)
            {
                // Access denied maps to Unauthorized, a COM error to ConnectionTimeout, and
                // anything else to UnknownError; each drops the connection and returns false
                // unless rethrown.
                if (uaException.HandleException()) { throw; }

                _connection = null;

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.Unauthorized;
                    _commandResult.ErrorMessage = uaException.Message;
                }

                return false;
            }
            catch (System.Runtime.InteropServices.COMException tmException)
            {
                if (tmException.HandleException()) { throw; }

                _connection = null;

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
                    _commandResult.ErrorMessage = tmException.Message;
                }

                return false;
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) { throw; }

                _connection = null;

                if (_commandResult != null)
                {
                    _commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    _commandResult.ErrorMessage = exception.Message;
                }

                return false;
            }

            DalladexFileLogger.Instance().Write("DBA::Connect Success", MessageType.Info);

            return true;
        }

        public void Close()
        {
            // Does nothing when not connected, so Close may follow a failed Open or another Close.
            if (_connection == null)
                return;

            _connection.Close();
            _connection = null;
        }
    }
}
