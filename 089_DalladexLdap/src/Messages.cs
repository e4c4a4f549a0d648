/*
 * Shows modal Windows Forms message boxes for setting up and testing an LDAP or Active Directory
 * connection. Every message and caption is passed through UiLocalizationUtilities.Translate before
 * it is displayed. The Yes/No prompts return true only when the user clicks Yes, so closing the
 * box any other way counts as No. The OK-only notices return nothing. No state is shared, so the
 * methods can be called in any order.
 */
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Ldap
{
    public static class Messages
    {
        /// <summary>
        /// Asks whether to carry on even though no server name was entered. True means the caller
        /// should proceed anyway.
        /// </summary>
        public static bool ShowServerNameMissing()
        {
            DialogResult result = MessageBox.Show(UiLocalizationUtilities.Translate("The name of the LDAP or Active Directory server is missing.<NL>Example: MyServer<NL>Do you want to continue anyway?"),
                UiLocalizationUtilities.Translate("Server Name Missing"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Works like ShowServerNameMissing, but for an empty directory path. The example in the
        /// text shows the expected ou=/dc= path form.
        /// </summary>
        public static bool ShowDirectoryMissing()
        {
            DialogResult result = MessageBox.Show(UiLocalizationUtilities.Translate("The LDAP directory path is missing.<NL>Example: ou=SBSUsers,ou=Users,ou=MyBusiness,dc=MyServer,dc=local<NL>Do you want to continue anyway?"),
                UiLocalizationUtilities.Translate("Directory Missing"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Works like the other "missing" prompts, but for the username. It gives no example value.
        /// </summary>
        public static bool ShowUsernameMissing()
        {
            DialogResult result = MessageBox.Show(UiLocalizationUtilities.Translate("The username is missing.<NL>Do you want to continue anyway?"),
                UiLocalizationUtilities.Translate("Username Missing"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Error notice only. It offers no choice and returns nothing, so the caller decides what
        /// happens next.
        /// </summary>
        public static void ShowAdServerDetectionFailed()
        {
            MessageBox.Show(UiLocalizationUtilities.Translate("Unable to detect your Active Directory server. You will need to enter the connection information manually. Please contact your network administrator for assistance."), UiLocalizationUtilities.Translate("Auto-Detection Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Picks one of two texts based on successful. errorMessage is used only on failure, where
        /// it is passed to Translate along with the text containing the &lt;ST&gt; marker.
        /// </summary>
        public static void ShowConnectionTestResult(bool successful, string errorMessage)
        {
            string message;
            if (!successful)
                message = UiLocalizationUtilities.Translate("Connection test failed.<NL><ST>", errorMessage);
            else
                message = UiLocalizationUtilities.Translate("Connection test was successful.");
            // The same Warning icon is used whether the test passed or failed.
            MessageBox.Show(message, UiLocalizationUtilities.Translate("Connection Test"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns true only on Yes. Any actual reset of the values is left to the caller.
        /// </summary>
        public static bool ShowResetValues()
        {
            DialogResult result = MessageBox.Show(UiLocalizationUtilities.Translate("Do you want to reset the advanced settings to their default values?"),
                UiLocalizationUtilities.Translate("Reset Advanced Settings"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Notice for an account lookup that matched no user.
        /// </summary>
        public static void ExternalAccountDoesntExist()
        {
            MessageBox.Show(UiLocalizationUtilities.Translate(
                "The Active Directory user account was not found. Correct the user name or verify the Active Directory settings and try again."),
                UiLocalizationUtilities.Translate("User Account Not Found"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Notice for an account lookup that matched more than one user.
        /// </summary>
        public static void MultipleExternalAccountsFound()
        {
            MessageBox.Show(UiLocalizationUtilities.Translate(
                "Multiple Active Directory accounts were found that match the provided user name. Please enter a unique user name."),
                UiLocalizationUtilities.Translate("Multiple User Accounts Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The userName argument is the value shown as the account's full name in the success text.
        /// </summary>
        public static void MatchingExternalAccountFound(string userName)
        {
            MessageBox.Show(UiLocalizationUtilities.Translate(
                "The full name for the Active Directory user account is <ST>.", userName), UiLocalizationUtilities.Translate("Success"), MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static void ShowNoRecordsFound()
        {
            MessageBox.Show(UiLocalizationUtilities.Translate(
                "No records were found that match the provided data."),
                UiLocalizationUtilities.Translate("Directory Lookup Failed - No Records Found"), MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Confirmation before removing a saved connection. connectionName is passed to Translate
        /// with the &lt;ST&gt; text.
        /// </summary>
        public static bool ShowDeleteConnection(string connectionName)
        {
            DialogResult result = MessageBox.Show(UiLocalizationUtilities.Translate("Do you want to delete the Active Directory connection <ST>?", connectionName), UiLocalizationUtilities.Translate("Delete Connection?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Shows no dialog. It only returns the localized "More" caption for callers to use as a
        /// label.
        /// </summary>
        public static string GetCaptionMore()
        {
            return UiLocalizationUtilities.Translate("More");
        }
    }
}
