/*
 * Implements the connector interface by handing each command, with its settings and record XML, to
 * the shared DriverManager instance, and returns that call's success flag and result XML.
 */
using Dalladex.AccessControl.Base;
using IConnector = Dalladex.AccessConnector.Base.IConnector;

namespace Dalladex.JohnsonControlsConnector
{
    internal class Connector : IConnector
    {
        #region IConnector implementation

        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, ref resultXml);
        }

        #endregion
    }
}
