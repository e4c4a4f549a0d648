using System;
using System.Collections.Generic;
using System.Linq;

namespace SyneRa
{
    /// <summary>
    /// Enum helpers for filling lists and combos.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Every member of the enum T, in the order of their values.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
