/*
 * Builds a map from DescriptionAttribute text to enum members and looks members up in either
 * direction, such as turning a displayed "1.5" into ComStopBits15 and back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Dalladex.ComPort
{
    public static class Helper
    {
        public static Dictionary<string, T> GetEnumDescriptionDictionay<T>() where T : struct, IConvertible
        {
            var type = typeof(T);
            var desc = typeof(DescriptionAttribute);
            var dict = new Dictionary<string, T>();

            foreach (var val in Enum.GetValues(type))
            {
                var memInfo = type.GetMember(val.ToString());

                if ((memInfo == null) || (memInfo.Length == 0)) continue;

                var attribs = memInfo.First().GetCustomAttributes(desc, false);

                // Members without a Description are skipped, so they never appear in the
                // dictionary.
                if ((attribs == null) || (attribs.Length == 0)) continue;

                var description = (attribs.First() as DescriptionAttribute).Description;
                // Dictionary.Add throws if two members share the same description text.
                dict.Add(description, (T)val);
            }

            return dict;
        }

        public static T GetEnumValue<T>(Dictionary<string, T> dict, string description) where T : struct, IConvertible
        {
            if (dict.ContainsKey(description))
                return dict[description];
            // An unknown description returns the enum's zero value, e.g. ComParityNone or
            // ComStopBits1, rather than failing.
            return default(T);
        }

        public static string GetEnumDescription<T>(Dictionary<string, T> dict, T value) where T : struct, IConvertible
        {
            return dict.ContainsValue(value) ? dict.First(v => v.Value.Equals(value)).Key : string.Empty;
        }
    }
}
