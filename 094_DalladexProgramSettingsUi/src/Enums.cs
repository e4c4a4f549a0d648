/*
 * Declares the two enums the settings screen shares: groups, which become expander headers, and
 * categories, which become the items under them. Both are COM-visible so the hosting code can pass
 * them across. Their ordinals are cast to int when building and addressing the expander list, so
 * reordering members changes those numbers.
 */
namespace Dalladex.ProgramSettings.Ui
{

	public class Enums
	{

        [System.Runtime.InteropServices.ComVisible(true)]
        public enum ProgramSettingsGroups
        {
            DataSharing, 
            CardGroups, 
            Locations, 
            Email, 
            Users, 
            Workstation,
            Reports

        }


        [System.Runtime.InteropServices.ComVisible(true)]
        public enum ProgramSettingsCategories
		{
			DataSharing, 
			CardGroups, 
			Locations, 
			EmailServer, 
			UserAccounts,
            HomeScreen, // 5
            KioskMode,
            TaskSettings, 
            Devices, 
            SearchOptions,
            Languages, // 10
            Profiles,
            Licences,
            EvacuationReport,
            LogCleanup,
            /// <summary>
            /// Count has no caption case and no group case, so it falls to the default branch in
            /// both switches.
            /// </summary>
            Count // 15
		}
		

	} // end of class
	
}
