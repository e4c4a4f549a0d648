using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;

namespace Dalladex.AccessConnector.Base
{
    /// <summary>
    /// The plug-in contract (from Constants.cs, whose other types are 031's): ControlManager calls this method by
    /// reflection on the plug-in's type named Connector.
    /// </summary>
    [ComVisible(false)]
    public interface IConnector
    {
        bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml);
    }
}
