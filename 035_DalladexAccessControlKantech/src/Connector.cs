/*
 * Sends commands straight on to the shared driver manager singleton and handles configuration by
 * opening a modal settings dialog on the given settings file.
 */
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Kantech.Views;

namespace Dalladex.AccessControl.Kantech
{
    public class Connector : IConnector
    {
        /// <inheritdoc />
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            // Let the driver manager handle the execution of the command.
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        /// <inheritdoc />
        public bool ShowConfigurationUi(string settingsXmlFileName)
        {
            AccessManagerUi dialog = new AccessManagerUi(settingsXmlFileName);
            // Only a true dialog result counts, so a false result or no result returns false.
            return dialog.ShowDialog() == true;
        }
    }
}
