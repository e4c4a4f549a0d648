/*
 * Looks up the specification of an AI in a database and keeps the last one found in a one-entry
 * static cache. InitializeDatabase must set the path first. GetAiSpec reuses the cache when the
 * requested AI matches it; otherwise it calls UpdateCachedSpec, which opens a SQLite file or a Jet
 * OLEDB database according to the path's extension, reads one row and overwrites the cached
 * fields. AIs with certain prefixes are first reduced to a generic key ending in y or x. Callers
 * receive copies, never the cached object.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SQLite;
using System.IO;
using SyneRa.Exceptions;

namespace Dalladex.Barcode.Database
{
    public static class UccAiDb
    {
        #region Constants

        private const string FieldNameIsDataNumeric = "IsDataNumeric";
        private const string FieldNameMinLen = "MinLen";
        private const string FieldNameMaxLen = "MaxLen";
        private const string FieldNameDescription = "Description";
        private const string FieldNameUsesDataCheckDigit = "UsesDataCheckDigit";
        private const string FieldNameHasPredefinedLength = "HasPredefinedLength";
        private const string DatabasePassword = "<database-password>";
        private const string StoredProcedureGetDataForAi = "getDataForAI";
        /// <summary>
        /// The same lookup in a SQLite copy of the database (a path ending in .db), where the AI
        /// table is UccAiSpec.
        /// </summary>
        private const string SqliteQueryGetDataForAi = "SELECT * FROM UccAiSpec WHERE Ai = @ai_";

        #endregion

        /// <summary>
        /// Shared by every caller in the process and overwritten in place by UpdateCachedSpec; it
        /// keeps its last successful value when a later lookup fails.
        /// </summary>
        private static UccAiSpec _cachedSpec = null;
        /// <summary>
        /// Null until InitializeDatabase runs; a null path has no .db extension, so
        /// UpdateCachedSpec would then take the OLEDB branch.
        /// </summary>
        private static string _databasePath = null;

        public static void InitializeDatabase(string databasePath)
        {
            _databasePath = databasePath;
        }

        /// <summary>
        /// Strips the AI before the lookup, so for example 3102 is checked as 310y.
        /// </summary>
        public static bool IsAiPresent(string ai)
        {
            UccAiSpec spec = GetAiSpec(StripLotOrDecimalNumber(ai));
            return (null != spec);
        }

        /// <summary>
        /// The cache check compares case-insensitively against the stripped form stored in the
        /// cache, so passing a raw form (3102 against a cached 310y) queries again every time;
        /// UpdateCachedSpec strips the key itself either way.
        /// </summary>
        public static UccAiSpec GetAiSpec(string ai)
        {
            bool noError = true;
            if (null == _cachedSpec)
            {
                noError = UpdateCachedSpec(ai);
            }
            else if (((string.Compare(ai, _cachedSpec.Ai, true) != 0)))
            {
                noError = UpdateCachedSpec(ai);
            }

            // When no row is found or the query throws, null is returned even though the cache may
            // still hold an earlier AI.
            if (!noError)
            {
                return null;
            }
            UccAiSpec aiSpec = null;
            if (null != _cachedSpec)
            {
                // A copy is handed out so callers cannot alter the cached fields, which the next
                // lookup overwrites anyway.
                aiSpec = _cachedSpec.DeepClone();
            }
            return aiSpec;
        }

        

        /// <summary>
        /// Prefixes 31 to 36 and 39 keep the first three characters and add y (3102 becomes 310y);
        /// prefix 23 keeps two and adds x (2318 becomes 23x); any other AI is returned as given.
        /// </summary>
        private static string StripLotOrDecimalNumber(string ai)
        {
            string returnValue;
            try
            {
                switch (ai.Substring(0, 2))
                {
                    case "31":
                    case "32":
                    case "33":
                    case "34":
                    case "35":
                    case "36":
                    case "39":
                        returnValue = ai.Substring(0, 3) + "y";
                        break;
                    case "23":
                        returnValue = ai.Substring(0, 2) + "x";
                        break;
                    default:
                        returnValue = ai;
                        break;
                }
            }
            catch (Exception ex)
            {
                // An AI too short for the Substring calls, such as 31, or a null one, lands here
                // and is returned unchanged after the exception is handled.
                ex.HandleException(); returnValue = ai;
            }

            return returnValue; 
        }

        private static bool UpdateCachedSpec(string ai)
        {
            string formattedAi = StripLotOrDecimalNumber(ai);
            DbConnection dbConnection = null;
            DbDataReader dataReader = null;
            bool noError = false;
            try
            {
                DbCommand command;
                // The test ignores case, so .DB and .db both select SQLite; any other extension is
                // treated as a Jet database.
                if (string.Compare(Path.GetExtension(_databasePath), ".db", true) == 0)
                {
                    dbConnection = new SQLiteConnection("Data Source=" + _databasePath + ";Read Only=True;FailIfMissing=True;");
                    dbConnection.Open();
                    // The AI is passed as a parameter rather than spliced into the SQL text.
                    command = new SQLiteCommand(SqliteQueryGetDataForAi, (SQLiteConnection)dbConnection)
                                       {
                                           Parameters = { new SQLiteParameter("@ai_", formattedAi) }
                                       };
                }
                else
                {
                    const string providerInfo = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
                    dbConnection =
                        new OleDbConnection(providerInfo + _databasePath + ";Jet OLEDB:Database Password=" +
                                            DatabasePassword + ";");
                    dbConnection.Open();
                    // Jet runs the saved query by name with the stripped AI as its single
                    // parameter.
                    command = new OleDbCommand(StoredProcedureGetDataForAi, (OleDbConnection)dbConnection)
                                                    {
                                                        CommandType = System.Data.CommandType.StoredProcedure,
                                                        Parameters = { new OleDbParameter("ai_", formattedAi) }
                                                    };
                }

                dataReader = command.ExecuteReader();

                // Only the first row is read; with no row noError stays false and the cache is
                // left as it was.
                if ((null != dataReader) && (dataReader.Read()))
                {
                    // The existing object is reused and overwritten; earlier callers are
                    // unaffected because they hold clones.
                    if (_cachedSpec == null)
                        _cachedSpec = new UccAiSpec();
                    _cachedSpec.Ai = formattedAi;
                    _cachedSpec.Description = dataReader[FieldNameDescription].ToString();
                    _cachedSpec.HasPredefinedLength = Convert.ToBoolean(dataReader[FieldNameHasPredefinedLength]);
                    _cachedSpec.IsDataNumeric = Convert.ToBoolean(dataReader[FieldNameIsDataNumeric]);
                    _cachedSpec.MaxLength = (int)dataReader[FieldNameMaxLen];
                    _cachedSpec.MinLength = (int)dataReader[FieldNameMinLen];
                    _cachedSpec.UsesDataCheckDigit = Convert.ToBoolean(dataReader[FieldNameUsesDataCheckDigit]);
                    noError = true;
                }
            }
            catch (Exception excep)
            {
                excep.HandleException();
                // Besides the handler, the error is shown in a modal dialog, so a failed lookup
                // waits until the user dismisses it.
                System.Windows.Forms.MessageBox.Show("error in UccAiDb.UpdateAiSpecCache" + Environment.NewLine + excep.Message, "",
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Error);
                noError = false;
            }
            finally
            {
                // The reader closes first: a SQLite reader cannot close once its connection has.
                if (null != dataReader)
                {
                    dataReader.Close();
                }
                if (null != dbConnection)
                {
                    dbConnection.Close();
                }
            }
            return noError;
        }
    }
}
