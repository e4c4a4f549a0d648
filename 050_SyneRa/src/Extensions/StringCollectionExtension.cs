using System.Collections.Generic;

namespace SyneRa.Extensions {
  public static class StringCollectionExtension
    {
        /// <summary>
        /// Only adds the string if it is not empty.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void AddIfNotEmpty(this List<string> stringCollection, string value)
        {
            // Also skips values already in the list, so the list holds no duplicates; the check is
            // a linear scan.
            if (string.IsNullOrEmpty(value) || stringCollection.Contains(value)) return;
            stringCollection.Add(value);
        }
    }
}
