/*
 * Exposes one COM command entry point that takes the access system type and the command as plain
 * integers, matching the AcsTypes and AcsCommands values.
 */
using System.Runtime.InteropServices;

namespace Dalladex.AccessConnector
{
    [ComVisible(true)]
    [Guid("5495E9B9-FF67-4579-95E4-A185C567EAC0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAccessConnector
    {
        bool ExecuteCommand(int acsType, int command, string settingsXml, string recordValuesXml, ref string resultXml);
    }
}
