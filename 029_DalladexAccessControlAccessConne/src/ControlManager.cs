/*
 * Routes each access control command, and each request to show a configuration UI, to a
 * vendor-specific connector chosen by the AcsTypes value. Callers reach the object through
 * Instance, which hands creation and reuse to Singleton<ControlManager>. Each call builds a new
 * connector and passes the settings XML and record XML through unchanged. The connector's own
 * success flag, and its result for commands, go straight back to the caller. The class holds no
 * fields, so nothing is shared between calls, and any value without a matching case gives false.
 */
using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Amag;
using Dalladex.AccessControl.Brivo;
using Dalladex.AccessControl.Dsx;
using Dalladex.AccessControl.JohnsonControls;
using Dalladex.AccessControl.Lenel;
using Dalladex.AccessControl.S2;
using Dalladex.AccessControl.ShiCCure800;
using Dalladex.AccessControl.ShiCCure9000;
using Dalladex.AccessControl.Kantech;
using Dalladex.AccessControl.Primion;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// Control Manager
    /// </summary>
    [ComVisible(false)]
    public sealed class ControlManager
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ControlManager Instance
        {
            get
            {
                // Creation and reuse of the object are left to Singleton<ControlManager>; the
                // private constructor below stops other code from calling new directly.
                return Singleton<ControlManager>.Instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ControlManager"/> class from being created.
        /// </summary>
        private ControlManager()
        {
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="acsType">Type of the access control system.</param>
        /// <param name="command">The command.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values XML.</param>
        /// <param name="commandResult">The command result.</param>
        /// <returns></returns>
        public bool ExecuteCommand(AcsTypes acsType, AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
        {
            // An out parameter must be assigned before every return. When acsType matches no case,
            // this empty CommandResult is what the caller receives along with false. In a matched
            // case, the connector's out argument replaces it.
            commandResult = new CommandResult();
            // Each case creates a new connector, so no connection or cached state carries over
            // from one command to the next. Adding a system means adding a case both here and in
            // ShowConfigurationUi.
            switch (acsType)
            {
                case AcsTypes.Amag:
                    {
                        var connector = new Amag.Connector();
                        // The connector's return value and commandResult are returned as they are.
                        // Nothing here catches exceptions, so a connector failure reaches the
                        // caller.
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.Brivo:
                    {
                        var connector = new Brivo.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.Dsx:
                    {
                        var connector = new Dsx.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.JohnsonControls:
                    {
                        var connector = new JohnsonControls.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.Lenel:
                    {
                        var connector = new Lenel.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.S2:
                    {
                        var connector = new S2.Connector();
                        // The S2 case follows the same create-and-forward pattern as the others;
                        // only the connector namespace differs.
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.ShiCCure800:
                    {
                        var connector = new ShiCCure800.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.ShiCCure9000:
                    {
                        var connector = new ShiCCure9000.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.Kantech:
                    {
                        var connector = new Kantech.Connector();
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
                case AcsTypes.Primion:
                    {
                        var connector = new Primion.Connector();
                        // Primion is the last mapped system; any AcsTypes value after it in the
                        // switch falls through to the default return.
                        return connector.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
                    }
            }
            // Reached for any acsType with no case, for example an out-of-range integer cast to
            // AcsTypes. The caller then gets false together with the empty CommandResult created
            // above.
            return false;
        }

        /// <summary>
        /// Shows the configuration UI.
        /// </summary>
        /// <param name="acsType">Type of the access control system.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <returns></returns>
        public bool ShowConfigurationUi(AcsTypes acsType, string settingsXml)
        {
            // Uses the same mapping from acsType to connector as ExecuteCommand. settingsXml is
            // passed on unchanged, and the connector alone decides what its true or false result
            // means.
            switch (acsType)
            {
                case AcsTypes.Amag:
                    {
                        var connector = new Amag.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.Brivo:
                    {
                        var connector = new Brivo.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.Dsx:
                    {
                        var connector = new Dsx.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.JohnsonControls:
                    {
                        var connector = new JohnsonControls.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.Lenel:
                    {
                        var connector = new Lenel.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.S2:
                    {
                        var connector = new S2.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.ShiCCure800:
                    {
                        var connector = new ShiCCure800.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.ShiCCure9000:
                    {
                        var connector = new ShiCCure9000.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.Kantech:
                    {
                        var connector = new Kantech.Connector();
                        return connector.ShowConfigurationUi(settingsXml);
                    }
                case AcsTypes.Primion:
                    {
                        var connector = new Primion.Connector();
                        // The Primion connector's answer is returned directly; as in the other
                        // cases, no exception handling is done here.
                        return connector.ShowConfigurationUi(settingsXml);
                    }
            }
            // An unmapped acsType shows no UI and returns false, so callers cannot tell it apart
            // from a connector that returned false.
            return false;
        }
    }
}
