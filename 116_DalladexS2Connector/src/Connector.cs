using Dalladex.AccessConnector.Base;

namespace Dalladex.S2Connector
{
    /// <summary>
    /// Entry point used by the host program; every command is forwarded to the shared DriverManager
    /// instance.
    /// </summary>
    internal class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, ref resultXml);
        }
    }
}
