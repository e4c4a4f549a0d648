namespace Dalladex.AccessControl.S2
{
    #region Using

    using Dalladex.AccessControl.Base;
    using Dalladex.AccessControl.S2.Views;

    #endregion

    /// <summary>
    ///     This class is the entry point to the VanderbiltIndustriesConnector S2
    ///     implementation assembly.
    /// </summary>
    public class Connector : IConnector
    {
        /// <summary>
        ///     Executes a command given a command type, a collection of field name value pairs,
        ///     settings, connection user credentials (user name, password) and the repository target
        ///     database. 
        /// </summary>
        /// <param name="command"> The type of command to be executed. </param>
        /// <param name="settingsXml"> The XML schema for the Access settings contained in Application Data. </param>
        /// <param name="recordValuesXml"> The values to be transferred from the visitor database to the target access database. </param>
        /// <param name="commandResult"> The result of the operation (success or failure).  A value of "COMMAND_RESULT_SUCCESS" indicates success while a
        /// value of COMMAND_RESULT_FAILURE indicates failure. </param>
        /// <returns> A value indicating if the operation was successful.  True if successful, false otherwise</returns>
        public bool ExecuteCommand(
            AcsCommands command, 
            string settingsXml, 
            string recordValuesXml, 
            out CommandResult commandResult)
        {
            return DriverManager.Instance.ExecuteCommand(command, settingsXml, recordValuesXml, out commandResult);
        }

        /// <summary>
        ///     Shows a GUI from the Access assembly that allows the user to configure the access settings.
        ///     This is a blocking call that does not return until the GUI is closed.
        /// </summary>
        /// <param name="settingsXml"> The XML string contained Application Data. </param>
        /// <returns> A value indicating whether the dialog returned a result. </returns>
        public bool ShowConfigurationUi(string settingsXml)
        {
            // Blocks until the dialog closes. Only a dialog closed with Save returns true.
            var accessManagerUi = new AccessManagerUi(settingsXml);
            return accessManagerUi.ShowDialog() == true;
        }
    }
}
