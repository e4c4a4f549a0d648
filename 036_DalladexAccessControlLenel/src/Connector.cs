using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Lenel.Views;

namespace Dalladex.AccessControl.Lenel
{
    public class Connector : IConnector
    {
        /// <summary>
        /// Hands the command to the shared DriverManager singleton, which fills commandResult.
        /// </summary>
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        public bool ShowConfigurationUi(string settingsXml)
        {
            // Returns true only when the dialog was closed with Save; a cancel gives false.
            return new AccessManagerUi(settingsXml).ShowDialog() == true;
        }
    }
}
