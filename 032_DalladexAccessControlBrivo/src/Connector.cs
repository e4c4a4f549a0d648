using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Brivo.Views;

namespace Dalladex.AccessControl.Brivo
{
    /// <summary>
    /// Plugin entry point. It forwards commands to the shared DriverManager singleton.
    /// </summary>
    public class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        public bool ShowConfigurationUi(string settingsXml)
        {
            AccessManagerUi dialog = new AccessManagerUi(settingsXml);
            // This returns true only when the dialog is accepted; a cancelled or closed
            // dialog returns false.
            return dialog.ShowDialog() == true;
        }
    }
}
