/*
 * Declares the dual COM interface through which a host drives watch-list checks and reads database
 * settings. The check, settings-test and configuration-UI methods take the configuration XML on
 * every call. The database getters instead read the configuration loaded earlier by
 * InitializeWatchListConfiguration.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.WatchListManager.Connector
{
    [Guid("6A841683-EF0E-4724-8B2A-C3A833F6B456")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWatchListConnector
    {
        bool ExecuteWatchListCheck(string configurationXml, string recordDataXml, bool useRelaxedCheck, bool showMatchingRecords, out string resultXml);
        
        bool AreSettingsConfigured(string configurationXml);

        /// <summary>
        /// configurationXml is passed by ref, so the edited configuration comes back to the caller
        /// in the same argument.
        /// </summary>
        bool ShowConfigurationUi(ref string configurationXml, string cardSourceProperitesXml);

        bool IsWatchListDatabaseEnabled();
        
        void InitializeWatchListConfiguration(string configruationXml);

        int GetWatchListDatabaseType();

        string GetWatchListDatabaseConnectionString();

        string GetWathcListDatabaseUserId();

        string GetWatchListDatabasePassword();

        string GetWatchListDatabaseTableName();

        bool ShowMatchesInKiosk();

    }
}
