using System.Diagnostics;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.ShiCCure9000.Views;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.ShiCCure9000
{
    /// <summary>
    /// Thin adapter: every command goes through the DriverManager singleton, so all Connector
    /// instances share one lock and one settings mapping.
    /// </summary>
    public class Connector : IConnector
    {
        #region IConnector Members

        /// <summary>
        /// Process the given command.
        /// </summary>
        /// <param name="command">The command to process.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values in XML format, specifically:
        /// <para>&lt;recordvalues&gt;&lt;record&gt;&lt;value name="value1"&gt;value1&lt;/value&gt;
        /// &lt;value name="value2"&gt;value2&lt;/value&gt;
        /// &lt;value name="value3"&gt;value3&lt;/value&gt;&lt;/record&gt;&lt;/recordvalues&gt;</para>
        /// </param>
        /// <param name="commandResult">The returned command result.</param>
        /// <returns>Returns true on success, false on failure.</returns>
        public bool ExecuteCommand(AcsCommands command, string settingsXml,
            string recordValuesXml, out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        /// <summary>
        /// Show the configuration UI.
        /// </summary>
        /// <param name="settingsXml">The current settings XML.</param>
        /// <returns>true when the settings were saved; false on cancel or close.</returns>
        public bool ShowConfigurationUi(string settingsXml)
        {
            // Only Save sets the dialog result to true.
            return new AccessManagerUi(settingsXml).ShowDialog() == true;
        }

        #endregion
    }
}
