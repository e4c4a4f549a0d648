/*
 * Gathers the Active Directory attribute names this library uses as string constants, so each
 * attribute is spelled in one place instead of as repeated literals.
 */
namespace Dalladex.Ldap
{
	public static class Constants
	{
		//http://www.software.washington.edu/extra/aditschema/attribs.htm

		public const string AdNameC = "c";
		/// <summary>
		/// Short names follow the standard LDAP schema: c is country, cn common name, sn surname, l
		/// locality, st state or province, and ou organizational unit.
		/// </summary>
		public const string AdNameCn = "cn";
		public const string AdNameDepartment = "department";
		public const string AdNameDescription = "description";
		public const string AdNameDisplayName = "displayName";
		public const string AdNameGivenName = "givenName";
		public const string AdNameHomePhone = "homePhone";
		public const string AdNameL = "l";
		public const string AdNameLocation = "location";
		public const string AdNameMail = "mail";
		public const string AdNameMailNickname = "mailNickname";
		public const string AdNameManager = "manager";
		public const string AdNameMobile = "mobile";
		public const string AdNameName = "name";
		public const string AdNameOu = "ou";
		public const string AdNamePhysicalDeliveryOfficeName = "physicalDeliveryOfficeName";
		public const string AdNamePostalCode = "postalCode";
		/// <summary>
		/// sAMAccountName holds the pre-Windows 2000 logon name, while userPrincipalName holds the
		/// name@domain logon form.
		/// </summary>
		public const string AdNameSamAccountName = "sAMAccountName";
		public const string AdNameSn = "sn";
		public const string AdNameSt = "st";
		public const string AdNameStreetAddress = "streetAddress";
		public const string AdNameTelephoneNumber = "telephoneNumber";
		public const string AdNameUserPrincipalName = "userPrincipalName";
		public const string AdNameCompany = "company";
	}
}
