/*
 * Names the two LDAP authentication choices: Windows security, or an explicit username and
 * password.
 */
namespace Dalladex.Ldap
{
	public enum LdapAuthenticationMethod
	{
		WindowsSecurity,
		UsernamePassword
	}
}
