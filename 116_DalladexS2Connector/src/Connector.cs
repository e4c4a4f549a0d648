using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.S2;
using IConnector = Dalladex.AccessConnector.Base.IConnector;

namespace Dalladex.S2Connector
{
    /// <summary>
    /// Entry point used by the host program; every command is forwarded to the S2 connector's shared
    /// DriverManager instance, and its result goes back as XML.
    /// </summary>
    internal class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            CommandResult commandResult;
            var result = DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
            resultXml = commandResult.GetResultXml();
            return result;
        }
    }
}
