using System.Collections.Generic;
using SyneRa;
using Dalladex.Database;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database
{
   /// <summary>
   /// Represents the setup for the Database Watch List.
   /// </summary>
   public class DbWatchListSetup : WatchListSetup<DbWatchListConnectionSettings, DbWatchListSearchData, DbWatchListSetup>
   {
      public DbWatchListSetup()
      {
         SetupXmlTag = "DbWatchListSetup";
      }

      /// <summary>
      /// This method will populate any default search criteria that can be mapped from the card source fields.
      /// </summary>
      public void AutoMapFields(List<string> cardSourceFields)
      {
         //always clear out the search criteria to get back to a single pair mapping
         this.SearchData.SearchCriteria1.Clear();
         // Both criteria sets are cleared, so anything mapped in the second set is lost on
         // auto-map.
         this.SearchData.SearchCriteria2.Clear();

         //get the database fields of the watch list to use for auto mapping.
         List<string> watchListFields = Driver.GetDatabaseFieldNames(this.ConnectionSettings);

         //use the fist name field and auto map the watch list search and card source fields
         //only add the mapping if we can map to both watch list field and card source
         string cardSourceField = AutoMapper.AutoMapItem("firstName", cardSourceFields);
         // Returns an empty list when the connection is not configured, so the name mapping is
         // then skipped.
         string watchListKey = AutoMapper.AutoMapItem("firstName", watchListFields);
         // A pair is added only when both sides map, so a half pair that the mapping check would
         // reject is never stored.
         if (!string.IsNullOrEmpty(cardSourceField) && !string.IsNullOrEmpty(watchListKey)) {
            this.SearchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>
            {
               Key = watchListKey,
               Value = cardSourceField
            });
         }

         //use the last name field and auto map the watch list search and card source fields
         //only add the mapping if we can map to both watch list field and card source
         cardSourceField = AutoMapper.AutoMapItem("lastName", cardSourceFields);
         // Last name goes into the same first set as first name, so both must match together
         // rather than as alternatives.
         watchListKey = AutoMapper.AutoMapItem("lastName", watchListFields);
         if (!string.IsNullOrEmpty(cardSourceField) && !string.IsNullOrEmpty(watchListKey)) {
            this.SearchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>
            {
               Key = watchListKey,
               Value = cardSourceField
            });
         }
      }

      public override bool AreConnectionSettingsConfigured()
      {
         // Configured means only that a non-empty connection string can be built; the database is
         // not contacted.
         return !string.IsNullOrEmpty(ConnectionSettings.BuildConnectionString());
      }
   }
}
