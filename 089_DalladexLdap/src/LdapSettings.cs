namespace Dalladex.Ldap;

using System;
using System.Xml;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;

/// <summary>
/// Represents a set of LDAP connection settings.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class LdapSettings : DalladexBaseClass<LdapSettings>
{
	/// <summary>
	/// The current or friendly name for the selected LDAP connection settings.
	/// <para>If the value for SettingsName is null, we return the ServerName property value instead.</para>
	/// </summary>
	public string SettingsName 
	{
		// The name is cached on first read: once ServerName is set, later changes to ServerName no
		// longer change SettingsName unless SettingsName is set to null or empty again.
		get
		{
			if (!string.IsNullOrEmpty(this._settingsName))
				return _settingsName;

			// With no name and no server name this returns an empty string, never null, and
			// nothing is cached, so a server name set later is still picked up.
			if (string.IsNullOrEmpty(this.ServerName))
				return string.Empty;
			
			_settingsName = this.ServerName;
			return this._settingsName;
		}
		set => _settingsName = value;
	}
	
	private string _settingsName;

	/// <summary>
	/// The LDAP server name.
	/// </summary>
	public string ServerName { get; set; }

	/// <summary>
	/// The base directory. This can be empty for the LDAP / Tree provider.
	/// </summary>
	public string Directory { get; set; }

	/// <summary>
	/// The authentication method for the client to authenticate with LDAP.
	/// </summary>
	public LdapAuthenticationMethod AuthenticationMethod { get; set; }

	/// <summary>
	/// The username for clients. In the LDAP format.
	/// </summary>
	public string UserName { get; set; }

	/// <summary>
	/// The password for clients.
	/// </summary>
	public string Password { get; set; }

	/// <summary>
	/// The AdsiFlag: Active Directory connection settings (General tab, Advanced).
	/// </summary>
	public int AdsiFlag { get; set; }

	/// <summary>
	/// The Active Directory connection timeout.
	/// </summary>
	public int ConnectTimeout { get; set; }

	/// <summary>
	/// Should the connection to the LDAP server be encrypted?
	/// <para>Normally this happens when we connect to the LDAP / Tree provider.</para>
	/// </summary>
	public bool EncryptPassword { get; set; }

	/// <summary>
	/// The LDAP query for clients.
	/// </summary>
	public string Query { get; set; }

	/// <summary>
	/// The default constructor. This will set the default values for some of the properties.
	/// </summary>
	public LdapSettings()
	{
		this.AuthenticationMethod = DefaultAuthenticationMethod;
		this.ConnectTimeout = DefaultConnectTimeout;
	}

	/// <summary>
	/// Reset the advanced settings (ADSI flag, connection timeout, encryption) to their default values.
	/// </summary>
	public void ResetAdvancedSettings()
	{
		this.AdsiFlag = 0;
		this.ConnectTimeout = DefaultConnectTimeout;
		// Encryption is switched on for every method except WindowsSecurity, so call this after
		// AuthenticationMethod has been set to get the matching default.
		this.EncryptPassword = (this.AuthenticationMethod != LdapAuthenticationMethod.WindowsSecurity);
	}

	/// <summary>
	/// Get the long server name, in the format: "dc=servername,dc=domain,dc=tld".
	/// </summary>
	public string GetLongServerName() 
	{
		// This throws if ServerName is null; only an empty string returns early.
		if (this.ServerName.Length < 1)
		{
			return string.Empty;
		}

		// Each dot-separated label becomes one DC component, in the same order. Example:
		// "corp.example.com" gives "DC=corp,DC=example,DC=com". An empty label, as in "a..b",
		// still adds an empty "DC=" part.
		var serverParts = ServerName.Split('.');
		
		// Split always returns at least one element, so this branch is not reached for a non-empty
		// ServerName.
		if (serverParts.Length < 1) 
		{
			return ServerName;
		}

		var result = string.Empty;

		foreach (var part in serverParts) 
		{
			// The first part is recognised by the result still being empty, so no leading comma is
			// written.
			if (string.IsNullOrEmpty(result))
			{
				result = "DC=" + part;
			}
			else
			{
				result += ",DC=" + part;
			}
		}

		return result;
	}

	/// <summary>
	/// The LDAP data source description, in the format:
	/// LDAP://{ServerName}/{Directory}
	/// </summary>
	public string GetDataSourceDescription() 
	{
		// As in GetLongServerName, a null ServerName throws here; a null Directory just leaves the
		// part after the slash empty.
		if (this.ServerName.Length < 1 )
		{
			return string.Empty;
		}

		return $"LDAP://{ServerName}/{Directory}";
	}

	/// <summary>
	/// Get the XML tag for LDAP settings.
	/// </summary>
	public override string XmlTag
	{
		get { return "LDAP"; }
	}

	/// <summary>
	/// Read one XML element from the big file.
	/// </summary>
	public override void ReadXmlElement(XmlReader reader, string currentElement) 
	{
		try 
		{
			// Tag names are matched without regard to case, and both "name" and "settingsname"
			// fill SettingsName. Unknown tags are silently ignored.
			switch (currentElement.ToLower()) 
			{
				case "name":
				case "settingsname":
					this.SettingsName = reader.GetElementValue();
					break;
				case "servername":
					this.ServerName = reader.GetElementValue();
					break;
				case "directory":
					this.Directory = reader.GetElementValue();
					break;
				case "username":
					this.UserName = reader.GetElementValue();
					break;
				case "password":
					// The stored value is encrypted; it is decrypted here so Password always holds
					// plain text in memory, matching WriteXml.
					this.Password = Encryption.DecryptString(reader.GetElementValue());
					break;
				case "query":
					this.Query = reader.GetElementValue();
					break;
				case "adsiflag":
					this.AdsiFlag = Convert.ToInt32(reader.GetElementValue());
					break;
				case "connecttimeout":
					this.ConnectTimeout = Convert.ToInt32(reader.GetElementValue());
					break;
				case "encryptpassword":
					this.EncryptPassword = Convert.ToBoolean(reader.GetElementValue());
					break;
				case "authenticationmethod":
					// The enum is read back from its integer value, so WriteEnum and this cast
					// have to agree on the stored form, and the enum's numbering must not change.
					AuthenticationMethod = (LdapAuthenticationMethod) Convert.ToInt32(reader.GetElementValue());
					break;
			}
		}
		catch (Exception exception)
		{
			// Bad values, such as a non-numeric timeout, land here; the exception is rethrown only
			// when HandleException returns true, otherwise the property keeps its previous value.
			if (exception.HandleException())
				throw;
		}
	}

	public override void WriteXml(XmlClassWriter xmlClassWriter)
	{
		// Reading SettingsName here can fill its cache from ServerName as a side effect.
		xmlClassWriter.WriteString("SettingsName", this.SettingsName);
		xmlClassWriter.WriteString("ServerName", this.ServerName);
		xmlClassWriter.WriteString("Directory", this.Directory);
		xmlClassWriter.WriteString("UserName", this.UserName);
		// The password is encrypted only for storage; ReadXmlElement reverses it when the file is
		// loaded.
		xmlClassWriter.WriteString("Password", Encryption.EncryptString(Password));
		xmlClassWriter.WriteString("Query", this.Query);
		xmlClassWriter.WriteNumber("AdsiFlag", this.AdsiFlag);
		xmlClassWriter.WriteNumber("ConnectTimeout", this.ConnectTimeout);
		xmlClassWriter.WriteBool("EncryptPassword", this.EncryptPassword);
		xmlClassWriter.WriteEnum("AuthenticationMethod", this.AuthenticationMethod);
	}

	/// <summary>
	/// Create a deep-clone on this LdapSettings object.
	/// </summary>
	public override LdapSettings DeepClone()
	{
		// All fields are strings, value types or an enum, so copying them gives an independent
		// object.
		return new LdapSettings
		{
			SettingsName = this.SettingsName,
			ServerName = this.ServerName,
			Directory = this.Directory,
			AuthenticationMethod = this.AuthenticationMethod,
			UserName = this.UserName,
			Password = this.Password,
			AdsiFlag = this.AdsiFlag,
			ConnectTimeout = this.ConnectTimeout,
			EncryptPassword = this.EncryptPassword, 
			Query = this.Query
		};
	}


	private const LdapAuthenticationMethod DefaultAuthenticationMethod = LdapAuthenticationMethod.WindowsSecurity;
	private const int DefaultConnectTimeout = 90;
}
