/*
 * Keeps application settings as key/value rows in a Registry table inside a local SQLite data
 * file, behind one shared instance. Callers get the instance through Instance and then call Load,
 * which sets the file path and database; until then IsLoaded is false and every read or write is
 * made against a null database. The typed getters read a string through GetValueFromRegistryTable
 * and turn it into an int, date, bool or options object, with a default when the row is missing or
 * empty. Some of these getters also write a row on first use. All table access is serialized on
 * the same static lock that guards instance creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.LocalApplicationData
{
	// File name = dalladexLocalApplicationData.dat
	public class LocalApplicationDataManager
	{
		#region Keys

		/// <summary>
		/// Registry-table keys for the paging, delay and skip settings read at the end of the
		/// class; the other getters pass their keys as literals.
		/// </summary>
		private const string RecordResultLimitKey = "recordResultLimit";
		private const string ResultPageSizeKey = "resultPageSize";
		private const string ActionDelayTimeKey = "actionDelayTime";
		private const string SkipDetailKey = "skipDetail";
		#endregion

		/// <summary>
		/// Guards creation of _instance and every registry-table operation; Monitor locks are
		/// reentrant, so WriteValueToRegistryTable can call IsKeyPresentInRegistryTable while it
		/// already holds this lock.
		/// </summary>
		private static readonly object LockObject = new object();
		private static LocalApplicationDataManager _instance;
		// This file's reading time is more so storing its path instead of database and reading it whenever required
		private string _localApplicationDataFilePath;
		private const string DalladexLocalApplicationDataFile = "dalladexLocalApplicationData.dat";
		private Microsoft.Practices.EnterpriseLibrary.Data.Database _localApplicationDataDatabase;

		/// <summary>
		/// Returns the shared instance, creating it on first call. If creation throws, _instance is
		/// cleared and HandleException decides whether to rethrow or to return null.
		/// </summary>
		public static LocalApplicationDataManager Instance()
		{
			try
			{
				CreateInstance();
			}
			catch (Exception ex)
			{
				// If there is an sql error, invalidate the current object

				_instance = null;

				// Handle the exception
				// If rethrow is true, the caller should only do logging or cleanup and rethrow the exception
				// If rethrow is false, the caller should continue working if required
				if (ex.HandleException())
				{
					throw;
				}
			}

			return _instance;
		}

		/// <summary>
		/// Drops the current instance and builds a new one; the new instance is not loaded, so Load
		/// must run again before any registry access.
		/// </summary>
		public static LocalApplicationDataManager Reset()
		{
			_instance = null;
			return Instance();
		}

		private static void CreateInstance()
		{
			lock (LockObject)
			{
				if (_instance == null)
				{
					_instance = new LocalApplicationDataManager();
				}
			}
		}

		private LocalApplicationDataManager()
		{
			_localApplicationDataFilePath = string.Empty;
			_localApplicationDataDatabase = null;
		}

		/// <summary>
		/// Looks for the data file in the folder from AppFolderPaths.GetDataFolder. If it is
		/// absent, returns false and leaves path and database unchanged, so IsLoaded keeps its
		/// earlier answer. A second successful call opens a new database object for the same file.
		/// </summary>
		public bool Load()
		{
			// Default place for this file
			var localApplicationDataFilePath = Path.Combine(AppFolderPaths.GetDataFolder(), DalladexLocalApplicationDataFile);

			// File not found
			if (!File.Exists(localApplicationDataFilePath))
			{
				return false;
			}

			_localApplicationDataFilePath = localApplicationDataFilePath;
			// Create database (a SQLite file under the Jet file's name: Jet does not run under Mono)
			var databaseConnectionInfo = new SqliteConnectionInfo { DataSource = _localApplicationDataFilePath };
			_localApplicationDataDatabase = databaseConnectionInfo.CreateDatabase();

			return true;
		}

		public bool IsLoaded()
		{
			return _localApplicationDataDatabase != null;
		}

		/// <summary>
		/// A non-empty CompanyAddress row is parsed into connection info; a missing or empty row
		/// falls back to a JltFile connection on the sample company file, flagged as VeldaVio.
		/// </summary>
		public DatabaseConnectionInfo GetVeldaVioConnectionInfo()
		{
			// Get value in CompanyAddress
			var companyAddress = GetValueFromRegistryTable("CompanyAddress");

			// Parse company address if value was found
			if (!string.IsNullOrEmpty(companyAddress))
			{
				return ConnectionInfoUtilities.ParseVeldaVioCompanyAddress(companyAddress);
			}

			// Assume a sample database

			var sampleDatabaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.JltFile);
			sampleDatabaseConnectionInfo.IsVeldaVio = true;
			sampleDatabaseConnectionInfo.DataSource = AppFolderPaths.GetSampleCompanyFilePath();

			// Return sample connection info
			return sampleDatabaseConnectionInfo;
		}

		/// <summary>
		/// On first call the row is missing, so the executing assembly's four-part version is
		/// stored and returned; later calls return the stored text even after the assembly version
		/// changes.
		/// </summary>
		public string GetDbVersion()
		{
			var value = GetValueFromRegistryTable("DbVersion");
			if (string.IsNullOrEmpty(value))
			{
				// DbVersion registry does not exist. Just write the application version
				value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				WriteValueToRegistryTable("DbVersion", value);
			}

			return value;
		}

		/// <summary>
		/// Returns -1 both for a missing row and for text that int.TryParse rejects, so callers
		/// cannot tell the two apart.
		/// </summary>
		public int GetLightClientTask()
		{
			var lightClientTask = GetValueFromRegistryTable("LightClientTask");
			if (string.IsNullOrEmpty(lightClientTask))
			{
				return -1;
			}

			int lightClientTaskInt;
			if (!int.TryParse(lightClientTask, out lightClientTaskInt))
			{
				return -1;
			}

			return lightClientTaskInt;
		}

		/// <summary>
		/// DateTime.MinValue stands for both a missing and an unparseable row; DateTime.TryParse
		/// uses the current culture.
		/// </summary>
		public DateTime GetFirstLoadDate()
		{
			var firstLoadDateString = GetValueFromRegistryTable("AppFirstExecutionDate");
			if (string.IsNullOrEmpty(firstLoadDateString))
			{
				return DateTime.MinValue;
			}

			DateTime firstLoadDate;
			if (!DateTime.TryParse(firstLoadDateString, out firstLoadDate))
			{
				return DateTime.MinValue;
			}

			return firstLoadDate;
		}

		/// <summary>
		/// A missing row counts as a first run: the current time is written and also returned, from
		/// two separate DateTime.Now reads. Text that fails to parse gives DateTime.MinValue and is
		/// not rewritten.
		/// </summary>
		public DateTime GetLastExecutionDateTime()
		{
			var lastExeDateTime = GetValueFromRegistryTable("AppLastExecutionDateTime");
			if (string.IsNullOrEmpty(lastExeDateTime))
			{
				// Set last execution date time to now
				SetLastExecutionDateTime();
				return DateTime.Now;
			}

			DateTime dtTime;
			if (!DateTime.TryParse(lastExeDateTime, out dtTime))
			{
				return DateTime.MinValue;
			}

			return dtTime;
		}

		public void SetLastExecutionDateTime()
		{
			// Stored with DateTime.ToString in the current culture's format, which
			// GetLastExecutionDateTime parses back under the same culture.
			WriteValueToRegistryTable("AppLastExecutionDateTime", DateTime.Now.ToString());
		}

		public WorkstationOptions GetWorkstationOptions()
		{
			// BinaryValue WorkstationProperties
			var xml = GetBinaryValueFromRegistryTable("WorkstationProperties");
			return ParseWorkstationOptions(xml);
		}

		/// <summary>
		/// Returns null only for null input; any other string goes to ReadXml on a fresh options
		/// object.
		/// </summary>
		private static WorkstationOptions ParseWorkstationOptions(string xml)
		{
			if (xml == null)
			{
				return null;
			}

			var options = new WorkstationOptions();
			options.ReadXml(xml);
			return options;
		}

		#region Db Operations
		/// <summary>
		/// True when a row with this key exists; the registry object filled by Read is thrown away.
		/// </summary>
		public bool IsKeyPresentInRegistryTable(string key)
		{
			lock (LockObject)
			{
				var registry = new LocalApplicationDataRegistryTable { Key = key };
				return registry.Read(_localApplicationDataDatabase);
			}
		}

		public string GetValueFromRegistryTable(string key)
		{
			lock (LockObject)
			{
				var registry = new LocalApplicationDataRegistryTable { Key = key };
				// A missing key gives an empty string, which the typed getters below treat as
				// unset.
				return registry.Read(_localApplicationDataDatabase) ? registry.Value : string.Empty;
			}
		}

		public string GetBinaryValueFromRegistryTable(string key)
		{
			lock (LockObject)
			{
				var registry = new LocalApplicationDataRegistryTable { Key = key };
				if (!registry.Read(_localApplicationDataDatabase))
				{
					return string.Empty;
				}
				// The BinaryValue column is decoded into a string by DalladexBlobToString; a
				// missing key gives an empty string.
				string value;
				registry.BinaryValue.DalladexBlobToString(out value);
				return value;
			}
		}

		/// <summary>
		/// Upsert: an existing key is updated through the Key primary-key column, with only the Key
		/// and Value columns in the update list, so BinaryValue is left alone; a new key is
		/// inserted.
		/// </summary>
		public void WriteValueToRegistryTable(string key, string value)
		{
			lock (LockObject)
			{
				var registry = new LocalApplicationDataRegistryTable { Key = key, Value = value };
				if (_instance.IsKeyPresentInRegistryTable(key))
				{
					var updateValues = new List<KeyValuePair<string, object>>();
					updateValues.Add(new KeyValuePair<string, object>("Key", key));
					updateValues.Add(new KeyValuePair<string, object>("Value", value));

					var primaryKeyColumnNames = new List<string> { "Key" };
					registry.Update(_localApplicationDataDatabase, updateValues, primaryKeyColumnNames, true);
				}
				else
				{
					registry.Insert(_localApplicationDataDatabase);
				}
			}
		}

		/// <summary>
		/// Does nothing when the key is absent; otherwise deletes the row matched on the Key
		/// primary-key column.
		/// </summary>
		public void DeleleValueFromRegistryTable(string key)
		{
			lock (LockObject)
			{
				var registry = new LocalApplicationDataRegistryTable { Key = key };
				if (!_instance.IsKeyPresentInRegistryTable(key))
				{
					return;
				}

				var deletePrimaryKeyColumnNames = new List<string> { "Key" };
				registry.Delete(_localApplicationDataDatabase, null, null, deletePrimaryKeyColumnNames, true);

			}
		}
		#endregion

		#region Increasing the values on few page

		/// <summary>
		/// Missing or empty gives 0; non-numeric text makes Convert.ToInt32 throw FormatException,
		/// so the int getters here do not fall back to their defaults on bad data.
		/// </summary>
		public int GetRecordResultLimit()
		{
			var recordResultLimit = GetValueFromRegistryTable(RecordResultLimitKey);
			if (string.IsNullOrEmpty(recordResultLimit))
			{
				return 0;
			}

			return Convert.ToInt32(recordResultLimit);
		}

		/// <summary>
		/// Defaults to 100 when unset.
		/// </summary>
		public int GetResultPageSize()
		{
			var resultPageSize = GetValueFromRegistryTable(ResultPageSizeKey);
			if (string.IsNullOrEmpty(resultPageSize))
			{
				return 100;
			}

			return Convert.ToInt32(resultPageSize);
		}

		/// <summary>
		/// Defaults to 1000 when unset.
		/// </summary>
		public int GetActionDelayTime()
		{
			var actionDelayTime = GetValueFromRegistryTable(ActionDelayTimeKey);
			if (string.IsNullOrEmpty(actionDelayTime))
			{
				return 1000;
			}

			return Convert.ToInt32(actionDelayTime);
		}

		/// <summary>
		/// Unset reads as false; otherwise Convert.ToBoolean accepts True or False in any casing
		/// and throws FormatException for other text.
		/// </summary>
		public bool GetSkipDetail()
		{
			var skipDetail = GetValueFromRegistryTable(SkipDetailKey);
			return (!string.IsNullOrEmpty(skipDetail) && Convert.ToBoolean(skipDetail));
		}
		#endregion
	}
}
