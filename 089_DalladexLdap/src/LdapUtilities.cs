using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Text;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.Ldap
{
  /// <summary>
  /// LDAP utility class
  /// </summary>
  public static class LdapUtilities
  {
    #region Statics

    // This should match the column in the Active Directory table representing the username
    public const string ActiveDirectoryUsernameFieldName = "sAMAccountName";

    #endregion

    #region Enums
    /// <summary>
    /// Outcome of the multi-connection Search. NoResultsFound is kept apart from Failed so callers
    /// can tell an empty result from bad input or a handled error.
    /// </summary>
    public enum LdapSearchResult
    {
      Success = 0,

      Failed = 1,

      NoResultsFound = 2
    }
    #endregion

    #region Fields

    /// <summary>
    /// Maps an attribute name to its translated caption, and is read in both directions by the
    /// friendly-name helpers. Captions are translated once, when the class is first used, so they
    /// stay in the language active at that moment.
    /// </summary>
    public static readonly Dictionary<string, string> DefaultLdapFields = new Dictionary<string, string>
    {
      // Blank value to handle settings for external system upgrades only!
      {"", ""},
      {"c", UiLocalizationUtilities.Translate("Country (c)")},
      {"cn", UiLocalizationUtilities.Translate("Full Name (cn)")},
      {"company", UiLocalizationUtilities.Translate("Company")},
      {"department", UiLocalizationUtilities.Translate("Department")},
      {"displayName", UiLocalizationUtilities.Translate("Display Name")},
      {"givenName", UiLocalizationUtilities.Translate("First Name (givenName)")},
      {"homePhone", UiLocalizationUtilities.Translate("Home Phone")},
      {"l", UiLocalizationUtilities.Translate("City (l)")},
      {"location", UiLocalizationUtilities.Translate("Location")},
      {"mail", UiLocalizationUtilities.Translate("E-mail (mail)")},
      {"mailNickname", UiLocalizationUtilities.Translate("Mail Nickname")},
      {"manager", UiLocalizationUtilities.Translate("Manager")},
      {"mobile", UiLocalizationUtilities.Translate("Mobile")},
      {"name", UiLocalizationUtilities.Translate("Name")},
      {"ou", UiLocalizationUtilities.Translate("Office (ou)")},
      {"physicalDeliveryOfficeName", UiLocalizationUtilities.Translate("Physical Delivery Office Name")},
      {"postalCode", UiLocalizationUtilities.Translate("Postal Code")},
      {ActiveDirectoryUsernameFieldName, UiLocalizationUtilities.Translate("Username (sAMAccountName)")},
      {"sn", UiLocalizationUtilities.Translate("Last Name (sn)")},
      {"st", UiLocalizationUtilities.Translate("State (st)")},
      {"streetAddress", UiLocalizationUtilities.Translate("Street Address")},
      {"telephoneNumber", UiLocalizationUtilities.Translate("Telephone Number")},
      {"userPrincipalName", UiLocalizationUtilities.Translate("User Principal Name")}
    };

    #endregion

    #region Functions

    //-------------------------------------------------------------------
    // Static Functions

    public static bool ValidateUserWithLdap(LdapSettings ldapSettings, string userAccountName, string password)
    {
      // Any exception is handled and turns into false, so this method never throws.
      try
      {
        // Sanity checks
        if ((ldapSettings == null) ||
            string.IsNullOrEmpty(ldapSettings.ServerName) ||
            string.IsNullOrEmpty(userAccountName) ||
            string.IsNullOrEmpty(password))
        {
          // Missing settings, server, name or password fail without contacting the domain.
          return false;
        }

        // Test the credentials against the domain       
        using (var context = new PrincipalContext(ContextType.Domain, ldapSettings.ServerName))
        {
          return context.ValidateCredentials(userAccountName, password);
        }
      }
      catch (Exception ex)
      {
        ex.HandleException();
        return false;
      }
    }

    /// <summary>
    /// Shows a message on every outcome except a silent success. Returns true only when exactly one
    /// record matches.
    /// </summary>
    public static bool DoesMatchingUserExist(LdapSettings ldapSettings, string userAccountName, bool showSuccessMessage)
    {
      // Sanity checks
      if (string.IsNullOrEmpty(userAccountName))
      {
        Localization.ExternalAccountDoesntExist();
        return false;
      }

      // Users are typically unique to the account name
      var searchFields = new TokenValueDictionary
      {
        {ActiveDirectoryUsernameFieldName, userAccountName},
        {"cn", ""}
      };
      // Exact match, no wildcards. "cn" has an empty value, so it becomes a result column but not
      // a filter term.
      var matchedRecords = Search(ldapSettings, searchFields, false);

      // Sanity checks
      if ((matchedRecords == null) ||
          (matchedRecords.Rows.Count < 1))
      {
        Localization.ExternalAccountDoesntExist();
        return false;
      }

      // More than one hit counts as failure, because the account name is expected to identify a
      // single user.
      if (matchedRecords.Rows.Count > 1)
      {
        Localization.MultipleExternalAccountsFound();
        return false;
      }

      // Success!     
      if (showSuccessMessage)
      {
        // The "cn" column is present because it was added to searchFields above.
        Localization.MatchingExternalAccountFound(matchedRecords.Rows[0]["cn"].ToString());
      }

      return true;
    }

    /// <summary>
    /// Adds the display fields, with empty values, to the caller's searchFieldsAndValues, so the
    /// dictionary is changed after the call. Empty values make result columns only, not filter
    /// terms.
    /// </summary>
    public static LdapSearchResult Search(List<LdapSettings> ldapSettingsList, TokenValueDictionary searchFieldsAndValues, Dictionary<string, string> displayFieldsAndCaptions, string uniqueIdFieldName, bool useWildCardMatch, out DataTable allMatchingRecords)
    {
      // Initialize the matched records
      allMatchingRecords = null;

      // Sanity checks
      if ((ldapSettingsList == null) || (ldapSettingsList.Count < 1) || (searchFieldsAndValues == null) || (searchFieldsAndValues.Count < 1))
      {
        return LdapSearchResult.Failed;
      }

      try
      {
        // Ensure all displayFieldsAndCaptions fields are added to the search dictionary
        foreach (var item in displayFieldsAndCaptions)
        {
          searchFieldsAndValues.AddTokenValuePair(item.Key, string.Empty);
        }

        // Search each item in the connections list
        foreach (var ldapSettings in ldapSettingsList)
        {
          // Look for a match within this LDAP connection settings
          var subRecords = Search(ldapSettings, searchFieldsAndValues, useWildCardMatch);

          // Can't merge an empty set
          if (subRecords == null)
          {
            // A connection that cannot build a query, or whose error was handled, yields null. It
            // is skipped so one bad connection does not stop the others.
            continue;
          }

          // First initialization
          if (allMatchingRecords == null)
          {
            // The first non-null table becomes the accumulator and later ones are merged into it.
            // All of them share one column set, built from the same dictionary.
            allMatchingRecords = subRecords;
            continue;
          }

          // Merge them all together
          allMatchingRecords.Merge(subRecords);
        }

        // Finally, append everything into the original and condense
        if ((allMatchingRecords == null) || (allMatchingRecords.Rows.Count < 1))
        {
          return LdapSearchResult.NoResultsFound;
        }

        // A person found through several connections collapses to one row, keyed on
        // uniqueIdFieldName.
        allMatchingRecords.RemoveDuplicateRows(uniqueIdFieldName);
        return LdapSearchResult.Success;
      }
      catch (Exception ex)
      {
        // HandleException returning true means the error is passed on to the caller. Otherwise the
        // search reports Failed.
        if(ex.HandleException())
        {
          throw;
        }
        return LdapSearchResult.Failed;
      }
    }

    /// <summary>
    /// Searches one connection. Returns null when no filter can be built or after a handled error,
    /// and an empty table when nothing matches.
    /// </summary>
    private static DataTable Search(LdapSettings ldapSettings, TokenValueDictionary searchFieldsAndValues, bool useWildCardMatch)
    {
      // Sanity checks
      if (searchFieldsAndValues == null)
      {
        return null;
      }

      try
      {

        // Build the query
        var queryBuilt = BuildFilterQuery(ldapSettings.Query, searchFieldsAndValues, useWildCardMatch);
        // Empty only when there is neither a base query nor any non-empty search value.
        if (string.IsNullOrEmpty(queryBuilt))
        {
          return null;
        }

        // Initialize the connection
        using var entry = ldapSettings.AuthenticationMethod == LdapAuthenticationMethod.UsernamePassword
          ? new DirectoryEntry(ldapSettings.GetDataSourceDescription(), ldapSettings.UserName, ldapSettings.Password)
          : new DirectoryEntry(ldapSettings.GetDataSourceDescription());

        // Encryption flag affects password encoding
        entry.Options.PasswordEncoding = ldapSettings.EncryptPassword ? PasswordEncodingMethod.PasswordEncodingSsl : PasswordEncodingMethod.PasswordEncodingClear;

        // If not using username/password, or an ADSI flag is given, use that authentication type
        if (ldapSettings.AuthenticationMethod != LdapAuthenticationMethod.UsernamePassword || ldapSettings.AdsiFlag != 0)
        {
          // Don't set the value for the default case
          entry.AuthenticationType = (AuthenticationTypes)ldapSettings.AdsiFlag;
        }

        // Setup the searcher
        using var searcher = new DirectorySearcher(entry, queryBuilt);
        // Zero or negative leaves the searcher's default timeout. The value is in seconds, so 30
        // gives TimeSpan 00:00:30.
        if (ldapSettings.ConnectTimeout > 0)
        {
          searcher.ClientTimeout = new TimeSpan(0, 0, ldapSettings.ConnectTimeout);
        }

        // Do the search
        using var searchResults = searcher.FindAll();
        var matchedRecords = new DataTable("SearchResults");

        // Add all columns (all columns will be displayed, not just requested columns)
        var columnKeys = searchFieldsAndValues.Keys.ToArray();
        // Columns follow the key order of the dictionary. The row loop below indexes by that same
        // order.
        foreach (var column in columnKeys)
        {
          matchedRecords.Columns.Add(column);
        }

        // Don't add any properties that AREN'T in the requested search parameters,
        // as they'd simply return back the wildcard search for that particular parameter
        foreach (SearchResult result in searchResults)
        {
          var row = matchedRecords.NewRow();
          // Only the first value of a multi-valued attribute is kept. Attributes missing on an
          // entry stay DBNull.
          for (var i = 0; i < searchFieldsAndValues.Count; i++)
          {
            if (result.Properties[columnKeys[i]].Count > 0)
            {
              row[i] = result.Properties[columnKeys[i]][0].ToString();
            }
          }

          // Add when finished
          matchedRecords.Rows.Add(row);
        }

        return matchedRecords;
      }
      catch (Exception ex)
      {
        if(ex.HandleException())
        {
          throw;
        }
        return null;
      }
    }

    /// <summary>
    /// Runs a wildcard search on cn. Success means the server accepted the query, whether or not
    /// anything matched. Only the FindAll call is inside the try.
    /// </summary>
    public static bool TestConnection(LdapSettings ldapSettings, out string errorMessage)
    {
      errorMessage = string.Empty;

      // Initialize the connection
      var entry = ldapSettings.AuthenticationMethod == LdapAuthenticationMethod.UsernamePassword
        ? new DirectoryEntry(ldapSettings.GetDataSourceDescription(), ldapSettings.UserName, ldapSettings.Password)
        : new DirectoryEntry(ldapSettings.GetDataSourceDescription());

      // Build the query
      var searchValues = new TokenValueDictionary {{"cn", "Dalladex"}};
      var queryBuilt = BuildFilterQuery(ldapSettings.Query, searchValues, true);
      var searcher = new DirectorySearcher(entry, queryBuilt);

      try
      {
        // Test the connection
        searcher.FindAll();
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        if(ex.HandleException())
        {
          throw;
        }
        return false;
      }

      return true;
    }

    /// <summary>
    /// Auto detects ADS domain server from a given user
    /// </summary>
    public static bool DetectActiveDirectoryServer(out string serverName, out string directory, string userName = "")
    {
      // Both outputs stay empty on every path that returns false.
      serverName = string.Empty;
      directory = string.Empty;

      try
      {
        // Handle empty case
        if (string.IsNullOrEmpty(userName))
        {
          // No name given means the current Windows account is used.
          userName = GetWindowsUserName();
          if (string.IsNullOrEmpty(userName))
          {
            return false;
          }
        }

				// defaultNamingContext is the domain's distinguished name, e.g.
				// "DC=corp,DC=local". The search then binds to that.
				var dsr = new DirectoryEntry("LDAP://rootDSE");
				var domainName = dsr.Properties["defaultNamingContext"][0].ToString();
				dsr = new DirectoryEntry("LDAP://" + domainName);

				// Escaped so characters such as '(' or '*' in the name cannot change the filter.
				var query = "(&(objectCategory=person)(objectClass=user)(samAccountName=" + EscapeFilterValue(userName) + "))";
				var searcher = new DirectorySearcher(dsr, query) { PropertiesToLoad = { "adsPath" } };
				var searchResults = searcher.FindAll();
        if (searchResults.Count < 1)
        {
          return false;
        }

        // Only the first match is used.
        ParseAdsPath(searchResults[0].Properties["adspath"][0].ToString(), out serverName, out directory);
        return true;
      }
      catch (Exception ex)
      {
        if(ex.HandleException())
        {
          throw;
        }

        return false;
      }
    }

    #region Helper functions

    /// <summary>
    /// Gets the user's Windows login name
    /// </summary>
    private static string GetWindowsUserName()
    {
      // Get the Windows identity
      var windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
      if (windowsIdentity == null)
      {
        return string.Empty;
      }

      // Note that Name is typically DOMAIN\Username format
      var nameSplit = windowsIdentity.Name.Split('\\');
      return nameSplit[1];
    }

    /// <summary>
    /// Ensures that the name doesn't already exist in the list
    /// </summary>
    public static string GetUniqueKeyName(List<string> keys, string keyBase)
    {
      // Start with the location
      var keyName = keyBase;
      // Empty base name falls back to a fixed name.
      if (string.IsNullOrEmpty(keyName))
      {
        // Ultimate fallback
        keyName = "Connection Settings";
      }

      if (!keys.Contains(keyName))
      {
        return keyName;
      }

      // 99,999 profiles should be enough for anyone
      for (var i = 1; i < 99999; i++)
      {
        // Appends the first free number. With "srv" and "srv1" taken, "srv" gives "srv2".
        if (keys.Contains(keyName + i))
        {
          continue;
        }

        keyName += i;
        return keyName;
      }

      return keyName;
    }

    /// <summary>
    /// Returns a more user friendly value for an LDAP field name
    /// </summary>
    public static string GetLdapFieldFriendlyName(string fieldName)
    {
      // Case-insensitive lookup. Unknown names come back unchanged.
      string friendlyFieldName = null;

      // Return the friendly field name if it exists
      foreach (var field in DefaultLdapFields.Where(field => field.Key.Equals(fieldName, StringComparison.OrdinalIgnoreCase)))
      {
        friendlyFieldName = field.Value;
      }

      return friendlyFieldName ?? fieldName;
    }

    /// <summary>
    /// Returns an LDAP field from a more user friendly value
    /// </summary>
    public static string GetFieldFromFriendlyName(string friendlyFieldName)
    {
      // Compares against translated captions, so it matches only captions in the language used
      // when DefaultLdapFields was built.
      string fieldName = null;

      // Return the field name if it exists
      foreach (var field in DefaultLdapFields.Where(field => field.Value.Equals(friendlyFieldName, StringComparison.OrdinalIgnoreCase)))
      {
        fieldName = field.Key;
      }

      return fieldName ?? friendlyFieldName;
    }

    private static void ParseAdsPath(string adsPath, out string serverName, out string directory)
    {
      // Initialize
      serverName = string.Empty;
      directory = string.Empty;

      // Trim off "ldap://" bit
      var ldapPath = adsPath.Contains("LDAP://") ? adsPath.Replace("LDAP://", "") : adsPath;

      // Split by comma; "dc=" represents the domain name pieces, the rest is the directory
      var subTokens = ldapPath.Split(',');
      foreach (var subToken in subTokens)
      {
        // Skip CN; no need to look up a specific user
        if (subToken.IndexOf("CN=", StringComparison.Ordinal) == 0)
        {
          continue;
        }

        // Got a server subtoken?
        if (subToken.IndexOf("DC=", StringComparison.Ordinal) == 0)
        {

          // First time or not?
          if (string.IsNullOrEmpty(serverName))
          {
            serverName = subToken.Replace("DC=", "");
          }
          else
          {
            serverName += "." + subToken.Replace("DC=", "");
          }
        }

        // Everything else is the "directory" (typically groups and OUs)
        if (string.IsNullOrEmpty(directory))
        {
          directory = subToken;
        }
        else
        {
          directory = directory + "," + subToken;
        }
      }
    }

    /// <summary>
    /// Entries with an empty key or value are skipped. If none remain, the base query is returned
    /// unchanged.
    /// </summary>
    private static string BuildFilterQuery(string query, TokenValueDictionary searchValues, bool useWildCardMatch)
    {
      try
      {
        // Sanity check
        var queryBuilt = string.Empty;
        foreach (var searchValue in searchValues)
        {
          if (!string.IsNullOrEmpty(searchValue.Key) && !string.IsNullOrEmpty(searchValue.Value))
          {
            queryBuilt += BuildQueryParameter(searchValue.Key, searchValue.Value, useWildCardMatch);
          }
        }

        // Can't build a blank query
        if (string.IsNullOrEmpty(queryBuilt))
        {
          return query;
        }

        // Remove leading & symbol
        if (!string.IsNullOrEmpty(query) && (query.IndexOf("(&", StringComparison.Ordinal) == 0))
        {
          // Drops the leading "(&" and the last character so the base terms join the new ones in a
          // single AND. E.g. "(&(objectClass=user))" plus "(sn=*ab*)" gives
          // "(&(objectClass=user)(sn=*ab*))". A base query without "(&" is kept whole as one term.
          query = query.Substring(2, query.Length - 3);
        }

        return (string.IsNullOrEmpty(query) && string.IsNullOrEmpty(queryBuilt)) ? string.Empty : "(&" + query + queryBuilt + ")";
      }
      catch (Exception ex)
      {
        if(ex.HandleException())
        {
          throw;
        }
        return string.Empty;
      }
    }

    private static string BuildQueryParameter(string columnName, string columnValue, bool useWildCardMatch)
    {
      if (string.IsNullOrEmpty(columnName) || string.IsNullOrEmpty(columnValue))
      {
        return string.Empty;
      }

      // Build as <columnName>=*<columnValue>*
      var nameAndEquals = "(" + columnName + "=";
      // Escaping comes before the wildcards are added, so a '*' typed by the user matches
      // literally, while the added ones still act as wildcards. E.g. "a*b" gives "(sn=*a\2ab*)".
      var valueMatchany = EscapeFilterValue(columnValue);
      if (useWildCardMatch)
      {
        valueMatchany = (valueMatchany.Length < 1) ? "*" : ("*" + valueMatchany + "*");
      }

      // Append property to sink to query string
      return nameAndEquals + valueMatchany + ")";
    }

    /// <summary>
    /// Escapes the characters that have a special meaning in an LDAP filter value
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
      // Null or empty is returned as is.
      if (string.IsNullOrEmpty(value))
      {
        return value;
      }

      var builder = new StringBuilder();
      // Single pass, so the backslashes written as escapes are never escaped again. Each special
      // character becomes a backslash and two hex digits.
      foreach (var character in value)
      {
        switch (character)
        {
          case '\\':
            builder.Append("\\5c");
            break;
          case '*':
            builder.Append("\\2a");
            break;
          case '(':
            builder.Append("\\28");
            break;
          case ')':
            builder.Append("\\29");
            break;
          case '\0':
            builder.Append("\\00");
            break;
          default:
            builder.Append(character);
            break;
        }
      }

      return builder.ToString();
    }
    #endregion
    #endregion
  }
}
