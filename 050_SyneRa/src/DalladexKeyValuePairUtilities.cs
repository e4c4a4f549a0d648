/*
 * Lookup and formatting helpers over lists of string key/value pairs. A pair counts as mapped when
 * both its key and value are non-empty, and each method returns an empty string, an empty list or
 * false when the list it starts from is null.
 */
using SyneRa.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyneRa
{
    public static class DalladexKeyValuePairUtilities
    {
        /// <summary>
        /// Returns the value of the first pair whose key matches case-sensitively under the
        /// invariant culture; an empty string stands for no match, a null list or an empty key.
        /// Example: with keys "A" and "a" and keyToFind "a", the second pair's value is returned.
        /// </summary>
        public static string GetValueFromList(List<DalladexKeyValuePair<string, string>> dataPairs, string keyToFind)
        {
            if (dataPairs == null || string.IsNullOrEmpty(keyToFind))
            {
                return string.Empty;
            }

            for (int i = 0; i < dataPairs.Count; i++)
            {
                try
                {
                    if (String.Compare(dataPairs[i].Key, keyToFind, false, CultureInfo.InvariantCulture) == 0)
                        return dataPairs[i].Value;
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// This function returns a collection of Values that are contained in the compareList but not in the originalList
        /// </summary>
        public static List<string> GetMissingValuesFromList(List<DalladexKeyValuePair<string, string>> originalList, List<DalladexKeyValuePair<string, string>> compareList)
        {
            var missingList = new List<string>();
            if (originalList == null)
            {
                return missingList;
            }

            if (originalList.Count < 1)
            {
                return missingList;
            }

            // Only pairs with a key but an empty value are looked up; each adds the value of the
            // first compareList pair with the same key, at most one per original item. Example:
            // original ("x","") and compare ("x","5") give ["5"].
            foreach (DalladexKeyValuePair<string, string> originalItem in originalList)
            {
                if (String.IsNullOrEmpty(originalItem.Key))
                {
                    continue;
                }

                if (String.IsNullOrEmpty(originalItem.Value) == false)
                {
                    continue;
                }

                foreach (DalladexKeyValuePair<string, string> items in compareList)
                {
                    if (String.Equals(items.Key, originalItem.Key) == false)
                        continue;

                    missingList.Add(items.Value);
                    break;
                }
            }

            return missingList;
        }

        /// <summary>
        /// Returns true at the first pair with both a non-empty key and a non-empty value.
        /// </summary>
        public static bool AreAnyListItemsMapped(List<DalladexKeyValuePair<string, string>> list)
        {
            if (list == null || list.Count < 1)
            {
                return false;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (string.IsNullOrEmpty(list[i].Key))
                {
                    continue;
                }

                if (string.IsNullOrEmpty(list[i].Value))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a full text string 
        /// </summary>
        public static string GenerateKeyValueDisplayString(List<DalladexKeyValuePair<string, string>> list)
        {
            // Joins pairs that have a value as "Key = Value" separated by ", ", leaving out pairs
            // with an empty value. Example: (a,"1"), (b,""), (c,"3") give "a = 1, c = 3".
            if (list == null)
            {
                return string.Empty;
            }

            var text = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                string value = list[i].Value;
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }

                if (string.IsNullOrEmpty(text) == false)
                {
                    text += ", ";
                }

                text += list[i].Key + " = " + value;
            }

            return text;
        }
    }
}
