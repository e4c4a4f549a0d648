/*
 * Turns group and category enum values into translated captions for the settings screen. Each
 * English constant is a key passed to UiLocalizationUtilities.Translate. The card-group header is
 * the one caption that comes from a shared helper instead. An empty result from
 * GetCaptionForSettingsGroup makes SettingsExpanderControl leave that group out.
 * GetProjectCaptions returns the untranslated keys in one list.
 */
using System.Collections.Generic;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.ProgramSettings.Ui
{
    public static class Localization
    {
		// The group captions can be seen by opening up the Settings screen.
        internal const string GroupCaptionSharingData = "Data Sharing";
        internal const string GroupCaptionLocations = "Locations";
        internal const string GroupCaptionEmail = "E-mail";
        internal const string GroupCaptionUsers = "Users";
        internal const string GroupCaptionWorkstation = "This Workstation";
        internal const string GroupCaptionReports = "Reports";

        // The category captions are header captions on the right hand side of Settings screen
        internal const string CategoryCaptionDataSharing = "Manage";
        /// <summary>
        /// This key has the same text, "Manage", as three other category keys (data sharing,
        /// locations, user accounts); on screen they are told apart only by the group header above
        /// them.
        /// </summary>
        internal const string CategoryCaptionCardSourceList = "Manage";
        internal const string CategoryCaptionLocations = "Manage";
        internal const string CategoryCaptionEmailServer = "E-mail Server";
        internal const string CategoryCaptionUserAccounts = "Manage";
        internal const string CategoryCaptionHomeScreen = "Home Screen";
        internal const string CategoryCaptionKioskMode = "Kiosk";
        internal const string CategoryCaptionTaskSettings = "Tasks";
        internal const string CategoryCaptionDevices = "Devices";
        internal const string CategoryCaptionSearchOptions = "Search Options";
        internal const string CategoryCaptionLanguage = "Language";
        internal const string CategoryCaptionProfiles = "Load / Save Profile";
        internal const string CategoryCaptionLicense = "Product License";
        /// <summary>
        /// Used only for the Licences category, in place of CategoryCaptionLicense, when the copy
        /// is a trial or the Standard edition.
        /// </summary>
        internal const string CategoryCaptionAboutProduct = "About Product";
        internal const string CategoryCaptionEvacuationReport = "Evacuation Report";
        internal const string CategoryCaptionLogCleanup = "Log Cleanup";


        /// <summary>
        /// Returns the translated header for a group. An unlisted value returns an empty string,
        /// and GenerateNewCategoryGroup then returns null, so the group is not shown.
        /// </summary>
        public static string GetCaptionForSettingsGroup(Enums.ProgramSettingsGroups group)
        {
            switch (group)
            {
                case Enums.ProgramSettingsGroups.DataSharing:
                    return UiLocalizationUtilities.Translate(GroupCaptionSharingData);

                case Enums.ProgramSettingsGroups.CardGroups:
					// There is no GroupCaption constant for card groups; the text comes from the
					// shared Desktop.Common helper with three true flags, so it is not among the
					// keys returned by GetProjectCaptions.
					return Desktop.Common.Localization.GetTextForCardSourceGroup(true, true, true);

                case Enums.ProgramSettingsGroups.Locations:
                    return UiLocalizationUtilities.Translate(GroupCaptionLocations);

                case Enums.ProgramSettingsGroups.Email:
                    return UiLocalizationUtilities.Translate(GroupCaptionEmail);

                case Enums.ProgramSettingsGroups.Users:
                    return UiLocalizationUtilities.Translate(GroupCaptionUsers);

                case Enums.ProgramSettingsGroups.Workstation:
                    return UiLocalizationUtilities.Translate(GroupCaptionWorkstation);

                case Enums.ProgramSettingsGroups.Reports:
                    return UiLocalizationUtilities.Translate(GroupCaptionReports);

                // Empty is the signal callers test with string.IsNullOrEmpty to skip a group.
                default:
                    return string.Empty;
			}
		}

        /// <summary>
        /// Returns the translated caption for one category item. Most cases translate a fixed key;
        /// Licences picks between two keys at call time.
        /// </summary>
        public static string GetCaptionForSettingCategory(Enums.ProgramSettingsCategories category)
        {
            switch (category)
            {
                case Enums.ProgramSettingsCategories.DataSharing:
                    return UiLocalizationUtilities.Translate(CategoryCaptionDataSharing);

                case Enums.ProgramSettingsCategories.CardGroups:
                    return UiLocalizationUtilities.Translate(CategoryCaptionCardSourceList);

                case Enums.ProgramSettingsCategories.Locations:
                    return UiLocalizationUtilities.Translate(CategoryCaptionLocations);

                case Enums.ProgramSettingsCategories.EmailServer:
                    return UiLocalizationUtilities.Translate(CategoryCaptionEmailServer);

                case Enums.ProgramSettingsCategories.UserAccounts:
                    return UiLocalizationUtilities.Translate(CategoryCaptionUserAccounts);

                case Enums.ProgramSettingsCategories.HomeScreen:
                    return UiLocalizationUtilities.Translate(CategoryCaptionHomeScreen);

                case Enums.ProgramSettingsCategories.KioskMode:
                    return UiLocalizationUtilities.Translate(CategoryCaptionKioskMode);

                case Enums.ProgramSettingsCategories.TaskSettings:
                    return UiLocalizationUtilities.Translate(CategoryCaptionTaskSettings);

                case Enums.ProgramSettingsCategories.Devices:
                    return UiLocalizationUtilities.Translate(CategoryCaptionDevices);

                case Enums.ProgramSettingsCategories.SearchOptions:
                    return UiLocalizationUtilities.Translate(CategoryCaptionSearchOptions);

                case Enums.ProgramSettingsCategories.Languages:
                    return UiLocalizationUtilities.Translate(CategoryCaptionLanguage);

                case Enums.ProgramSettingsCategories.Profiles:
                    return UiLocalizationUtilities.Translate(CategoryCaptionProfiles);

                case Enums.ProgramSettingsCategories.Licences:
                    //Instead of "License" we Title page with the word "About".
                    return Features.Instance().IsTrialCopy || Features.Instance().Edition == Edition.Standard
                        ? UiLocalizationUtilities.Translate(CategoryCaptionAboutProduct)
                        : UiLocalizationUtilities.Translate(CategoryCaptionLicense);

                case Enums.ProgramSettingsCategories.EvacuationReport:
                    return UiLocalizationUtilities.Translate(CategoryCaptionEvacuationReport);

                case Enums.ProgramSettingsCategories.LogCleanup:
                    return UiLocalizationUtilities.Translate(CategoryCaptionLogCleanup);

                // Count and any undefined value reach here; GenerateNewCategoryItem does not check
                // for this, so such an item would carry an empty caption.
                default:
                    return string.Empty;
            }
        }
        
        /// <summary>
        /// Builds a new list on each call, holding every group and category key once, untranslated.
        /// Both the License and About Product keys are included, although only one is shown at a
        /// time.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
		{
			// The card-group header text is not in this list because it is not one of the
			// constants above.
			return new List<string>
			{
				GroupCaptionSharingData,
				GroupCaptionLocations,
				GroupCaptionEmail,
				GroupCaptionUsers,
				GroupCaptionWorkstation,
				GroupCaptionReports,

                CategoryCaptionDataSharing,
				CategoryCaptionCardSourceList,
				CategoryCaptionLocations,
                CategoryCaptionEmailServer,
                CategoryCaptionUserAccounts,
                CategoryCaptionHomeScreen,
                CategoryCaptionKioskMode,
                CategoryCaptionTaskSettings,
                CategoryCaptionDevices,
                CategoryCaptionSearchOptions,
                CategoryCaptionLanguage,
                CategoryCaptionProfiles,
                CategoryCaptionLicense,
                CategoryCaptionAboutProduct,
                CategoryCaptionEvacuationReport,
                CategoryCaptionLogCleanup,
            };
		}
        
		public static void LoadObjects()
        {
        }

	} // end class
}
