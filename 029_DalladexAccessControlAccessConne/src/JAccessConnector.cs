using System;
using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// VB6 wrapper class
    /// </summary>
    [Guid("E93DC028-3A58-47ef-8D73-2DB5E425A301")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class JAccessConnector : IAccessConnector
    {
        #region IAccessConnector implementation

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="acsType">Type of the access control system.</param>
        /// <param name="command">The access control command.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values XML.</param>
        /// <param name="acsResult">The access control result.</param>
        /// <returns></returns>
        public bool ExecuteCommand(int acsType, int command, string settingsXml, string recordValuesXml, ref IVbAcsResults acsResult)
        {
            // Exceptions are handled here and reported as false, because a COM client cannot catch
            // .NET exceptions.
            try
            {
                CommandResult acsCommandResult;
                // The integers from VB6 are cast to the enums without a range check; an unknown
                // acsType reaches ControlManager and returns false there.
                var result = ControlManager.Instance.ExecuteCommand((AcsTypes)acsType,
                                                                    (AcsCommands)command,
                                                                    settingsXml,
                                                                    recordValuesXml,
                                                                    out acsCommandResult);
                // A new wrapper replaces whatever object the caller passed by reference, so the
                // caller's own object is never changed.
                acsResult = new VbAcsResults();
                ((VbAcsResults)acsResult).SetCommandResult(acsCommandResult);
                // The connector's success flag is returned apart from the result object; the
                // result code in acsResult can still report an error when this is true.
                return result;
            }
            catch (Exception exp)
            {
                exp.HandleException();
            }
            // Reached only after an exception; acsResult then keeps the value the caller passed
            // in.
            return false; 
        }

        /// <summary>
        /// Shows the ACS configuration UI.
        /// </summary>
        /// <param name="acsType">The access control type/connector.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <returns></returns>
        public bool ShowConfigurationUi(int acsType, string settingsXml)
        {
            try 
            {
                // An unknown acsType gives false from ControlManager, not an exception.
                return ControlManager.Instance.ShowConfigurationUi((AcsTypes) acsType, settingsXml);
            }
            catch  (Exception exp)
            {
                exp.HandleException();
            }
            return false;
        }
        #endregion
    }
}
