using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Dsx.Views;
using SyneRa.Logging;

namespace Dalladex.AccessControl.Dsx
{
    /// <summary>
    /// Entry point the host program loads. It forwards commands and the configuration dialog to
    /// this module.
    /// </summary>
    public class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            // Every call goes through the shared DriverManager instance. It serializes commands
            // and owns the CommandResult handed back in commandResult.
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        public bool ShowConfigurationUi(string settingsXml)
        {
            var accessMgr = new AccessManagerUi(settingsXml);
            // Only a dialog closed with Save counts as accepted; Cancel or closing gives false.
            return accessMgr.ShowDialog() == true;
        }
    }
}
