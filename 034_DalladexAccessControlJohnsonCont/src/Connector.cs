using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.JohnsonControls.Views;

namespace Dalladex.AccessControl.JohnsonControls
{
  public class Connector : IConnector
  {
    /// <summary>
    /// All connectors share one DriverManager, so their commands run one after another.
    /// </summary>
    public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
    {
      return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
    }

    public bool ShowConfigurationUi(string settingsXml)
    {
      var ui = new AccessManagerUi(settingsXml);
      var result = ui.ShowDialog();
      // Only a dialog closed with Save counts as accepted; Cancel or closing gives false.
      return result == true;
    }
  }
}
