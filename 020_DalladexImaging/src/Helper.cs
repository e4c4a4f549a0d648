using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace Dalladex.Imaging
{
    /// <summary>
    /// Generic helper methods.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Gets the enum desctiption dictionay.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Dictionary<string, T> GetEnumDesctiptionDictionay<T>() where T : struct, IConvertible
        {
            // Builds a lookup from each member's DescriptionAttribute text to its value. Members
            // without the attribute are left out. Two members with the same description make Add
            // throw an ArgumentException.
            Type type = typeof(T);
            Type attributeType = typeof(DescriptionAttribute);
            Dictionary<string, T> dictionary = new Dictionary<string, T>();

            foreach (object value in Enum.GetValues(type))
            {
                // Looks up the member by name so its attributes can be read. When several members
                // share one numeric value, GetValues and ToString both land on a single name.
                MemberInfo[] members = type.GetMember(value.ToString());

                if (members != null && members.Length > 0)
                {
                    object[] attributes = members.First().GetCustomAttributes(attributeType, false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        // Only the first DescriptionAttribute counts. The non-inherited lookup
                        // above limits this to attributes declared on the member itself.
                        string description = (attributes.First() as DescriptionAttribute).Description;
                        dictionary.Add(description, (T)value);
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Gets the enum value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dict">The dict.</param>
        /// <param name="description">The description.</param>
        /// <returns></returns>
        public static T GetEnumValue<T>(Dictionary<string, T> dict, string description)
            where T : struct, IConvertible
        {
            // An unknown description gives default(T), the member with value zero. Callers cannot
            // tell that apart from a real match on that member.
            if (dict.ContainsKey(description))
            {
                return dict[description];
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Gets the enum description.
        /// </summary>
        /// <param name="dict">The dict.</param>
        /// <param name="value">The value.</param>
        /// <returns>The description of value given its enum value.</returns>
        public static string GetEnumDescription<T>(Dictionary<string, T> dict, T value) where T : struct, IConvertible
        {
            // A linear search by value. If several descriptions map to the same value, the first
            // pair in enumeration order wins. A value with no entry gives an empty string.
            if (dict.ContainsValue(value))
            {
                return dict.First(v => v.Value.Equals(value)).Key;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
