/*
 * Looks up the specification of an AI code (description, length limits, numeric flag, check-digit
 * use) in an Access database through the Jet OLE DB provider, and keeps the most recent answer in
 * a static one-entry cache. InitializeDatabase must run first, because every query builds its
 * connection string from the stored path. Callers go through IsAiPresent or GetAiSpec. On a cache
 * miss, UpdateCachedSpec normalizes the code with StripLotOrDecimalNumber, runs the getDataForAI
 * procedure and copies the first row into the shared cached object. A lookup that finds no row or
 * fails returns null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using SyneRa.Exceptions;

namespace Dalladex.Barcodes.Database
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
        private const string DatabasePassword = "DATABASE_PASSWORD";

        // procedure which queries the ai database (Access database)
        private const string StoredProcedureGetDataForAi = "getDataForAI";
        #endregion

        #region Fields

        /// <summary>
        /// One spec shared by all callers, holding whichever code was last found; a refresh
        /// overwrites this object in place rather than replacing it.
        /// </summary>
        private static UccAiSpec _cachedSpec;
        private static string _databasePath;
        #endregion

        #region Public Members

        // database file path 
        public static void InitializeDatabase(string databasePath)
        {
            _databasePath = databasePath;
        }

        // check if the given application  code value is a valid code
        public static bool IsAiPresent(string ai)
        {
            // The code is normalized before the lookup, so "3103" is queried as "310y", and the
            // comparison in GetAiSpec then matches the normalized Ai stored in the cache.
            string aiToCheck = StripLotOrDecimalNumber(ai);
            return GetAiSpec(aiToCheck) != null;
        }

        /// <summary>
        /// The cache is refreshed only when ai differs, ignoring case, from the stored Ai. That
        /// stored value is the normalized form, so a raw "3103" passed here differs from a cached
        /// "310y" and is queried again.
        /// </summary>
        public static UccAiSpec GetAiSpec(string ai)
        {
            bool retVal = true;

            if (_cachedSpec == null)
            {
                retVal = UpdateCachedSpec(ai);
            }
            else // if the requested spec is different to that cache we need to update the cache
            {
                if (String.Compare(ai, _cachedSpec.Ai, true) != 0)
                {
                    retVal = UpdateCachedSpec(ai);
                }
            }

            // A failed refresh leaves the earlier spec in the cache, so returning null here keeps
            // it from being handed out for a different code.
            if (!retVal)
            {
                return null;
            }

            UccAiSpec result = null;
            if (_cachedSpec != null)
            {
                // Callers receive what Clone returns, not the cached instance, which the next
                // refresh overwrites in place.
                result = (UccAiSpec)_cachedSpec.Clone();
            }
            return result;
        }

        #endregion

        #region internal Members

        // strip the lot number and    decimal number from ai 
        private static string StripLotOrDecimalNumber(string ai)
        {
            try
            {
                // The first two characters choose the rule. Prefixes 31 to 36 and 39 keep three
                // characters plus "y", and prefix 23 keeps two plus "x", so "3103" becomes "310y"
                // and "2315" becomes "23x"; other prefixes pass through unchanged.
                switch (ai.Substring(0, 2))
                {
                    case "31":
                    case "32":
                    case "33":
                    case "34":
                    case "35":
                    case "36":
                    case "39":
                        return ai.Substring(0, 3) + "y";
                    case "23":
                        return ai.Substring(0, 2) + "x";
                    default:
                        return ai;
                }
            }
            catch (Exception ex)
            {
                // Input too short for Substring, or null, ends here and is returned as given; for
                // example "3" comes back as "3".
                ExceptionExtension.HandleException(ex);
                return ai;
            }
        }

        // update appliuction code spec cache
        // return spec to check the ai=true,not true=false
        private static bool UpdateCachedSpec(string ai)
        {
            // The code is normalized again, so a raw code passed straight from GetAiSpec is
            // queried and cached in the same form as one coming from IsAiPresent.
            string aiToCheck = StripLotOrDecimalNumber(ai);

            OleDbConnection connection = null;
            OleDbDataReader dataReader = null;

            bool result = false;
            try
            {
                OleDbCommand getDataForAiCommand;

                connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                                                  + _databasePath +
                                                  ";Jet OLEDB:Database Password=" + DatabasePassword + ";");
                connection.Open();

                getDataForAiCommand = new OleDbCommand(StoredProcedureGetDataForAi, connection)
                                          {
                                              CommandType = CommandType.StoredProcedure,
                                              Parameters =
                                                  {
                                                      new OleDbParameter("ai_", aiToCheck)
                                                  }
                                          };

                //   call ai spec for given ai  from database
                dataReader = getDataForAiCommand.ExecuteReader();

                // Only the first row is read. No row leaves result false and the cache untouched.
                if (dataReader != null &&
                    dataReader.Read())
                {
                    if (_cachedSpec == null)
                    {
                        _cachedSpec = new UccAiSpec();
                    }

                    _cachedSpec.Ai = aiToCheck;
                    _cachedSpec.Description = dataReader[FieldNameDescription].ToString();
                    _cachedSpec.HasPredefinedLength = Convert.ToBoolean(dataReader[FieldNameHasPredefinedLength]);
                    _cachedSpec.IsDataNumeric = Convert.ToBoolean(dataReader[FieldNameIsDataNumeric]);
                    // These are unboxing casts, so MinLen and MaxLen must hold Int32 values. A
                    // null or differently typed column throws and ends in the catch below, as does
                    // Convert.ToBoolean on a DBNull.
                    _cachedSpec.MaxLength = (int)dataReader[FieldNameMaxLen];
                    _cachedSpec.MinLength = (int)dataReader[FieldNameMinLen];
                    _cachedSpec.UsesDataCheckDigit = Convert.ToBoolean(dataReader[FieldNameUsesDataCheckDigit]);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // The error is logged through HandleException and then shown in a modal message
                // box before the method returns false.
                ExceptionExtension.HandleException(ex);
                string message = "error in UccAiDb.UpdateAiSpecCache" + Environment.NewLine + ex.Message;
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                result = false;
            }
            finally
            {
                // Both objects are closed whether or not the query succeeded, with the connection
                // closed before the reader.
                if (connection != null)
                    connection.Close();
                if (dataReader != null)
                    dataReader.Close();
            }
            return result;
        }
        #endregion
    }
}
