using System.Runtime.InteropServices;

namespace Dalladex.AccessConnector
{

  [Guid("E93DC028-3A58-47ef-8D73-2DB5E425A301")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class JAccessConnector: IAccessConnector
  {
    /// <summary>
    /// Execute the specified command
    /// </summary>
    /// <param name="acsType">Access control type to use for the command</param>
    /// <param name="command">Command to run</param>
    /// <param name="settingsXml">Xml string that contains the connection settings</param>
    /// <param name="recordValuesXml"> XML string the contains the values of the db columns</param>
    /// <param name="resultXml">
    ///   XML string that contains the specific column data that was modified. This is extracted from recordValuesXml
    /// </param>
    public bool ExecuteCommand(int acsType, int command, string settingsXml, string recordValuesXml, ref string resultXml)
    {
        // COM callers pass plain integers, which are cast to the enums unchecked. A value with no
        // plug-in module makes the call log an error and return false.
        return ControlManager.Instance.ExecuteCommand((Base.AcsTypes)acsType, (Base.AcsCommands)command, settingsXml,recordValuesXml, ref resultXml);
    }
  }

}
