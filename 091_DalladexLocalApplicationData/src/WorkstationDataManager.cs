/*
 * Keeps per-workstation settings in a Registry table of a workstation SQLite file, with each value
 * stored as UTF-8 bytes. The shared instance reads every row into an in-memory dictionary when it
 * is built and pulls out the last user name and the chosen desktop product. Reads then come only
 * from that dictionary; writes go to the database first and then replace the dictionary entry. The
 * database is found through the WorkstationDataEntities connection string in configuration, or the
 * built-in one, and only its provider part is opened, through SqliteConnectionInfo.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.EntityClient;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;

namespace Dalladex.LocalApplicationData
{
	// File name = Workstation.sqlite
	public class WorkstationDataManager
	{
		private static readonly object LockObject = new object();

		#region Keys used in the Table
		private const string WorkstationDataKeyLastUserName = "LastUserName";
		private const string WorkstationDataKeySelectedDesktopProduct = "selectedDesktopProduct";
		#endregion

		/// <summary>
		/// Holds every row read at construction plus later writes; values read from the file are
		/// strings, while values set at run time keep the type the caller passed.
		/// </summary>
		private readonly Dictionary<string, object> _workstationDataRegistryItems = new Dictionary<string, object>();
		private static WorkstationDataManager _instance;
		/// <summary>
		/// Built-in Entity Framework connection string; GetWorkstationDatabase uses only its
		/// provider connection string, the data source under |DataDirectory|.
		/// </summary>
		private const string WorkstationDataConnectionString = "metadata=res://*/WorkstationDataModel.csdl|res://*/WorkstationDataModel.ssdl|res://*/WorkstationDataModel.msl;provider=System.Data.SQLite;provider connection string='data source=\"|DataDirectory|\\workstation.sqlite\"'";

		public string LastUserName { get; private set; }
		public Product SelectedDesktopProduct { get; private set; }

		/// <summary>
		/// Only an OleDbException from construction is caught and passed to HandleException; other
		/// exception types reach the caller unchanged.
		/// </summary>
		public static WorkstationDataManager Instance()
		{
			try
			{
				CreateInstance();
			}
			catch (OleDbException ex)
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

		public static WorkstationDataManager Reset()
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
					_instance = new WorkstationDataManager();
				}
			}
		}

		/// <summary>
		/// Checks the SQLite provider factory, then loads every row; Dictionary.Add throws if two
		/// rows share a key.
		/// </summary>
		private WorkstationDataManager()
		{
			DbProviderFactoryValidation.ValidateSQLiteDbProviderFactory();

			foreach (Registry table in new RegistryTable().ReadRecords(GetWorkstationDatabase()))
			{
				var value = new UTF8Encoding().GetString(table.Value);
				_workstationDataRegistryItems.Add(table.Key, value);
			}

			if (_workstationDataRegistryItems.ContainsKey(WorkstationDataKeySelectedDesktopProduct))
			{
				// The product is stored as its integer value in text, so "2" becomes (Product)2.
				SelectedDesktopProduct = (Product)Convert.ToInt32(_workstationDataRegistryItems[WorkstationDataKeySelectedDesktopProduct]);
			}

			if (_workstationDataRegistryItems.ContainsKey(WorkstationDataKeyLastUserName))
			{
				LastUserName = _workstationDataRegistryItems[WorkstationDataKeyLastUserName].ToString();
			}
		}

		/// <summary>
		/// Found values come back as their ToString text, so a value set as the int 5 returns "5";
		/// a missing key returns defaultValue, or an empty string when that is null.
		/// </summary>
		public object GetWorkstationRegistryObject(string key, object defaultValue = null)
		{
			try
			{
				object result;
				_workstationDataRegistryItems.TryGetValue(key, out result);
				if (result != null) return result.ToString();

				return defaultValue ?? string.Empty;
			}
			catch (Exception)
			{
				return defaultValue ?? string.Empty;
			}
		}

		/// <summary>
		/// The database write comes first, so if it throws the cache keeps its old entry; Remove
		/// then Add leaves exactly one entry for the key.
		/// </summary>
		public void SetWorkstationRegistryObject(string key, object value)
		{
			SetWorkstationKeyValuePair(key, value);
			_workstationDataRegistryItems.Remove(key);
			_workstationDataRegistryItems.Add(key, value);
		}

		public void SaveDesktopProduct(Product selectedDesktopProduct)
		{
			SelectedDesktopProduct = selectedDesktopProduct;
			SetWorkstationRegistryObject(WorkstationDataKeySelectedDesktopProduct, ((int)selectedDesktopProduct).ToString());
		}

		public void SaveLastUsedUserName(string username)
		{
			LastUserName = username;
			SetWorkstationRegistryObject(WorkstationDataKeyLastUserName, username);
		}

		/// <summary>
		/// A configured WorkstationDataEntities connection string wins; a missing entry or an empty
		/// string falls back to the built-in constant.
		/// </summary>
		private static string GetWorkstationDataConnectionString()
		{
			var connectionStringSettings = ConfigurationManager.ConnectionStrings["WorkstationDataEntities"];
			if (connectionStringSettings == null)
			{
				return WorkstationDataConnectionString;
			}

			var connectionString = connectionStringSettings.ToString();
			if (string.IsNullOrEmpty(connectionString))
			{
				return WorkstationDataConnectionString;
			}

			return connectionString;
		}

		/// <summary>
		/// Converts the value with Convert.ToString and stores its UTF-8 bytes, updating when a row
		/// with this key exists and inserting otherwise; each call opens a new database object.
		/// </summary>
		private void SetWorkstationKeyValuePair(string key, object value)
		{
			var byteArray = new UTF8Encoding().GetBytes(Convert.ToString(value));
			var database = GetWorkstationDatabase();
			var registry = new RegistryTable { Key = key, Value = byteArray };
			if (new RegistryTable { Key = key }.Read(database))
			{
				registry.Update(database);
			}
			else
			{
				registry.Insert(database);
			}
		}

		/// <summary>
		/// The SQLite file named by the store part of the Entity Framework connection string, opened
		/// through the table maps of Dalladex.Database (Entity Framework does not run under Mono).
		/// </summary>
		private static Microsoft.Practices.EnterpriseLibrary.Data.Database GetWorkstationDatabase()
		{
			var connectionStringBuilder = new EntityConnectionStringBuilder(GetWorkstationDataConnectionString());
			return new SqliteConnectionInfo { CustomConnectionString = connectionStringBuilder.ProviderConnectionString }.CreateDatabase();
		}
	}
}
