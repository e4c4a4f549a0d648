using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SyneRa;

namespace Dalladex.Database
{
    public static class DatabaseUtilities
    {
        private const string HiddenPassword = "*****";
        private static readonly string[] PasswordKeys = { "password", "pwd", "jet oledb:database password" };

        /// <summary>
        /// The table used when external databases are not allowed: the current product's
        /// free-edition sample table.
        /// </summary>
        public static string GetDefaultTableName()
        {
            return SampleTableTypeUtils.GetFreeEditionTableName(Features.Instance().Product);
        }

        /// <summary>
        /// The connection string with each password value replaced by asterisks; a string that
        /// cannot be parsed gives an empty string.
        /// </summary>
        public static string HidePasswordInConnectionString(string connectionString)
        {
            return EditPasswordKeys(connectionString, (builder, key) => builder[key] = HiddenPassword);
        }

        /// <summary>
        /// The connection string without its password entries; a string that cannot be parsed
        /// gives an empty string.
        /// </summary>
        public static string RemovePasswordFromConnectionString(string connectionString)
        {
            return EditPasswordKeys(connectionString, (builder, key) => builder.Remove(key));
        }

        private static string EditPasswordKeys(string connectionString, Action<DbConnectionStringBuilder, string> edit)
        {
            if (string.IsNullOrEmpty(connectionString))
                return string.Empty;

            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                List<string> passwordKeys = builder.Keys.Cast<string>().Where(key => PasswordKeys.Contains(key.ToLowerInvariant())).ToList();
                foreach (var key in passwordKeys)
                    edit(builder, key);
                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }
    }
}
