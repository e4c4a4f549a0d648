using Dalladex.AccessControl.Base;
using IConnector = Dalladex.AccessConnector.Base.IConnector;

namespace Dalladex.LenelConnector
{
    /// <summary>
    /// Entry point that the connector loader finds by name in telnerenLenelConnector.dll; the command runs through the
    /// Lenel connector's DriverManager and Driver, and its result goes back as XML.
    /// </summary>
    class Connector : IConnector
    {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            CommandResult commandResult;
            var result = new AccessControl.Lenel.Connector().ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
            resultXml = commandResult.GetResultXml();
            return result;
        }
    }
}
