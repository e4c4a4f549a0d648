/*
 * Holds the date-comparison note title and message, and returns both in that order. LoadObjects
 * builds one instance of each listed viewer and dialog type.
 */
#region

using System.Collections.Generic;

#endregion

namespace Dalladex.WatchListManager.Database
{
   public static class Localization
   {
      internal const string DateNoteTitle = "Important Note For Date Comparison";

      internal const string DateNoteMessage =
         "Date comparison is only supported for MS Access and MS SQL Server based Watch List databases. " +
         "The field type of the date comparison fields should be Date/Time.";

      public static List<string> GetProjectCaptions()
      {
         return new List<string> {DateNoteTitle, DateNoteMessage};
      }

      public static void LoadObjects()
      {
         // Each instance is discarded right away, so only its constructor has any effect.
         new Utilities.ImageViewer();
         new Views.WatchListResultsDialog();
         new Views.JDbWatchListSettings();
      }
   }
}
