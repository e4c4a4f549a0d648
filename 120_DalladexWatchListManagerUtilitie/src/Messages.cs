/*
 * Keeps English message texts for watch list configuration problems and shows them, translated,
 * through the message service. The Show methods pick a text by watch list type and pass it through
 * Translate before display. Types without their own wording fall back to a general text.
 * GetProjectCaptions returns every text as one list.
 */
using System.Collections.Generic;
using Dalladex.Desktop.Common.Services;
using Dalladex.UiLocalization;

namespace Dalladex.WatchListManager.Utilities
{
    public static class Messages
    {
        #region Constants

        /// <summary>
        /// Shown for the database watch list when its field pairs are incomplete. The line breaks
        /// are part of the text that reaches Translate.
        /// </summary>
        internal const string MissingDatabaseFieldsMessage = "The local watch list settings are not valid. \r\n \r\n" +
                                                            "At least one field combination must be configured" +
                                                            " and all non-blank fields must form a pair.";

        internal const string MissingFirstAdvantageFieldsMessage = "First Name and Last Name are required for the online watch list. Please select fields for these before continuing.";

        /// <summary>
        /// Has the same wording as the First Advantage text but is a separate constant, so either
        /// can be changed without touching the other.
        /// </summary>
        internal const string MissingMkDenialFieldsMessage = "First Name and Last Name are required for the online watch list. Please select fields for these before continuing.";

        internal const string MissingDataDiverFieldsMessage = "First Name, Last Name and Date of Birth are required for the online watch list. Please select fields for these before continuing.";

        internal const string DefaultMissingWatchListFieldsMessage = "The watch list settings are not valid";

        internal const string InvalidConfigurationTitle = "Invalid Configuration";

        internal const string InvalidAmberRoadConfigurationMessage =
            "Values for Website, User Name, Password, Org Code, and Partner ID must be entered.";

        internal const string InvalidDataDiverConfigurationMessage = "Values for User Name and Password must be entered.";

        internal const string DefaultInvalidConfigurationMessage =
            "Values for Website, User Name, and Password must be entered.";

        internal const string InvalidWebsiteMessage =
            "The URL needs to start with 'https://'. Please add this to the URL to continue.";

        /// <summary>
        /// Public, unlike the other texts, so code outside this assembly can use it; none of the
        /// Show methods here display it.
        /// </summary>
        public const string NoLoginInfoMessage = "Login information is missing. Check watch list settings.";

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns all eleven constants of this class in a new list on each call, so callers may
        /// change it freely. A constant added to this class appears here only if it is also added
        /// to this list.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            return new List<string>
            {
                MissingDatabaseFieldsMessage,
                MissingFirstAdvantageFieldsMessage,
                MissingMkDenialFieldsMessage,
                MissingDataDiverFieldsMessage,
                DefaultMissingWatchListFieldsMessage,
                InvalidConfigurationTitle,
                InvalidAmberRoadConfigurationMessage,
                InvalidDataDiverConfigurationMessage,
                DefaultInvalidConfigurationMessage,
                InvalidWebsiteMessage,
                NoLoginInfoMessage
            };
        }

        /// <summary>
        /// Shows only the message text, with no title. Types without a case, such as AmberRoad, get
        /// the default text.
        /// </summary>
        public static void ShowMessageWatchListFieldsNotValid(WatchListTypes watchListType)
        {
            string messageText;

            switch (watchListType)
            {
                case WatchListTypes.DbWatchList:
                    messageText = UiLocalizationUtilities.Translate(MissingDatabaseFieldsMessage);
                    break;
                case WatchListTypes.FirstAdvantage:
                    messageText = UiLocalizationUtilities.Translate(MissingFirstAdvantageFieldsMessage);
                    break;
                case WatchListTypes.MkDenial:
                    messageText = UiLocalizationUtilities.Translate(MissingMkDenialFieldsMessage);
                    break;
                case WatchListTypes.DataDiver:
                    messageText = UiLocalizationUtilities.Translate(MissingDataDiverFieldsMessage);
                    break;
                default:
                    messageText = UiLocalizationUtilities.Translate(DefaultMissingWatchListFieldsMessage);
                    break;
            }

            MessageServices.ShowMessages(messageText);
        }

        /// <summary>
        /// Every branch uses the same translated title. Only AmberRoad and DataDiver have their own
        /// texts, so FirstAdvantage, for example, gets the Website, User Name and Password text.
        /// </summary>
        public static void ShowMessageWatchListMissingConfigurationValues(WatchListTypes watchListType)
        {
            switch (watchListType)
            {
                case WatchListTypes.AmberRoad:
                    MessageServices.ShowMessages(UiLocalizationUtilities.Translate(InvalidAmberRoadConfigurationMessage), UiLocalizationUtilities.Translate(InvalidConfigurationTitle));
                    break;
                case WatchListTypes.DataDiver:
                    MessageServices.ShowMessages(UiLocalizationUtilities.Translate(InvalidDataDiverConfigurationMessage), UiLocalizationUtilities.Translate(InvalidConfigurationTitle));
                    break;
                default:
                    MessageServices.ShowMessages(UiLocalizationUtilities.Translate(DefaultInvalidConfigurationMessage), UiLocalizationUtilities.Translate(InvalidConfigurationTitle));
                    break;
            }
        }

        /// <summary>
        /// Uses the same title as the missing-values messages.
        /// </summary>
        public static void ShowMessageInvalidWatchListWebsite()
        {
            MessageServices.ShowMessages(UiLocalizationUtilities.Translate(InvalidWebsiteMessage), UiLocalizationUtilities.Translate(InvalidConfigurationTitle));
        }

        #endregion
    }
}
