/*
 * Defines the settings tree that DriverManager reads from the /settings or /accessmanager/settings
 * element and writes back into the temp file: connection details, field mappings and advanced
 * options. KantechSettings owns one of each sub-object and hands each nested element to that
 * object's ReadXml. Reading therefore fills existing objects rather than replacing them.
 * KantechConnectionSettings writes the password through Encryption.EncryptString and reads it back
 * through DecryptString, so in memory it holds the decrypted value.
 */
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.AccessControl.Kantech
{
	public class KantechConnectionSettings: DalladexBaseClass<KantechConnectionSettings>
	{
		public string Server { get; set; }
		public string Port { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public bool UseSecureMode { get; set; }

		#region Implementation of DalladexBaseClass

		public override string XmlTag
		{
			get { return "KantechConnectionSettings"; }
		}

        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            switch (currentElement) {
                case "Server":
                    Server = reader.ReadString();
                    break;

                case "Port":
                    Port = reader.ReadString();
                    break;

                case "Username":
                    Username = reader.ReadString();
                    break;

                case "Password":
                    Password = Encryption.DecryptString(reader.ReadString());
                    break;

                case "UseSecureMode":
                    // Here the value is read as a bool, while the other connection fields are kept
                    // as strings, Port included.
                    UseSecureMode = reader.ReadBool(true);
                    break;
            }

		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			xmlClassWriter.WriteString("Server", Server);
			xmlClassWriter.WriteString("Port", Port);
			xmlClassWriter.WriteString("Username", Username);
			// The password is written encrypted; a plain one from an older file still reads as it is.
			xmlClassWriter.WriteString("Password", Encryption.EncryptString(Password));
			xmlClassWriter.WriteBool("UseSecureMode", UseSecureMode);
		}

		#endregion
	}
	internal class KantechSettings : DalladexBaseClass<KantechSettings>
	{
		public KantechConnectionSettings ConnectionSettings { get; set; }
		public KantechFieldMappings FieldMappings{ get; set; }
		public AcsAdvancedOptions AdvancedOptions { get; set; }

		/// <summary>
		/// Creating all three parts here lets ReadXmlElement read into them in place. It also
		/// leaves a settings object from DriverManager.Reset complete even when no XML is loaded.
		/// </summary>
		public KantechSettings()
		{
			ConnectionSettings = new KantechConnectionSettings();
			FieldMappings = new KantechFieldMappings();
			AdvancedOptions = new AcsAdvancedOptions();
		}
		/// <summary>
		/// This must stay "settings", the element name that DriverManager selects in both /settings
		/// and /accessmanager/settings.
		/// </summary>
		public override string XmlTag
		{
			get { return "settings"; }
		}
		/// <summary>
		/// Each part is cloned, so the copy shares no mutable object with the original.
		/// </summary>
		public override KantechSettings DeepClone()
		{
			return new KantechSettings()
			{
				ConnectionSettings = ConnectionSettings.DeepClone(),
				FieldMappings = FieldMappings.DeepClone(),
				AdvancedOptions = AdvancedOptions.DeepClone()
			};
		}

		#region Implementation of DalladexBaseClass

        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            switch (currentElement) {
                case "ConnectionSettings":
                    ConnectionSettings.ReadXml(reader);
                    break;

                case "FieldMappings":
                    FieldMappings.ReadXml(reader);
                    break;

                // The tag differs from the property name. It must stay equal to the one in
                // WriteXml, or saved advanced options are skipped on reload.
                case "KantechAdvancedOptions":
                    AdvancedOptions.ReadXml(reader);
                    break;
            }

		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			xmlClassWriter.WriteClass("ConnectionSettings", ConnectionSettings);
			xmlClassWriter.WriteClass("FieldMappings", FieldMappings);
			xmlClassWriter.WriteClass("KantechAdvancedOptions", AdvancedOptions);

		}

		#endregion
	}
}
