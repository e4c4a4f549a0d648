/*
 * Declares the contract COM clients use to set and read LDAP connection settings, show user LDAP
 * settings, and check user credentials or existence against the directory.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Ldap
{
	/// <summary>
	/// The fixed Guid keeps the interface identity stable for COM callers.
	/// </summary>
	[Guid("86D2CE4E-50B6-4CB9-B170-A1E1BC850E7C")]
	[ComVisible(true)]
	public interface ILdapComInterface
	{
		string GetSaveTag();

		void AssignObject(ILdapComInterface ldapSettings);

		void ReadObject(string buffer);

		string WriteObject();

		void SetServerName(string serverName);
		string GetServerName();

		void SetDirectory(string directory);
		string GetDirectory();

		void SetUsername(string userName);
		string GetUserName();

		void SetPassword(string password);
		string GetPassword();

		bool ShowUserLdapSettings();

		bool ValidateUserWithLdap(string userAccountName, string password);

		bool DoesUserInfoExist(string userAccountName, bool showSuccessMessage);
	}
}
