using Dalladex.AccessConnector.Base;

namespace Dalladex.ShiCCureConnector
{
    /// <summary>
    /// top level connector class
    /// </summary>
    class Connector : IConnector
    {
        // Return all results using CommandResult xml
        public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml)
        {
            // Every call goes to the single DriverManager instance, whose lock runs commands one
            // at a time.
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, ref resultXml);
        }
    }
}
