namespace Dalladex.AccessConnector.Base
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Database Access
    /// </summary>
    public class DatabaseAccess : IDisposable
    {
        private bool _isDisposed;

        private SqlConnection _connection;

        private CommandResult _commandResult;

        private Logger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseAccess"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="commandResult">A location to stash command results.</param>
        public DatabaseAccess(Logger logger = null, CommandResult commandResult = null)
        {
            // Both arguments are optional, and every use of them is null-checked.
            this._logger = logger;
            this._commandResult = commandResult;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected void Dispose(bool isDisposing)
        {
            // The flag makes repeated Dispose calls and the finalizer close the connection only
            // once.
            if (!this._isDisposed)
            {
                this.Close();
            }

            this._isDisposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DatabaseAccess"/> class.
        /// </summary>
        ~DatabaseAccess()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public SqlConnection Connection
        {
            get
            {
                // This is null until Open succeeds, and null again after Close or a failed Open.
                return this._connection;
            }
        }

        /// <summary>
        /// Gets or sets the connect string.
        /// </summary>
        /// <value>The connection string.</value>
        public string ConnectString { get; set; }

        /// <summary>
        /// Opens the specified connect string.
        /// </summary>
        /// <param name="connectString">The connect string.</param>
        /// <returns>Indicate success or failure.</returns>
        public bool Open(string connectString = null)
        {
            // Only null falls back to the stored string; an empty string is passed through as
            // given.
            if (connectString == null)
            {
                connectString = this.ConnectString;
            }

            // The specific catches come before the general one, and each maps to its own result
            // code.
            try
            {
                // initiate connection
                this._connection = new SqlConnection(connectString);
                this._connection.Open();
                // The connect string is stored only after a successful open.
                this.ConnectString = connectString;
            }
            catch (UnauthorizedAccessException unauthorizedEx)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::Connect Failed - Unauthorized", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(unauthorizedEx, LogBase.MessageType.Error);
                }

                // The connection is cleared on every failure path so GetRows and AddRow report
                // "not connected" instead of using a half-opened connection.
                this._connection = null;

                // return error to caller
                if (this._commandResult != null)
                {
                    this._commandResult.ResultCode = AcsCommandResultCodes.Unauthorized;
                    this._commandResult.ErrorMessage = unauthorizedEx.Message;
                }

                return false;
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::Connect Failed - COM Exception", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(comEx, LogBase.MessageType.Error);
                }

                this._connection = null;

                // return error to caller
                if (this._commandResult != null)
                {
                    // A COM failure is reported to the caller as a connection timeout.
                    this._commandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
                    this._commandResult.ErrorMessage = comEx.Message;
                }

                return false;
            }
            catch (Exception e)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::Connect Failed", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(e, LogBase.MessageType.Error);
                }

                this._connection = null;

                // return error to caller
                if (this._commandResult != null)
                {
                    this._commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    this._commandResult.ErrorMessage = e.Message;
                }

                return false;
            }

            // log the fact
            if (this._logger != null)
            {
                this._logger.RecordMessage("DBA::Connect Success", LogBase.MessageType.Info);
            }

            return true;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // close the connection
            if (this._connection != null)
            {
                this._connection.Close();
                this._connection = null;
            }
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns>A map of row results.</returns>
        public Dictionary<string, object>[] GetRows(string commandText)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();

            if (this._connection == null)
            {
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::GetRows not connected", LogBase.MessageType.Warning);
                }
                // The method returns an empty array rather than null in every early-exit case.
                return rows.ToArray();
            }

            // fetch rows
            try
            {
                // create the adapter
                SqlCommand command = new SqlCommand(commandText, this._connection) { CommandTimeout = 30 };
                SqlDataAdapter adapter = new SqlDataAdapter { SelectCommand = command };

                // fill the set
                DataSet set = new DataSet();
                adapter.Fill(set);

                // no results?
                if (set.Tables.Count < 1 || set.Tables[0].Rows.Count < 1)
                {
                    if (this._logger != null)
                    {
                        this._logger.RecordMessage("DBA::GetRows empty", LogBase.MessageType.Warning);
                    }
                    return rows.ToArray();
                }

                // for each row, convert column name / value into a map
                foreach (DataRow dataRow in set.Tables[0].Rows)
                {
                    // fill a map
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    foreach (DataColumn column in set.Tables[0].Columns)
                    {
                        // Column values are stored as read, so a SQL NULL stays DBNull here,
                        // unlike ExecuteScalar.
                        map[column.ColumnName] = dataRow[column];
                    }

                    // add it to the result array
                    rows.Add(map);
                }

                // log it
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::GetRows got rows = " + rows.Count, LogBase.MessageType.Info);
                }
            }
            catch (Exception e)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::GetRows Failed", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(e, LogBase.MessageType.Error);
                }

                // return error to caller
                if (this._commandResult != null)
                {
                    this._commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    this._commandResult.ErrorMessage = e.Message;
                }
            }

            // Reached after both success and failure. A failure leaves this empty, so callers
            // check the command result to tell a failure from no rows.
            return rows.ToArray();
        }

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="mapRow">The row column name / value pairs.</param>
        /// <returns>Rows changed.</returns>
        public int AddRow(string table, Dictionary<string, object> mapRow)
        {
            if (this._connection == null)
            {
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::AddRow not connected", LogBase.MessageType.Warning);
                }
                // Zero rows is returned both when not connected and on failure.
                return 0;
            }

            // build set of columns
            string columns = string.Empty;
            string values = string.Empty;
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (KeyValuePair<string, object> pair in mapRow)
            {
                // The first column gets no leading comma. Values reuse the same separator, so both
                // lists stay aligned.
                string comma = string.IsNullOrEmpty(columns) ? string.Empty : ",";
                columns += comma + QuoteName(pair.Key);
                // Parameter names follow the map's order (@p0, @p1, ...), the same order as the
                // columns. For example {"Name":"A","Qty":5} gives ([Name],[Qty]) VALUES (@p0,@p1)
                // with "A" and "5".
                string parameterName = "@p" + parameters.Count;
                values += comma + parameterName;
                // Every value is sent as a string parameter, except null and DBNull, which are
                // sent as DBNull so they insert NULL.
                parameters.Add(new SqlParameter(parameterName, pair.Value == null || pair.Value is DBNull ? (object)DBNull.Value : Convert.ToString(pair.Value)));
            }

            // generate the query
            string commandText = "INSERT INTO " + QuoteName(table) + " (" + columns + ") VALUES (" + values + ")";

            int rows;
            try
            {
                // execute the command
                SqlCommand command = new SqlCommand(commandText, this._connection) { CommandTimeout = 30 };
                command.Parameters.AddRange(parameters.ToArray());
                rows = command.ExecuteNonQuery();

                // log it
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::GetRows added rows = " + rows, LogBase.MessageType.Info);
                }
            }
            catch (Exception e)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::AddRow Failed", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(e, LogBase.MessageType.Error);
                }

                // return error to caller
                if (this._commandResult != null)
                {
                    this._commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    this._commandResult.ErrorMessage = e.Message;
                }

                return 0;
            }

            return rows;
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns>The result of the query.</returns>
        public object ExecuteScalar(string commandText)
        {
            SqlCommand command = new SqlCommand(commandText, this._connection);

            try
            {
                object result = command.ExecuteScalar();

                // log it
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::ExecuteScalar = " + result, LogBase.MessageType.Info);
                }

                // DBNull becomes null, so a null return means no row, a SQL NULL, or a failure.
                // Only the command result tells them apart.
                return result is DBNull ? null : result;
            }
            catch (Exception e)
            {
                // log the fact
                if (this._logger != null)
                {
                    this._logger.RecordMessage("DBA::ExecuteScalar Failed", LogBase.MessageType.Error);
                }
                if (this._logger != null)
                {
                    this._logger.RecordMessage(e, LogBase.MessageType.Error);
                }

                // return error to caller
                if (this._commandResult != null)
                {
                    this._commandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    this._commandResult.ErrorMessage = e.Message;
                }

                return null;
            }
        }

        /// <summary>
        /// Quotes a possibly multi-part object name as SQL Server identifiers.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <returns>The bracket-quoted name.</returns>
        private static string QuoteName(string name)
        {
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                if (part.Length == 0)
                {
                    // Empty parts stay empty, so "db..tbl" keeps its empty middle part as
                    // "[db]..[tbl]".
                    continue;
                }

                if (part.Length >= 2 && part.StartsWith("[") && part.EndsWith("]"))
                {
                    // An already bracketed part is unwrapped and its doubled brackets restored
                    // first, so re-quoting below does not quote it twice. For example
                    // "[dbo].[My]]T]" becomes "[dbo].[My]]T]" again, not "[[dbo]]]".
                    part = part.Substring(1, part.Length - 2).Replace("]]", "]");
                }

                // Closing brackets are doubled inside the quotes, so "dbo.My]T" becomes
                // "[dbo].[My]]T]".
                parts[i] = "[" + part.Replace("]", "]]") + "]";
            }

            return string.Join(".", parts);
        }

        /// <summary>
        /// Wraps the specified @field.
        /// </summary>
        /// <param name="field">The field to be wrapped.</param>
        /// <param name="maxLen">maximum lengths</param>
        /// <returns>Escapes the value for SQL.</returns>
        public static string Wrap(string field, int maxLen = -1)
        {
            if (maxLen > 0 && field.Length > maxLen)
            {
                // Three characters are kept back for the "..." marker, so the result is exactly
                // maxLen long. For example 10 characters with maxLen 8 give the first 5 plus
                // "...".
                field = field.Substring(0, maxLen - 3) + "...";
            }

            // Quotes are doubled after truncation so a doubled quote is never cut in half. A value
            // containing quotes can therefore come out longer than maxLen.
            return field.Replace("'", @"''");
        }

        /// <summary>
        /// Fetches connect string.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password.</param>
        /// <returns>the generated connect string</returns>
        public static string GetConnectString(string serverName, string databaseName, string userId = null, string password = null)
        {
            var connectString = "Data Source=" + QuoteValue(serverName) + ";";
            // The database entry is left out when no name is given.
            if (!string.IsNullOrEmpty(databaseName))
            {
                connectString += "Database=" + QuoteValue(databaseName) + ";";
            }

            // A password is added only together with a user id. Without a user id, Windows
            // authentication is used. For example ("srv","db","u","p") gives "Data
            // Source=srv;Database=db;UID=u;PWD=p;".
            if (!string.IsNullOrEmpty(userId))
            {
                connectString += "UID=" + QuoteValue(userId) + ";";
                if (!string.IsNullOrEmpty(password))
                {
                    connectString += "PWD=" + QuoteValue(password) + ";";
                }
            }
            else
            {
                // use windows authentication
                connectString += "Integrated Security=SSPI;";
            }

            return connectString;
        }

        /// <summary>
        /// Quotes a connection string value when it holds characters that need quoting.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The value, quoted if needed.</returns>
        private static string QuoteValue(string value)
        {
            if (string.IsNullOrEmpty(value) || (value.IndexOfAny(new[] { ';', '=', '"', '\'' }) < 0 && value.Trim() == value))
            {
                return value;
            }

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
