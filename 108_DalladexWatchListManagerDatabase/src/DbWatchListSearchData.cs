using System.Collections.Generic;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database
{
   /// <summary>
   /// Represents the search parameters for the Database Watch List.
   /// </summary>
   public class DbWatchListSearchData : WatchListSearchData
   {
      #region Private methods

      /// <summary>
      /// Determines if all required fields are entered for a valid search.
      /// </summary>
      /// <param name="searchCriteria"></param>
      /// <param name="fieldMappings"></param>
      /// <returns></returns>
      protected override bool AreRequiredFieldsEntered(
         List<DalladexKeyValuePair<string, string>> searchCriteria,
         List<DalladexKeyValuePair<string, string>> fieldMappings)
      {
         // No field is required for this watch list, so this check always passes; validity rests
         // on the mapping check below.
         return true;
      }

      /// <summary>
      /// Are all key/value pairs mapped?
      /// </summary>
      /// <param name="searchCriteria"></param>
      /// <returns></returns>
      protected override bool AreCriteriaMappingsValid(List<DalladexKeyValuePair<string, string>> searchCriteria)
      {
         // A null or empty criteria list counts as invalid, so at least one pair is always
         // required.
         if (searchCriteria == null || searchCriteria.Count < 1) {
            return false;
         }

         for (int i = 0; i < searchCriteria.Count; i++) {
            bool isKeyEmpty = string.IsNullOrEmpty(searchCriteria[i].Key);
            bool isValueEmpty = string.IsNullOrEmpty(searchCriteria[i].Value);

            // A pair is valid only when key and value are both set or both empty; a half-filled
            // pair fails the whole list.
            if ((isKeyEmpty && !isValueEmpty) || (!isKeyEmpty && isValueEmpty)) {
               return false;
            }
         }
         return true;
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Overrides the base clone so the setup's clone gets the database type with its own pairs; the
      /// fresh instance is handed to the base to fill.
      /// </summary>
      public override WatchListSearchData DeepClone()
      {
         DbWatchListSearchData searchData = new DbWatchListSearchData();
         return (DbWatchListSearchData)base.DeepClone(searchData);
      }

      #endregion
   }
}
