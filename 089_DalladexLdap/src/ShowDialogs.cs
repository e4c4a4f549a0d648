using System.Collections.Generic;
using Dalladex.Ldap.Views;

namespace Dalladex.Ldap
{
  public static class ShowDialogs
  {
    /// <summary>
    /// ldapSettings is replaced by the edited copy only on OK; on cancel it is left unchanged and
    /// false is returned.
    /// </summary>
    public static bool ShowLdapSettings(ref LdapSettings ldapSettings)
    {
      var window = new LdapSetup(ldapSettings);
      if (window.ShowDialog() != true)
      {
        return false;
      }

      ldapSettings = window.ReadValuesFromUi();
      return true;
    }

    /// <summary>
    /// The list of LDAP connections; replaced by the edited list only on OK.
    /// </summary>
    public static bool ShowConnectionListForm(ref List<LdapSettings> ldapSettingsList)
    {
      var window = new LdapConnectionList(ldapSettingsList);
      if (window.ShowDialog() != true)
      {
        return false;
      }

      ldapSettingsList = window.ReadValuesFromUi();
      return true;
    }
  }
}
