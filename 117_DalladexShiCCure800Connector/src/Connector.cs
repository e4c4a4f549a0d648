/*
 * Implements IConnector by forwarding each command, with its settings and record XML, to
 * DriverManager.Instance and returning that call's success flag.
 */
namespace Dalladex.ShiCCure800Connector {
    using AccessControl.Base;
    using IConnector = AccessConnector.Base.IConnector;

    class Connector : IConnector {
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml) {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, ref resultXml);
        }
    }
}
