using Dalladex.AccessControl.Amag.Views;
using Dalladex.AccessControl.Base;

namespace Dalladex.AccessControl.Amag
{
    /// <summary>
    /// Entry point for the host program; all work goes through the DriverManager singleton.
    /// </summary>
    public class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml,  out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
         }

        public bool ShowConfigurationUi(string settingsXml)
        {
            var ui = new AccessManagerUi(settingsXml);
            // Reports true only when the dialog closed with an accepted result; a cancel
            // returns false.
            return ui.ShowDialog() == true; 
        }
    }
}
