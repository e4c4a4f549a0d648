/*
 * Holds one LdapSettings object behind a COM-visible class, so a caller can set connection fields,
 * save them as XML text, copy them, and check or look up users with them. ReadObject accepts three
 * layouts: a "User" node, an older "LDAP" node, or the element that WriteObject produces. When
 * that saved element is present, it is read after the other two, so its values are applied last.
 * AssignObject and Clone both deep-clone the held settings, so the copy and its source do not
 * share state.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.Ldap
{
  /// <summary>
  /// ClassInterfaceType.None means no class interface is generated, so COM callers reach this class
  /// through its interfaces; the fixed Guid keeps the COM class identity stable.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None), Guid("8476D2EF-19C8-47ED-8966-386101F29C14"), ComVisible(true)]
  public class Vb6LdapSettings : ILdapComInterface, ICloneable
  {
    #region Statics

    /// <summary>
    /// Root element name that WriteObject writes and ReadObject looks for; changing it stops
    /// previously saved text from being read in the new format.
    /// </summary>
    private const string SaveTag = "Vb6LdapSettings";

    #endregion

    #region Fields

    // The main object our COM interface is centered around
    private LdapSettings _userLdapSettings;

    #endregion

    #region Functions

    //-------------------------------------------------------------------
    // Constructors

    public Vb6LdapSettings()
    {
      _userLdapSettings = new LdapSettings();
    }

    //-------------------------------------------------------------------
    // Interface Functions

    public string GetSaveTag()
    {
      return SaveTag;
    }

    public void AssignObject(ILdapComInterface ldapSettings)
    {
      // The argument must be a Vb6LdapSettings, since any other ILdapComInterface implementation
      // makes this cast throw.
      var ldapClass = (Vb6LdapSettings) ldapSettings;
      _userLdapSettings = ldapClass.GetUserLdapSettings().DeepClone();
    }

    public void ReadObject(string buffer)
    {
      // A null or empty buffer leaves the current settings unchanged.
      if (string.IsNullOrEmpty(buffer))
      {
        return;
      }

      // Sanity check
      var doc = buffer.LoadXml();
      // If no document comes back, the current settings also stay as they are.
      if (doc == null)
      {
        return;
      }

      // See if this is a UserLDAP/LDAP buffer we're reading
      XmlNode node;
      if (doc.SelectNodeFromDocument("User", out node))
      {
        var userLdapXml = node.GetInnerTextForNodeName("User");
        _userLdapSettings.ReadXml(userLdapXml);
      }
      else if (doc.SelectNodeFromDocument("LDAP", out node))
      {
        // OR it may be the old "LDAP" format
        var ldapXml = node.GetInnerTextForNodeName("LDAP");
        _userLdapSettings.ReadXml(ldapXml);
      }

      // Read the new format
      if (doc.SelectNodeFromDocument(SaveTag, out node))
      {
        // The order here is determined by the write
        var innerXml = node.SelectSingleNode("UserLdapSettings").InnerXml;
        _userLdapSettings.ReadXml(innerXml);
      }
    }

    public string WriteObject()
    {
      using (var stringWriter = new StringWriter())
      {
        var settings = new XmlWriterSettings {Indent = true, OmitXmlDeclaration = true};
        using (var writer = XmlWriter.Create(stringWriter, settings))
        {
          writer.WriteStartElement(SaveTag);

          // The order here is determined by the read
          writer.WriteStartElement("UserLdapSettings");
          // WriteRaw inserts the settings XML unescaped, so it becomes child markup that
          // ReadObject later retrieves through InnerXml.
          writer.WriteRaw(_userLdapSettings.WriteXml());
          writer.WriteEndElement();

          // Finish up
          writer.WriteEndElement();
          // Closing flushes the writer into stringWriter before the text is read on the next line.
          writer.Close();
          return stringWriter.ToString();
        }
      }
    }


    #region Getters/Setters
    public void SetServerName(string serverName)
    {
      _userLdapSettings.ServerName = serverName;
    }

    public string GetServerName()
    {
      return _userLdapSettings.ServerName;
    }

    public void SetDirectory(string directory)
    {
      _userLdapSettings.Directory = directory;
    }

    public string GetDirectory()
    {
      return _userLdapSettings.Directory;
    }

    public void SetUsername(string userName)
    {
      _userLdapSettings.UserName = userName;
    }

    public string GetUserName()
    {
      return _userLdapSettings.UserName;
    }

    public void SetPassword(string password)
    {
      _userLdapSettings.Password = password;
    }

    public string GetPassword()
    {
      return _userLdapSettings.Password;
    }

    public LdapSettings GetUserLdapSettings()
    {
      return _userLdapSettings;
    }
    #endregion

    public bool ShowUserLdapSettings()
    {
      // Passing the field by ref lets the dialog replace the held object; the result is whatever
      // the dialog returns.
      return ShowDialogs.ShowLdapSettings(ref _userLdapSettings);
    }

    #endregion

    #region Special functions

    // NOTE: The one-function wonders below do not need documentation, as their names and parameters
    // should describe what they do sufficiently

    public bool ValidateUserWithLdap(string userAccountName, string password)
    {
      // Any exception raised here is handled and reported to the caller as false.
      try
      {
        return LdapUtilities.ValidateUserWithLdap(_userLdapSettings, userAccountName, password);
      }
      catch (Exception ex)
      {
        ex.HandleException();
        return false;
      }
    }

    public bool DoesUserInfoExist(string userAccountName, bool showSuccessMessage)
    {
      return LdapUtilities.DoesMatchingUserExist(_userLdapSettings, userAccountName, showSuccessMessage);
    }

    public object Clone()
    {
      // The new wrapper gets a deep clone of the settings, so changing the clone does not affect
      // this instance.
      return new Vb6LdapSettings
      {
        _userLdapSettings = GetUserLdapSettings().DeepClone()
      };
    }
    #endregion
  }
}
