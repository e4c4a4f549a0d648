/*
 * Returns the DescriptionAttribute text declared on an enum value's field, or the value's name
 * when no such attribute is declared.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace SyneRa.Extensions
{
    public static class EnumExtension
    {
        public static string Description(this Enum value)
        {
            var attributes =
              value.GetType()
              .GetField(value.ToString())
              .GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Any() ? (attributes.First() as DescriptionAttribute).Description : value.ToString();
        }
    }
}
