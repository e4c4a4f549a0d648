/*
 * Sends the watch list database setup to the shared database settings form.
 */
using Dalladex.Database;
using Dalladex.Database.Views;

namespace Dalladex.WatchListManager.Database
{
   public static class Controller
   {
      #region Methods

      public static bool ShowDatabaseConfigurationDialog(ref DalladexDatabaseSettings databaseSettings)
      {
         // Sample tables are left out, and the form can replace the caller's settings through the
         // ref parameter.
         return Dalladex.Database.Views.Controller.ShowDatabaseSettingsForm(
            ref databaseSettings, SampleDatabaseTableIncludeFlags.NoSampleTables);
      }

      #endregion
   }
}
