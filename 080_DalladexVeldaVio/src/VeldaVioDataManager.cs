/*
 * Central data access for the application, shared through one lazily created instance. It holds
 * the connection settings, the Enterprise Library Database built from them, the login state and
 * the selected card source. Lookups set key fields on a table-mapping object, call Read or
 * ReadRecords against Database, and return that object or null; the generic helpers do the same
 * for lists, dictionaries and single records by casting each mapped row to the record type. Most
 * failures go through HandleException and come back as null, empty or zero results. Login must
 * succeed before a card source can load, and CreateConnection must run before the Insert overload
 * that relies on Connection and Transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Dalladex.CardSource;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using SyneRa.Logging;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Dalladex.VeldaVio.Models;

namespace Dalladex.VeldaVio
{
    /// <summary>
    /// Its constructor is private, so every caller reaches the same object through Instance(); all
    /// state below is shared across the program.
    /// </summary>
    public class VeldaVioDataManager
    {
        /// <summary>
        /// Runs the locked creation step on every call and then returns the shared object, creating
        /// it on the first call only.
        /// </summary>
        public static VeldaVioDataManager Instance()
        {
            CreateInstance();
            return _instance;
        }

        /// <summary>
        /// Setting a non-null value stores a DeepClone of it and rebuilds Database from that copy.
        /// Setting null clears only the stored info; Database keeps whatever it last held. The
        /// lookups that check ConnectionInfo then return null or false.
        /// </summary>
        public DatabaseConnectionInfo ConnectionInfo { get { return _connectionInfo; } set
        {
            if (value == null)
            {
                _connectionInfo = null;
                return;
            }
            _connectionInfo = value.DeepClone();
            Database = _connectionInfo.CreateDatabase();
        }}

        /// <summary>
        /// Built from ConnectionInfo by its setter, and used by every read, update and delete
        /// helper below.
        /// </summary>
        public Microsoft.Practices.EnterpriseLibrary.Data.Database Database { get; private set; }

        /// <summary>
        /// Set only by CreateConnection, which also opens it. It is read by the Insert overload
        /// that takes a TableSource.
        /// </summary>
        public DbConnection Connection { get; private set; }

        /// <summary>
        /// Begun on Connection inside CreateConnection. DisposeTransaction disposes it but leaves
        /// the property set.
        /// </summary>
        public DbTransaction Transaction { get; private set; }

        public bool IsAuthenticated { get; set; }

        /// <summary>
        /// Set only by a successful Login and cleared by Reset and Logout.
        /// </summary>
        public UserAccountInfo CurrentUser { get; private set; }

        /// <summary>
        /// Filled by LoadCardSource, cleared by Logout, and tested by IsCardSourceLoaded.
        /// </summary>
        public CardSourceSettings SelectedCardSource { get; private set; }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                // Done under LockObject, so two threads calling Instance() together cannot each
                // build an object; after the first call, later calls keep the existing one.
                _instance = _instance ?? new VeldaVioDataManager();
            }
        }

        private VeldaVioDataManager()
        {
            // Reset assigns ConnectionInfo, which runs its setter, so Database is built before any
            // caller can use the object.
            Reset();
        }

        /// <summary>
        /// Clears the login state and points back at a default Access (MDB file) connection, so Database is
        /// never left unset after construction.
        /// </summary>
        public void Reset()
        {
            CurrentUser = null;
            IsAuthenticated = false;
            ConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MsAccess);
        }

        /// <summary>
        /// Replaces any earlier Connection, opens it and starts a transaction on it, so the caller
        /// gets an open connection with Transaction already set.
        /// </summary>
        public DbConnection CreateConnection ()
        {
            Connection = Database.CreateConnection();
            Connection.Open();
            BeginTransaction();
            return Connection;
        }

        private void BeginTransaction()
        {
            Transaction = Connection.BeginTransaction();
        }

        /// <summary>
        /// Does nothing when no transaction was ever begun. It neither commits nor clears the
        /// Transaction property.
        /// </summary>
        public void DisposeTransaction()
        {
            if (Transaction == null)
            {
                return;
            }
            Transaction.Dispose();
        }

        /// <summary>
        /// Loads one row matched on the UserName column. The mapped table object itself is returned
        /// when Read reports a match, otherwise null.
        /// </summary>
        public User GetUserAccount(string userName)
        {
            var userTable = new UserTable {UserName = userName};
            return userTable.Read(Database, new List<string> { "UserName" }) ? userTable : null;
        }

        /// <summary>
        /// Same as the name lookup, but matched on the Id column.
        /// </summary>
        public User GetUserAccount (int id)
        {
            var userTable = new UserTable { Id = id };
            return userTable.Read(Database, new List<string> { "Id" }) ? userTable : null;
        }

        /// <summary>
        /// An empty name, a missing row, a row with no Content, or Content that fails to
        /// deserialise each give null.
        /// </summary>
        public UserAccountInfo GetUserAccountInfo(string userName)
        {
            if (string.IsNullOrEmpty(userName)) return null;

            var user = GetUserAccount(userName);
            if (user == null || user.Content == null) return null;

            var userAccountInfo = new UserAccountInfo();
            if (!userAccountInfo.ReadClassFromByteArray(user.Content)) return null;

            return userAccountInfo;
        }

        /// <summary>
        /// Reads by Id with the default match of CardSourceTable.Read. It returns null when no
        /// ConnectionInfo is set or no row matches.
        /// </summary>
        public Models.CardSource GetResCardSource(int cardSourceId)
        {
            if(ConnectionInfo == null) return null;

            var cardSourceTable = new CardSourceTable {Id = cardSourceId};
            return cardSourceTable.Read(Database) ? cardSourceTable : null;
        }

        /// <summary>
        /// Exceptions from the read are passed to HandleException and end as a null result, the
        /// same as a missing row.
        /// </summary>
        public PrdServerConfiguration GetPrdServerConfiguration()
        {
            try
            {
                if (ConnectionInfo == null) return null;

                var prdServerConfiguration = new PrdServerConfigurationTable();
                return prdServerConfiguration.Read(Database) ? prdServerConfiguration : null;
            }
            catch (Exception ex) { ex.HandleException(); }
            return null;
        }

        /// <summary>
        /// The SMTP settings are deserialised from the Configuration bytes of the server
        /// configuration row, so a missing row yields null.
        /// </summary>
        public SmtpSettings GetSmtpSettings ()
        {
            try
            {
                var prdServerConfiguration = GetPrdServerConfiguration();
                if(prdServerConfiguration == null) return null;

                var smtpSettings = new SmtpSettings();
                smtpSettings.ReadClassFromByteArray(prdServerConfiguration.Configuration);
                return smtpSettings;

            }
            catch (Exception ex) { ex.HandleException(); }

            return null;
        }

        /// <summary>
        /// Reads one visit by Id, or returns null when there is no connection info or no row.
        /// </summary>
        public VisitTable GetVisit(int visitId)
        {
            if(ConnectionInfo == null) return null;

            var visit = new VisitTable {Id = visitId};
            return visit.Read(Database) ? visit : null;
        }

        /// <summary>
        /// A lock is identified by the pair of table name and row id, both used as match columns.
        /// </summary>
        public DataLock GetDataLock(string tableName, int rowId)
        {
            if (ConnectionInfo == null) return null;

            var dataLock = new DataLockTable {RowId = rowId, LockedTableName = tableName};
            return dataLock.Read(Database, new List<string> { "RowID", "TableName" })  ? dataLock : null;
        }

        public Filter GetFilter(int id)
        {
            if (ConnectionInfo == null) return null;
            var filter = new FilterTable {Id = id};

            return filter.Read(Database) ? filter : null;
        }

        /// <summary>
        /// Matches on both Name and CardSourceId, so the same filter name under a different card
        /// source does not count as existing.
        /// </summary>
        public bool DoesFilterNameExist(string name, int cardSourceId)
        {
            if (ConnectionInfo == null) return false;
            var filter = new FilterTable {Name = name, CardSourceId = cardSourceId};
            var columnNames = new List<string> {"Name", "CardSourceId"};
            return filter.Read(Database, columnNames, true);
        }

        /// <summary>
        /// Collects the FilterData of every filter stored for the card source and sorts the result
        /// by Name.
        /// </summary>
        public List<RecordFilter> GetRecordFilterListForCardSource(int cardSourceId)
        {
            var filterTable = new FilterTable { CardSourceId = cardSourceId };
            var matchColumns = new List<string> { "CardSourceId" };
            // The cast holds because this overload returns a List of the record type. An empty
            // list comes back if the read fails.
            var filterList = (List<Filter>)Instance().GetRecordList<FilterTable, Filter>(filterTable, matchColumns, true, null);

            var recordFilterList = new List<RecordFilter>();
            foreach (var filter in filterList)
            {
                recordFilterList.Add(filter.FilterData);
            }

            // Ordinal and case-insensitive, so "alpha" sorts before "Beta" while "beta" and "Beta"
            // compare equal.
            recordFilterList.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
            return recordFilterList;
        }

        /// <summary>
        /// Keys each record by Id, using 0 for a null Id. A second record with the same key makes
        /// Dictionary.Add throw; that exception is rethrown when HandleException returns true,
        /// otherwise the records added so far are returned.
        /// </summary>
        public Dictionary<int, TR> GetRecordDictionary<TT, TR>(IMapsToTable overrideTable, List<string> matchColumns, bool exactMatch, ICollection<KeyValuePair<string, bool>> orderCollection) where TT : IMapsToTable, new() where TR : IHasId, new()
        {
            var recordDictionary = new Dictionary<int, TR>();
            try
            {
                // When no overrideTable is given, a fresh TT with default field values is used as
                // the match template.
                var mapsToTableCollection = (overrideTable ?? new TT()).ReadRecords(Database, matchColumns, exactMatch, orderCollection);
                foreach (IMapsToTable mapsToTable in mapsToTableCollection)
                {
                    var record = (TR) mapsToTable;
                    recordDictionary.Add(record.Id ?? 0, record);
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }

            return recordDictionary;
        }

        /// <summary>
        /// Reads every row of TT with no match columns and no ordering.
        /// </summary>
        public IEnumerable<TR> GetRecordList<TT, TR>() where TT : IMapsToTable, new() where TR : IHasId, new()
        {
            return GetRecordList<TT, TR>(null, null, false, null);
        }

        /// <summary>
        /// Each mapped row is cast straight to TR, so the table type's rows must actually be TR
        /// instances. The cast happens inside the try block.
        /// </summary>
        public IEnumerable<TR> GetRecordList<TT, TR>(IMapsToTable overrideTable, List<string> matchColumns, bool exactMatch, ICollection<KeyValuePair<string, bool>> orderCollection) where TT : IMapsToTable, new() where TR : IHasId, new()
        {
            var recordList = new List<TR>();
            try
            {
                var mapsToTableCollection = (overrideTable ?? new TT()).ReadRecords(Database, matchColumns, exactMatch, orderCollection);
                recordList.AddRange(mapsToTableCollection.Select(mapsToTable => (TR) mapsToTable));
            }
            catch (Exception ex)
            {
                // The exception is not rethrown here, so callers get an empty list on failure and
                // cannot tell it apart from a table with no rows.
                ex.HandleException();
            }

            return recordList;
        }

        /// <summary>
        /// TT must derive from TR, so each row read into a fresh TT is added to the list unchanged.
        /// Table name and primary key come from an empty TT.
        /// </summary>
        public List<TR> GetRecordList<TT, TR> (List<FilterCriteria> filterCriteriaList, List<KeyValuePair<string, bool>> orderCollection) where TT : IMapsToTable, TR, new() where TR : IHasId, new()
        {
            var recordList = new List<TR>();
            try
            {
                var mapsToTable = new TT();
                // Column names are passed as null to GetTableRecords.
                var tableSource = GetTableRecords(mapsToTable.GetTableName(), mapsToTable.GetPrimaryColumnName(), filterCriteriaList, null, orderCollection);
                foreach(DataRow dataRow in tableSource.AllRows)
                {
                    var record = new TT();
                    // Rows that ReadFromDataRow rejects are skipped rather than failing the whole
                    // read.
                    if (record.ReadFromDataRow(dataRow)) recordList.Add(record);
                }
            }
            catch(Exception ex)
            {
                ex.HandleException();
            }

            return recordList;
        }

        public List<TR> GetRecordList<TT, TR>(List<FilterCriteria> filterCriteriaList) where TT : IMapsToTable, TR, new() where TR : IHasId, new()
        {
            return GetRecordList<TT, TR>(filterCriteriaList, null);
        }

        /// <summary>
        /// Returns only the first matching record. With no match, or after a handled exception, the
        /// default of TR is returned.
        /// </summary>
        public TR GetRecord<TT, TR>(IMapsToTable overrideTable, List<string> matchColumns, bool exactMatch) where TT : IMapsToTable, new() where TR : IHasId, new()
        {
            IHasId record = null;
            try
            {
                var collection = (overrideTable ?? new TT()).ReadRecords(Database, matchColumns, exactMatch);
                if (collection.Count > 0)
                {
                    record = (TR) collection[0];
                }
            }
            catch(Exception ex)
            {
                ex.HandleException();
            }
            return (TR)record;
        }

        /// <summary>
        /// Gives an empty list instead of throwing when the read fails.
        /// </summary>
        public List<string> GetListOfUniqueColumnValues<TTable>(TTable table, string columnName, List<string> matchColumns, bool exactMatch) where TTable : IMapsToTable, new()
        {
            try
            {
                return table.GetListOfUniqueColumnValues(Database, columnName, matchColumns, exactMatch);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return new List<string>();
            }
        }

        /// <summary>
        /// Reads all rows of TT and maps Id to Name, with a null Id keyed as 0. A duplicate key
        /// throws inside the try block and is rethrown when HandleException returns true.
        /// </summary>
        public Dictionary<int, string> GetIdNameDictionary <TT, TR>() where TT : IMapsToTable, new() where TR : IHasId, IHasName, new()
        {
            var dictionary = new Dictionary<int, string>();
            try
            {
                var dummy = new TT();
                var mapsToTableCollection = dummy.ReadRecords(Database);
                foreach (var mapsToTable in mapsToTableCollection)
                {
                    var record = (TR) mapsToTable;
                    dictionary.Add(record.Id ?? 0, record.Name);
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }

            return dictionary;
        }

        /// <summary>
        /// TT must also implement IHasId and IHasName, or the casts below throw inside the try
        /// block. The Name is returned whatever Read reported.
        /// </summary>
        public string GetRecordName<TT>(int id) where TT : IMapsToTable, new()
        {
            var name = string.Empty;
            try
            {
                var record = new TT();
                ((IHasId)record).Id = id;
                record.Read(Database);
                return ((IHasName)record).Name;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }

            return name;
        }

        /// <summary>
        /// Returns the new record id from the mapped table's Insert, or 0 after a handled
        /// exception.
        /// </summary>
        public int Insert(IMapsToTable mapsToTable)
        {
            var recordId = 0;
            try
            {
                recordId = mapsToTable.Insert(Database);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return recordId;
        }

        /// <summary>
        /// Runs the insert command on the shared Connection and Transaction, so CreateConnection
        /// must have been called first. The command is disposed after the insert.
        /// </summary>
        public int Insert(IMapsToTable mappedTable, TableSource tableSource, DataRow newRow)
        {
            var recordId = 0;

            try
            {
                using (var insertCommand = mappedTable.CreateInsertCommand(tableSource, newRow))
                {
                    // Binding to the shared transaction keeps this insert inside the unit of work
                    // that CreateConnection began.
                    insertCommand.Connection = Connection;
                    insertCommand.Transaction = Transaction;

                    recordId = mappedTable.Insert(tableSource, insertCommand, newRow);
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }

            return recordId;
        }

        /// <summary>
        /// Updates only the columns given in newColumnValues on rows selected by matchColumns, and
        /// returns the affected count or 0 on failure.
        /// </summary>
        public int Update(IMapsToTable mapsToTable, ICollection<KeyValuePair<string, object>> newColumnValues, List<string> matchColumns, bool exactMatch)
        {
            var recordsAffected = 0;

            try
            {
                recordsAffected = mapsToTable.Update(Database, newColumnValues, matchColumns, exactMatch);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return recordsAffected;
        }

        /// <summary>
        /// Updates the whole mapped record and returns the affected count, or 0 on failure.
        /// </summary>
        public int Update(IMapsToTable mapsToTable)
        {
            var recordsAffected = 0;

            try
            {
                recordsAffected = mapsToTable.Update(Database);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return recordsAffected;
        }

        /// <summary>
        /// This overload reports failure as -1, unlike the other Delete overloads, which return 0.
        /// Callers can therefore tell an error from a delete that matched no rows.
        /// </summary>
        public int Delete(IMapsToTable mapsToTable)
        {
            try
            {
                return mapsToTable.DeleteFromVeldaVio();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return -1;
            }
        }

        /// <summary>
        /// Deletes on the caller's own connection and transaction rather than on the shared ones.
        /// </summary>
        public int Delete(IMapsToTable mapsToTable, DbConnection connection, DbTransaction transaction, List<string> matchColumns, bool exactMatch)
        {
            var recordsAffected = 0;
            try
            {
                recordsAffected = mapsToTable.Delete(Database, connection, transaction, matchColumns, exactMatch);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return recordsAffected;
        }

        /// <summary>
        /// Deletes the rows selected by matchColumns and returns the affected count, or 0 on
        /// failure.
        /// </summary>
        public int Delete(IMapsToTable mapsToTable, List<string> matchColumns)
        {
            var recordsAffected = 0;
            try
            {
                recordsAffected = mapsToTable.DeleteFromVeldaVio(matchColumns);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return recordsAffected;
        }

        public  bool GetBooleanSortDirection(bool isAscending)
        {
            // The flag depends on the database type as well as the direction. Ascending gives true
            // on Access (MDB file) and false on every other type; descending gives the reverse.
            return isAscending ? ConnectionInfo.DatabaseType == DatabaseType.MsAccess : ConnectionInfo.DatabaseType != DatabaseType.MsAccess;
        }

        /// <summary>
        /// Each failed check logs an error and returns false before any state changes, so a failed
        /// attempt leaves CurrentUser and IsAuthenticated as they were.
        /// </summary>
        public bool Login(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName))
            {
                DalladexFileLogger.Instance().Write("Username is empty.", MessageType.Error);
                return false;
            }
            var user = GetUserAccount(userName);
            if (user == null || user.Content == null)
            {
                DalladexFileLogger.Instance().Write(string.Format("Unable to get user account for {0}.", userName), MessageType.Error);
                return false;
            }
            var userAccountInfo = new UserAccountInfo();
            // The stored Content bytes must deserialise into UserAccountInfo before the password
            // can be checked.
            if (!userAccountInfo.ReadClassFromByteArray(user.Content))
            {
                DalladexFileLogger.Instance().Write(string.Format("Unable to parse user account info for {0}.", userName), MessageType.Error);
                return false;
            }
            if (!userAccountInfo.IsPasswordValid(password))
            {
                DalladexFileLogger.Instance().Write(string.Format("Password is not valid for {0}.", userName), MessageType.Error);
                return false;
            }

            // Both are set together, and only after every check has passed.
            CurrentUser = userAccountInfo;
            IsAuthenticated = true;
            return true;
        }

        /// <summary>
        /// Clears the login state and the selected card source. The finally block clears
        /// CurrentUser and IsAuthenticated even if the try block throws.
        /// </summary>
        public void Logout()
        {
            try
            {
                IsAuthenticated = false;
                SelectedCardSource = null;
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
            finally
            {
                CurrentUser = null;
                IsAuthenticated = false;
            }
        }

        /// <summary>
        /// True only while LoadCardSource has stored a card source that Logout has not cleared.
        /// </summary>
        public bool IsCardSourceLoaded ()
        {
            try
            {
                return SelectedCardSource != null;
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
            return false;
        }

        /// <summary>
        /// Stores the result of GetCardSource even when it is null, so a failed load also unloads
        /// the previous card source.
        /// </summary>
        public bool LoadCardSource(int? cardSourceId)
        {
            SelectedCardSource = GetCardSource(cardSourceId);
            return SelectedCardSource != null;
        }

        /// <summary>
        /// Wraps the named table in a TableSource on the current Database and reads the rows that
        /// pass the filters, in the order given by orderCollection.
        /// </summary>
        public TableRows GetTableRecords(string tableName, string primaryKeyName, List<FilterCriteria> filterCriteriaList, IEnumerable<string> columnNames, List<KeyValuePair<string, bool>> orderCollection)
        {
            var tableRows = new TableRows(new TableSource(Database, tableName, primaryKeyName));
            // Passes false for the second argument of Read.
            tableRows.Read(columnNames, false, filterCriteriaList, orderCollection);
            return tableRows;
        }

        public TableRows GetTableRecords(string tableName, string primaryKeyName, List<FilterCriteria> filterCriteriaList, IEnumerable<string> columnNames)
        {
            return GetTableRecords(tableName, primaryKeyName, filterCriteriaList, columnNames, null);
        }

        /// <summary>
        /// Builds CardSourceSettings from the stored card source row. Without a login, or with a
        /// null id, it returns null without reading.
        /// </summary>
        public CardSourceSettings GetCardSource(int? cardSourceId)
        {
            if (!IsAuthenticated) return null;

            if(!cardSourceId.HasValue)
            {
                DalladexFileLogger.Instance().Write("Card source ID is null", MessageType.Error); return null;
            }

            try
            {
                // The id has already been checked to have a value, so this conversion just takes
                // that value.
                var cardSource = GetResCardSource(Convert.ToInt32(cardSourceId));
                if (cardSource == null)
                {
                    DalladexFileLogger.Instance().Write("Unable to read card source.", MessageType.Error); return null;
                }
                return new CardSourceSettings(cardSource);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                DalladexFileLogger.Instance().Write("Unable to get card source.", MessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// Ids below 1 and a missing connection are ignored. The update sets NdaSignedOn on the row
        /// whose ID matches, and failures are handled without being rethrown.
        /// </summary>
        internal void SetNdaSignedOnDate(int logPersonId)
        {
            try
            {
                if (ConnectionInfo == null || logPersonId < 1) return;

                var logPersonTable = new LogPersonTable { Id = logPersonId };
                var matchColumns = new List<string> { "ID" };
                var newValues = new List<KeyValuePair<string, object>>
                {
                    new KeyValuePair<string, object>("NdaSignedOn", DateTime.Now.RemoveMilliseconds())
                };
                // This Update overload has its own handler and returns 0 on failure, so a failed
                // write leaves the date unchanged without reaching the catch below.
                Instance().Update(logPersonTable, newValues, matchColumns, true);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// When signing once a year is off, only new visitors must sign: isRepeatVisitor true gives
        /// false. Otherwise the log person rows for this card source and card holder are read.
        /// </summary>
        internal bool DoesNdaNeedToBeSigned(int cardSourceId, string cardHolderId, bool signNdaOnceAYear, bool isRepeatVisitor)
        {
            try
            {
                if (!signNdaOnceAYear)
                {
                    return !isRepeatVisitor;
                }
                var filterCriteriaList = new List<FilterCriteria>
                {
                    new FilterCriteria("CardSourceID", DalladexCompareMethod.Equal, cardSourceId),
                    new FilterCriteria("CardHolderID", DalladexCompareMethod.Equal, cardHolderId)
                };
                // The first record of this ordering is taken as the one to check. The meaning of
                // the boolean flag here is defined by the table reader.
                var orderDescending = new List<KeyValuePair<string, bool>> { new KeyValuePair<string, bool>("NdaSignedOn", false) };
                var recordList = Instance().GetRecordList<LogPersonTable, LogPerson>(filterCriteriaList, orderDescending);
                // A card holder with no log person rows has never signed, so signing is required.
                if (recordList == null || recordList.Count < 1) return true;

                var logPerson = recordList.FirstOrDefault();
                // Example: a signature from 400 days ago gives 400 > 365, so true; one from 30
                // days ago gives false. A null date also gives true.
                return logPerson == null || (logPerson.NdaSignedOn == null) || (DateTime.Now - logPerson.NdaSignedOn.Value).TotalDays > 365;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return true;
        }

        /// <summary>
        /// Maps each database type to a boolean. Unlisted types and any handled exception give
        /// true.
        /// </summary>
        public bool IsFileBased()
        {
            try
            {
                switch (ConnectionInfo.DatabaseType)
                {
                    case DatabaseType.MsAccess:
                    case DatabaseType.VeldaVio:
                    case DatabaseType.MsSqlServer:
                    case DatabaseType.MySql:
                        return false;
                    case DatabaseType.Unknown:
                    case DatabaseType.Oracle:
                        return true;
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return true;
        }

        /// <summary>
        /// Volatile, so a thread that reads the field outside the lock sees a fully published
        /// instance.
        /// </summary>
        private static volatile VeldaVioDataManager _instance;
        private DatabaseConnectionInfo _connectionInfo;
        /// <summary>
        /// Guards only the lazy creation of the shared instance.
        /// </summary>
        private static readonly Object LockObject = new Object();
    }
}
