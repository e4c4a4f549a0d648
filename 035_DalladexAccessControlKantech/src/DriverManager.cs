using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Kantech
{
	/// <summary>
	/// Process-wide singleton that owns the driver, the current settings and the result of the last
	/// command; use Instance, never the constructor.
	/// </summary>
	public sealed class DriverManager
	{
		private static readonly object InitLock = new object();
		private static readonly object TransferLock = new object();
		/// <summary>
		/// Volatile so the unlocked null check in Instance sees a fully published object from
		/// another thread.
		/// </summary>
		private static volatile DriverManager _instance;
		private bool _isInitialized;
		private Driver _kantechDriver;
		private KantechFieldMappings _kantechDataToTransfer = new KantechFieldMappings();

		internal KantechSettings Settings;
		internal CardSourceProperties CardSourceProps;
		public CommandResult CommandResult;
		public Dictionary<string, string> CardInfoFieldLabels { get; set; }

		/// <summary>
		/// Private constructor
		/// </summary>
		private DriverManager()
		{
		}

		/// <summary>
		/// This method returns an instance of the DriverManager class. There can only be [ONE] instance of the DriverManager at any
		/// given time -> not to be overridden!
		/// </summary>
		public static DriverManager Instance
		{
			get
			{
				// Double-checked locking: the outer check skips the lock once the instance exists,
				// the inner one stops two racing threads from each creating one.
				if (_instance == null)
				{
					lock (InitLock)
					{
						if (_instance == null)
						{
							var instance = new DriverManager();
							// Initialize runs before the instance is published, so no caller
							// can see CommandResult, Settings or the driver still null.
							instance.Initialize();
							_instance = instance;
						}
					}
				}
				return _instance;
			}
		}

		#region Public methods

		/// <summary>
		///     This method executes the specified command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="settingsXml"></param>
		/// <param name="recordValuesXml"></param>
		/// <param name="commandResult"></param>
		/// <returns></returns>
		public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml,
			out CommandResult commandResult)
		{
			try
			{
				// TransferLock serializes commands and settings-file writes, because they all
				// share Settings, CommandResult and the single transfer mapping object.
				lock (TransferLock)
				{
					// Reset replaces Settings with defaults, so every command must carry its own
					// settings XML; nothing from the previous command's settings survives.
					Reset();
					CommandResult.Command = command;
					// A malformed settings string stops the command; the catch below records the
					// error.
					LoadSettingsXml(settingsXml);
					// Must run after the settings load, because the record columns to read are
					// named by the freshly loaded field mappings.
					LoadKantechGroupFieldMappingsWithDataForTransfer(recordValuesXml);
					_kantechDriver.ExecuteCommand(_kantechDataToTransfer, command);
					return true;
				}
			}
			catch (System.Exception ex)
			{
				ex.HandleException();
				CommandResult.ErrorMessage = ex.Message;
				return false;
			}
			finally
			{
				// Runs on both the success and the failure path, so the out parameter always
				// receives the shared CommandResult, including any error message.
				commandResult = CommandResult;
			}
		}

		/// <summary>
		///     Returns an XML-formatted string that represents the result of the last command that was performed.
		/// </summary>
		/// <returns></returns>
		public string GetResultXml()
		{
			// The stream is read back after writing, so Position is rewound to 0 first; otherwise
			// ReadToEnd would return nothing.
			Stream stream = new MemoryStream();
			using (var xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8))
			{
				xmlTextWriter.Formatting = Formatting.Indented;
				CommandResult.WriteXml(xmlTextWriter);
				xmlTextWriter.Flush();
				stream.Position = 0;
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}

		public AcsCommandResultCodes Login()
		{
			// Passed by ref so the driver can store the session key it obtains, which Logout later
			// checks.
			return _kantechDriver.Login(ref _sessionKey);
		}

		public AcsCommandResultCodes Logout()
		{
			// With no session key there is nothing to end, so this reports success without
			// contacting the server.
			if (string.IsNullOrEmpty(_sessionKey)) return AcsCommandResultCodes.Success;
			var result = _kantechDriver.Logout();
			// Cleared whatever the driver returns, so a failed logout still leaves this side
			// signed out.
			_sessionKey = string.Empty;
			return result;
		}

		public List<KantechAccessLevel> GetKantechAccessLevels()
		{
			return _kantechDriver.GetKantechAccessLevels();
		}
		public List<DalladexKeyValuePair<string, string>> GetKantechCardTypes()
		{
			return _kantechDriver.GetKantechCardTypes();
		}

		public void UpdateAccessLevelInformation()
		{
			// The driver works on a clone so the stored access level changes only when
			// UpdateAccessLevel reports success.
			KantechAccessLevel UpdatedAccessLevel = Settings.FieldMappings.AccessLevel.DeepClone();
			if (UpdatedAccessLevel == null) return;
			if (_kantechDriver.UpdateAccessLevel(ref UpdatedAccessLevel))
				Settings.FieldMappings.AccessLevel = UpdatedAccessLevel;
		}
		#endregion Public methods

		public void WriteAccessManagerSettingsToLobbyTrackTmpFile(string fileName)
		{
			try
			{
				// A missing file name is reported through CommandResult rather than thrown.
				if (string.IsNullOrEmpty(fileName))
				{
					CommandResult.ErrorMessage =
						UiLocalizationUtilities.Translate("Unable to open Lobby Track temp file.");
					return;
				}
				lock (TransferLock)
				{
					CommandResult.ErrorMessage = string.Empty;

					// The file's cardsourceproperties section is read before the file is
					// overwritten and written back unchanged, so LoadSettingsFile finds it again.
					XmlNode cardsNode = XmlUtilities.LoadXmlFile(fileName)?.SelectSingleNode("/accessmanager/cardsourceproperties");

					var xws = new XmlWriterSettings { Indent = true };
					using (var xw = XmlWriter.Create(fileName, xws))
					{
						xw.WriteStartDocument(true);
						xw.WriteStartElement("accessmanager");
						cardsNode?.WriteTo(xw);
						// WriteRaw inserts the settings XML unescaped; it must already be
						// well-formed for the file to parse later as accessmanager/settings.
						xw.WriteRaw(Settings.WriteXml());
						xw.WriteEndElement();
						xw.WriteEndDocument();
						xw.Flush();
						xw.Close();
					}
				}
			}
			catch (System.Exception ex)
			{
				ex.HandleException();
				CommandResult.ErrorMessage = ex.Message;
			}
		}

		#region Private methods

		/// <summary>
		/// This methods loads the XML contents of the settings and applies it to the settings (properties) class (member variable)
		/// </summary>
		/// <param name="settignsXml"></param>
		private void LoadSettingsXml(string settignsXml)
		{
			try
			{
				// Expects a root element named settings; any other root is read without error and
				// leaves Settings at its defaults.
				using (XmlReader xmlReader = XmlReader.Create(new StringReader(settignsXml)))
				{
					var xmlDocument = new XmlDocument();
					xmlDocument.Load(xmlReader);
					XmlNode settingsNode = xmlDocument.SelectSingleNode("/settings");
					if (settingsNode != null)
					{
						Settings.ReadXml(settingsNode.OuterXml);
					}
					xmlReader.Close();
				}
			}
			catch (System.Exception ex)
			{
				ex.HandleException();
				throw;
			}
		}

		/// <summary>
		/// Reads the layout written by WriteAccessManagerSettingsToLobbyTrackTmpFile; either
		/// section may be absent and is then left unchanged. Errors are logged only, never placed
		/// in CommandResult.
		/// </summary>
		internal void LoadSettingsFile(string fileName)
		{
			try
			{
				XmlDocument xmlDoc = XmlUtilities.LoadXmlFile(fileName);
				XmlNode cardSourcePropNode = xmlDoc.SelectSingleNode("/accessmanager/cardsourceproperties");
				if (cardSourcePropNode != null)
				{
					CardSourceProps.ReadXml(new XmlNodeReader(cardSourcePropNode));
				}

				XmlNode settingsNode = xmlDoc.SelectSingleNode("/accessmanager/settings");
				if (settingsNode == null) return;
				Settings.ReadXml(settingsNode.OuterXml);
			}
			catch (System.Exception ex)
			{
				ex.HandleException();
			}
		}
		private void Initialize()
		{
			if (_isInitialized == false)
			{
				CommandResult = new CommandResult();
				Settings = new KantechSettings();
				CardSourceProps = new CardSourceProperties();
				_kantechDriver = new Driver();
				CardInfoFieldLabels = new Dictionary<string, string>();
			}
			_isInitialized = true;
		}
		/// <summary>
		/// Only CommandResult is cleared in place; Settings, CardSourceProps and the transfer
		/// mappings get new objects, so references taken earlier keep the old values.
		/// </summary>
		private void Reset()
		{
			CommandResult.Reset();
			Settings = new KantechSettings();
			CardSourceProps = new CardSourceProperties();
			_kantechDataToTransfer = new KantechFieldMappings();
		}

		private void LoadKantechGroupFieldMappingsWithDataForTransfer(string recordValuesXml)
		{
			try
			{
				// An empty record leaves the transfer object as Reset recreated it, empty.
				if (string.IsNullOrEmpty(recordValuesXml)) return;

				var xmlReader = XmlReader.Create(new StringReader(recordValuesXml));
				var xmlDocument = new XmlDocument();
				xmlDocument.Load(xmlReader);
				// The AccessLevel setter deep-clones, so the driver cannot change the stored
				// mapping through the transfer object.
				_kantechDataToTransfer.AccessLevel = Settings.FieldMappings.AccessLevel;
				_kantechDataToTransfer.CardType = Settings.FieldMappings.CardType;
				// Each mapping names a record column; the value of that column in the record XML
				// replaces the column name here.
				_kantechDataToTransfer.KantechRecordId =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.KantechRecordId);
				_kantechDataToTransfer.KantechUserName =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.KantechUserName);
				_kantechDataToTransfer.CardNumber =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardNumber);
				_kantechDataToTransfer.StartDate =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.StartDate);
				_kantechDataToTransfer.EndDate =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.EndDate);
				_kantechDataToTransfer.CardInfo1 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo1);
				_kantechDataToTransfer.CardInfo2 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo2);
				_kantechDataToTransfer.CardInfo3 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo3);
				_kantechDataToTransfer.CardInfo4 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo4);
				_kantechDataToTransfer.CardInfo5 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo5);
				_kantechDataToTransfer.CardInfo6 =
					AccessControl.Base.Utilities.GetRecordColumnValue(xmlDocument, Settings.FieldMappings.CardInfo6);		
			}
			catch (System.Exception ex)
			{
				ex.HandleException();
				throw;
			}
		}
		#endregion 
		#region Kantech Session Management
		private string _sessionKey;
		public string GetSessionKey { get { return _sessionKey; } set { _sessionKey = value; } }
		#endregion
	}
}
