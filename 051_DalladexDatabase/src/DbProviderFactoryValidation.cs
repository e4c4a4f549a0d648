/*
 * Makes sure the SQLite ADO.NET provider is registered in the process's DbProviderFactories
 * configuration table. It reads the "system.data" configuration section as a DataSet and adds a
 * row for System.Data.SQLite when no existing row names that invariant name. A missing section or
 * table raises InvalidOperationException, but every exception is passed to HandleException and is
 * not rethrown from this method.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using SyneRa.Exceptions;


namespace Dalladex.Database
{
  public static class DbProviderFactoryValidation
  {
    public static void ValidateSQLiteDbProviderFactory()
    {
      try
      {
        const string dbProviderFactoryName = "SQLite Data Provider";
        const string dbProviderFactoryDescription = ".Net Framework Data Provider for SQLite";
        const string dbProviderFactoryType = "System.Data.SQLite.SQLiteFactory, System.Data.SQLite";
        const string sqLiteProvider = "System.Data.SQLite";
        const string dbProviderFactoriesElement = "DbProviderFactories";

        var systemData = ConfigurationManager.GetSection("system.data") as DataSet;

        if (systemData == null)
        {
          throw new InvalidOperationException("Unable to open 'System.Data' from the configuration");
        }

        DataTable dbProviderFactories;
        if (systemData.Tables.Contains(dbProviderFactoriesElement))
        {
            dbProviderFactories = systemData.Tables[dbProviderFactoriesElement];
        }
        else
        {
          throw new InvalidOperationException("Unable to open the 'DbProviderFactories' table");
        }

          // Column index 2 holds the invariant name, so a row is matched on "System.Data.SQLite"
          // alone. When none matches, the new row's four values go in the order name, description,
          // invariant name, type.
          var sqLite =
          dbProviderFactories.Rows.Cast<DataRow>().FirstOrDefault(o => o[2] != null && o[2].ToString() == sqLiteProvider);

          if (sqLite == null) dbProviderFactories.Rows.Add(new[] { dbProviderFactoryName, dbProviderFactoryDescription, sqLiteProvider, dbProviderFactoryType });
      }
      catch (Exception exception)
      {
          exception.HandleException();
      }
    }
  }
}
