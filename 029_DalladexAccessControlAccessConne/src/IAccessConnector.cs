using System.Runtime.InteropServices;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// JAccessConnector interface
    /// </summary>
    [Guid("5495E9B9-FF67-4579-95E4-A185C567EAC0")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAccessConnector
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="acsType">Type of the access control system.</param>
        /// <param name="command">The command.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values XML.</param>
        /// <param name="commandResult">The command result.</param>
        /// <returns></returns>
        bool ExecuteCommand(int acsType, int command, string settingsXml, string recordValuesXml, ref IVbAcsResults commandResult);

        /// <summary>
        /// Shows the ACS configuration UI.
        /// </summary>
        /// <param name="acsType">The access control  type/connector.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <returns></returns>
        bool ShowConfigurationUi(int acsType, string settingsXml);
    }
}
