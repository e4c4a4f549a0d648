using System.Collections.Generic;
using System.Windows;
using Dalladex.UiLocalization;

namespace Dalladex.Licensing
{
    /// <summary>
    /// Handles localizable strings in this project
    /// </summary>
    public static class Localization
    {
        internal const string ExpirationNoticeCaption = "Expiration Notice";
        /// <summary>
        /// The English text is the key passed to Translate and the entry returned by
        /// GetProjectCaptions, so rewording it changes both.
        /// </summary>
        internal const string ExpirationNoticeMessage = @"Your software license will expire in <ST> days.<NL>Contact your Dalladex reseller or contact us (Help > Contact Dalladex) to renew.";

        #region Messages

        /// <summary>
        /// Shows a message box for expiration notices.
        /// </summary>
        /// <param name="allowedDays">The number of days remaining until expiration.</param>
        internal static void ShowExpirationNotice(int allowedDays)
        {
            string message = UiLocalizationUtilities.Translate(ExpirationNoticeMessage, allowedDays.ToString());
            string caption = UiLocalizationUtilities.Translate(ExpirationNoticeCaption);
            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        #endregion Messages

        #region Captions

        /// <summary>
        /// Returns a flat list of all captions in this project.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // Every string constant passed to Translate in this class must appear here, or it is
            // left out of the project's caption list.
            return new List<string>()
            {
                ExpirationNoticeCaption,
                ExpirationNoticeMessage
            };
        }

        #endregion Captions
    }
}
