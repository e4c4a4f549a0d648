/*
 * Thin wrappers over ConfigurationManager. HandleException's result decides whether an error is
 * rethrown or replaced by a fallback value.
 */
using System;
using System.Configuration;
using SyneRa.Exceptions;

namespace SyneRa
{
    public class ConfigurationHelper
    {
        public static string GetAppSettingsItem(string key)
        {
            try
            {
                // A missing key returns null from AppSettings; the empty string is returned only
                // when an exception is swallowed.
                return ConfigurationManager.AppSettings[key];
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;

                return string.Empty;
            }
        }

        public static ConnectionStringSettings GetConnectionStringsSettings(string key)
        {
            try
            {
                // A missing name returns null, the same as the swallowed-error fallback.
                return ConfigurationManager.ConnectionStrings[key];
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;

                return null;
            }
        }
    }
}
