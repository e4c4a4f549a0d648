using System.Collections.Generic;

namespace SyneRa.Extensions
{
    public static class ListExtension
    {
        /// <summary>
        /// Adds a clone of the passed in object to the end of the list.
        /// </summary>
        /// <typeparam name="T">The type of the item to add.</typeparam>
        /// <param name="list">The list that is being added to.</param>
        public static void AddClone<T>(this List<T> list, T value)
          where T : IDalladexCloneable<T>
        {
            // The list holds the clone, so later changes to the passed value do not reach the
            // stored item.
            var item = value.DeepClone();
            list.Add(item);
        }
    }
}
