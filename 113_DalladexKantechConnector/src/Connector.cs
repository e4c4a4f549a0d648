/*
 * Passes each access-control command straight to the shared DriverManager, which is created on
 * first use.
 */
using Dalladex.AccessControl.Base;
using IConnector = Dalladex.AccessConnector.Base.IConnector;

namespace Dalladex.KantechConnector
{
    internal class Connector : IConnector
    {
        #region IConnector Members

        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            // Any value in resultXml on entry is replaced.
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out resultXml);
        }

        #endregion
    }
}
