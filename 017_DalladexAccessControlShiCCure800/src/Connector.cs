/*
 * Forwards commands to the process-wide DriverManager and opens the settings dialog modally,
 * reporting true only when the dialog closes with a true result, which only its Save button sets.
 */
using System.Windows;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.ShiCCure800.Views;

namespace Dalladex.AccessControl.ShiCCure800
{
    public class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
        	return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        public bool ShowConfigurationUi(string settingsXml)
        {
            var ui = new AccessManagerUi(settingsXml);
        	return ui.ShowDialog() == true;
        }
    }
}
