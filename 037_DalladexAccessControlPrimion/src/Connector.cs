namespace Dalladex.AccessControl.Primion
{
    using Dalladex.AccessControl.Base;

    /// <summary>
    /// Thin entry point for the host: every call goes through the DriverManager singleton, so all
    /// connector instances share one settings, result and lock state.
    /// </summary>
    public class Connector : IConnector
    {
        /// <summary>
        /// Executes the specified access control command
        /// based in the specified settings and record values
        /// passed
        /// </summary>
        /// <param name="command">The command to be performed e.g. Checkin</param>
        /// <param name="settingsXml">The configuration xml</param>
        /// <param name="recordValuesXml">Values to be transfered to the access control
        /// system.
        /// </param>
        /// <param name="commandResult">The result of the operation</param>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        /// <summary>
        /// Displays the configuration UI for the access control
        /// driver.
        /// </summary>
        /// <param name="settingsXml">The configuration settings</param>
        public bool ShowConfigurationUi(string settingsXml)
        {
            var ui = new Views.AccessManagerUi(settingsXml);

            // Only a dialog closed with Save counts as accepted; Cancel or closing gives false.
            return ui.ShowDialog() == true;
        }
    }
}
