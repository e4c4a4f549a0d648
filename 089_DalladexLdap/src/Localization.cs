namespace Dalladex.Ldap;

using System.Collections.Generic;
using System.Windows;
using Dalladex.Ldap.Views;
using Dalladex.UiLocalization;

/// <summary>
/// Centralized localizations in the Dalladex.Ldap project.
/// </summary>
public static class Localization
{
	/// <summary>
	/// The LexicalProvider uses this method to load a list of all LexicalDictionaryAttribute 
	/// predefined phrases in this project. These are the translations for the strings in these files:
	/// 
	/// 		Localization.cs
	/// 		[Any localized screens, using a XAML file.]
	/// 
	/// </summary>
	public static IEnumerable<string> GetProjectCaptions()
	{
		// Every constant passed to Translate in this class should appear in this list so the
		// LexicalProvider can register it; a phrase left out here is not offered for translation.
		return new List<string>
		{
			AdServerDetectionFailedTitle,
			AdSeverDetectionFailedText,
			ConnectionTestFailed,
			ConnectionTestSuccess,
			ConnectionTestTitle,
			DeleteConnectionText,
			DeleteConnectionTitle,
			DirectoryMissingText,
			DirectoryMissingTitle,
			ExternalAccountDoesntExistText,
			ExternalAccountDoesntExistTitle,
			MatchingExternalAccountFoundText,
			MatchingExternalAccountFoundTitle,
			MultipleExternalAccountsFoundText,
			MultipleExternalAccountsFoundTitle,
			ResetValuesText,
			ResetValuesTitle,
			ServerNameMissingText,
			ServerNameMissingTitle,
			UsernameMissingText,
			UsernameMissingTitle,
			NotAvailableCaption,
			FriendlyNameC,
			FriendlyNameCn,
			FriendlyNameCompany,
			FriendlyNameDepartment,
			FriendlyNameDescription,
			FriendlyNameDisplayName,
			FriendlyNameGivenName,
			FriendlyNameHomePhone,
			FriendlyNameL,
			FriendlyNameLocation,
			FriendlyNameMail,
			FriendlyNameMailNickname,
			FriendlyNameManager,
			FriendlyNameMobile,
			FriendlyNameName,
			FriendlyNameOu,
			FriendlyNamePhysicalDeliveryOfficeName,
			FriendlyNamePostalCode,
			FriendlyNameSamAccountName,
			FriendlyNameSn,
			FriendlyNameSt,
			FriendlyNameStreetAddress,
			FriendlyNameTelephoneNumber,
			FriendlyNameUserPrincipalName
		};
	}

	/// <summary>
	/// Load the individual objects into the ProjectLexicon.
	/// <para>This will also load dependency projects, like SyneRa.</para>
	/// </summary>
	public static void LoadObjects()
	{
		// Load screens.
		new LdapConnectionList(new List<LdapSettings>());
		// Both screens are built only so their XAML captions register with the lexicon; the
		// instances are discarded, and empty settings and an empty list are enough for that.
		new LdapSetup(new LdapSettings());
	}

	/// <summary>
	/// Show the "You must provide the name of the Active Directory / LDAP server." message.
	/// </summary>
	public static void ShowServerNameMissing() 
	{
		MessageBox.Show(ServerNameMissingText.Translate(), ServerNameMissingTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Show the "The LDAP path is missing." message. Returns true answer is Yes. 
	/// Otherwise false is returned.
	/// </summary>
	public static bool ShowDirectoryMissing() 
	{
		// A Yes answer means the user chose to continue without a directory path.
		return (MessageBox.Show(DirectoryMissingText.Translate(), DirectoryMissingTitle.Translate(), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes);
	}

	/// <summary>
	/// Show the "The username is missing." message. Returns true answer is Yes. 
	/// Otherwise false is returned.
	/// </summary>
	public static bool ShowUsernameMissing() 
	{
		// A Yes answer means the user chose to continue without a username.
		return (MessageBox.Show(UsernameMissingText.Translate(), UsernameMissingTitle.Translate(), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes);
	}

	/// <summary>
	/// Show the "Unable to detect your Active Directory server. You will need to enter the connection information manually. 
	/// Please contact your network administrator for assistance." message.
	/// </summary>
	public static void ShowAdServerDetectionFailed() 
	{
		MessageBox.Show(AdSeverDetectionFailedText.Translate(), AdServerDetectionFailedTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Error);
	}

	/// <summary>
	/// Show the "Connection test was successful." or "Connection test failed. <st>" message.
	/// </summary>
	public static void ShowConnectionTestResult(bool successful, string errorMessage) 
	{
		// On failure the error message is passed to Translate and fills the <ST> marker in
		// ConnectionTestFailed; on success no argument is needed.
		MessageBox.Show((successful ? ConnectionTestSuccess.Translate() : ConnectionTestFailed.Translate(errorMessage)), ConnectionTestTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Show the "Do you want to reset the advanced settings to their default values?" message.
	/// Returns true answer is Yes. Otherwise false is returned.
	/// </summary>
	public static bool ShowResetValues() 
	{
		return (MessageBox.Show(ResetValuesText.Translate(), ResetValuesTitle.Translate(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
	}

	/// <summary>
	/// Show the "The Active Directory user account was not found. ..." message.
	/// </summary>
	public static void ExternalAccountDoesntExist() 
	{
		MessageBox.Show(ExternalAccountDoesntExistText.Translate(), ExternalAccountDoesntExistTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Show the "Multiple Active Directory accounts were found that match the provided user name..." message.
	/// </summary>
	public static void MultipleExternalAccountsFound() 
	{
		MessageBox.Show(MultipleExternalAccountsFoundText.Translate(), MultipleExternalAccountsFoundTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.Exclamation);
	}

	/// <summary>
	/// Show the "The full name for the Active Directory user account is <st>." message.
	/// </summary>
	public static void MatchingExternalAccountFound(string userName) 
	{
		// The user name passed in fills the <ST> marker, so the caller should pass the full name
		// that was found.
		MessageBox.Show(MatchingExternalAccountFoundText.Translate(userName), MatchingExternalAccountFoundTitle.Translate(), MessageBoxButton.OK, MessageBoxImage.None);
	}

	/// <summary>
	/// Show the "Do you want to delete the Active Directory connection <st>?" confirmation message.
	/// Returns true answer is Yes. Otherwise false is returned.
	/// </summary>
	public static bool ShowDeleteConnection(string connectionName) 
	{
		// The connection name fills the <ST> marker; only a Yes answer returns true, and closing
		// the box counts as No.
		return (MessageBox.Show(DeleteConnectionText.Translate(connectionName), DeleteConnectionTitle.Translate(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
	}

	#region Captions.

	/// <summary>
	/// This caption is internal while the friendly names are public, yet it is still returned by
	/// GetProjectCaptions so it can be translated.
	/// </summary>
	internal const string NotAvailableCaption = "n/a";
	
	/// <summary>
	/// The attribute name in parentheses is kept in the English text so users can match each
	/// caption to its directory attribute; translations should keep it.
	/// </summary>
	public const string FriendlyNameC = "Country (c)";
	public const string FriendlyNameCn = "Full Name (cn)";
	public const string FriendlyNameCompany = "Company";
	public const string FriendlyNameDepartment = "Department";
	public const string FriendlyNameDescription = "Description";
	public const string FriendlyNameDisplayName = "Display Name";
	public const string FriendlyNameGivenName = "First Name (givenName)";
	public const string FriendlyNameHomePhone = "Home Phone";
	public const string FriendlyNameL = "City (l)";
	public const string FriendlyNameLocation = "Location";
	public const string FriendlyNameMail = "E-mail (mail)";
	public const string FriendlyNameMailNickname = "Mail Nickname";
	public const string FriendlyNameManager = "Manager";
	public const string FriendlyNameMobile = "Mobile";
	public const string FriendlyNameName = "Name";
	public const string FriendlyNameOu = "Office (ou)";
	public const string FriendlyNamePhysicalDeliveryOfficeName = "Physical Delivery Office Name";
	public const string FriendlyNamePostalCode = "Postal Code";
	public const string FriendlyNameSamAccountName = "Username (sAMAccountName)";
	public const string FriendlyNameSn = "Last Name (sn)";
	public const string FriendlyNameSt = "State (st)";
	public const string FriendlyNameStreetAddress = "Street Address";
	public const string FriendlyNameTelephoneNumber = "Telephone Number";
	/// <summary>
	/// These captions are public so other projects can use them, and each one must also appear in
	/// GetProjectCaptions.
	/// </summary>
	public const string FriendlyNameUserPrincipalName = "User Principal Name";
	

	/// <summary>
	/// Registered phrase: "Auto-Detection Failed".
	/// </summary>
	private const string AdServerDetectionFailedTitle = "Auto-Detection Failed";

	/// <summary>
	/// Registered phrase: "Unable to detect your Active Directory server. You will need to enter the connection information manually. Please contact your network administrator for assistance.".
	/// </summary>
	private const string AdSeverDetectionFailedText = "Unable to detect your Active Directory server. You will need to enter the connection information manually. Please contact your network administrator for assistance.";

	/// <summary>
	/// Registered phrase: "Connection test failed.
	/// <ST>".
	/// </summary>
	private const string ConnectionTestFailed = "Connection test failed.\r\n<ST>";

	/// <summary>
	/// Registered phrase: "Connection test was successful.".
	/// </summary>
	private const string ConnectionTestSuccess = "Connection test was successful.";

	/// <summary>
	/// Registered phrase: "Connection Test".
	/// </summary>
	private const string ConnectionTestTitle = "Connection Test";

	/// <summary>
	/// Registered phrase: "Do you want to delete the Active Directory connection <ST>?".
	/// </summary>
	private const string DeleteConnectionText = "Do you want to delete the Active Directory connection <ST>?";

	/// <summary>
	/// Registered phrase: "Delete Connection?".
	/// </summary>
	private const string DeleteConnectionTitle = "Delete Connection?";

	/// <summary>
	/// Registered phrase: "The LDAP directory path is missing.
	/// Example: ou=SBSUsers,ou=Users,ou=MyBusiness,dc=MyServer,dc=local
	/// Do you want to continue anyway?".
	/// </summary>
	private const string DirectoryMissingText = "The LDAP directory path is missing.\r\nExample: ou=SBSUsers,ou=Users,ou=MyBusiness,dc=MyServer,dc=local\r\nDo you want to continue anyway?";

	/// <summary>
	/// Registered phrase: "Directory Missing".
	/// </summary>
	private const string DirectoryMissingTitle = "Directory Missing";

	/// <summary>
	/// Registered phrase: "The Active Directory user account was not found. Correct the user name or verify the Active Directory settings and try again.".
	/// </summary>
	private const string ExternalAccountDoesntExistText = "The Active Directory user account was not found. Correct the user name or verify the Active Directory settings and try again.";

	/// <summary>
	/// Registered phrase: "User Account Not Found".
	/// </summary>
	private const string ExternalAccountDoesntExistTitle = "User Account Not Found";

	/// <summary>
	/// Registered phrase: "The full name for the Active Directory user account is <ST>.".
	/// </summary>
	private const string MatchingExternalAccountFoundText = "The full name for the Active Directory user account is <ST>.";

	/// <summary>
	/// Registered phrase: "Success".
	/// </summary>
	private const string MatchingExternalAccountFoundTitle = "Success";

	/// <summary>
	/// Registered phrase: "Multiple Active Directory accounts were found that match the provided user name. Please enter a unique user name.".
	/// </summary>
	private const string MultipleExternalAccountsFoundText = "Multiple Active Directory accounts were found that match the provided user name. Please enter a unique user name.";

	/// <summary>
	/// Registered phrase: "Multiple User Accounts Error".
	/// </summary>
	private const string MultipleExternalAccountsFoundTitle = "Multiple User Accounts Error";

	/// <summary>
	/// Registered phrase: "Do you want to reset the advanced settings to their default values?".
	/// </summary>
	private const string ResetValuesText = "Do you want to reset the advanced settings to their default values?";

	/// <summary>
	/// Registered phrase: "Reset Advanced Settings".
	/// </summary>
	private const string ResetValuesTitle = "Reset Advanced Settings";

	/// <summary>
	/// Registered phrase: "You must provide the name of the Active Directory / LDAP server.
	/// Example: MyServer".
	/// </summary>
	private const string ServerNameMissingText = "You must provide the name of the Active Directory / LDAP server.\r\nExample: MyServer";

	/// <summary>
	/// Registered phrase: "Server Name Missing".
	/// </summary>
	private const string ServerNameMissingTitle = "Server Name Missing";

	/// <summary>
	/// Registered phrase: "The username is missing.
	/// Do you want to continue anyway?".
	/// </summary>
	private const string UsernameMissingText = "The username is missing.\r\nDo you want to continue anyway?";

	/// <summary>
	/// Registered phrase: "Username Missing".
	/// </summary>
	private const string UsernameMissingTitle = "Username Missing";

	#endregion
}
