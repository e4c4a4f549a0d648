/*
 * Holds one encoding job: encoder device settings and one command list loaded from settings XML,
 * record field values loaded from record XML, and the printer, RFID or magnetic stripe data passed
 * to a constructor. The public printer methods (connect, load, eject, disconnect) and
 * ExecuteEncodeCommand each overwrite the shared ResultCode and ErrorMessage, and GetResultXml
 * reports that state together with any record values the commands updated. ExecuteEncodeCommand
 * routes by encoder station: RFID and mag stripe data go to the printer, and every other station
 * runs the APDU, DESFire or certificate command list selected by CommandType. Commands read
 * RecordFieldNameValueList and write UpdatedRecordFieldNameValueList.
 */
#region Using Directives

using Dalladex.Encoder.SmartCommand;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.Encoder.ActiveDirectoryCertificateServices;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Devices;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.RfidConfiguration;

#endregion

namespace Dalladex.Encoder.Application
{
	/// <summary>
	/// Holds the encoder settings and record values, and runs the encode commands.
	/// </summary>
	public class ApplicationData
	{
		#region Instance Variables

		/// <summary>
		/// Device settings, replaced whenever settings XML is deserialized; Station selects the
		/// encode path, and IsEncoderInPrinter decides whether printer calls happen at all.
		/// </summary>
		private EncoderDevice _encoder;
		/// <summary>
		/// Set only by the constructors that take a printer name; the parameterless and
		/// settings-only constructors leave it null.
		/// </summary>
		private readonly Printer _printer;
		/// <summary>
		/// Passed to the printer's LoadCard; it stays false in the mag stripe constructor because
		/// that constructor never assigns it.
		/// </summary>
		private readonly bool _encodeOnly;

		private SmartCommandList _apduCommandList;
		private DesFireCommandList _desfireCommandList;
		private AdcsCommandList _adcsCommandList;

		/// <summary>
		/// Input values keyed by database column name, filled from the record values XML and read
		/// by every command type when building commands.
		/// </summary>
		private Dictionary<string, string> _recordFieldNameValueList;
		/// <summary>
		/// Output values written by commands; GetResultXml is their only reader and emits one
		/// dbcolumnupdate element per entry.
		/// </summary>
		private Dictionary<string, string> _updatedRecordFieldNameValueList;
		private readonly string _rfidData;
	    private readonly RfidReaderSettings _rfidReaderSettings;
		private readonly string _track1Data;
		private readonly string _track2Data;
		private readonly string _track3Data;
		/// <summary>
		/// ResultCode and ErrorMessage are shared by all printer and command steps, and each step
		/// overwrites them, so GetResultXml reports only the most recent outcome.
		/// </summary>
		private CommandResultCodes ResultCode { get; set; }
		private string ErrorMessage { get; set; }
		/// <summary>
		/// Whole seconds; Pause multiplies by 1000 before sleeping.
		/// </summary>
		private readonly int _pauseDuration;
	    
        #endregion

		#region Public Properties

		/// <summary>
		/// Created on first access, so command code can always read from or add to it without a
		/// null check.
		/// </summary>
		public Dictionary<string, string> RecordFieldNameValueList => _recordFieldNameValueList ?? (_recordFieldNameValueList = new Dictionary<string, string>());

		/// <summary>
		/// Lazy like the input dictionary, so GetResultXml still writes a valid result when no
		/// command has produced an update.
		/// </summary>
		private Dictionary<string, string> UpdatedRecordFieldNameValueList => _updatedRecordFieldNameValueList ?? (_updatedRecordFieldNameValueList =
			                                                                      new System.Collections.Generic
				                                                                      .Dictionary<string, string>());

		public SmartCommandList ApduCommandList => _apduCommandList ?? (_apduCommandList = new SmartCommandList());

		public DesFireCommandList DesfireCommandList
		{
			// The fallback is a DESFireCommand instance, which the assignment requires to be a
			// DesFireCommandList.
			get { return _desfireCommandList ?? (_desfireCommandList = new DESFireCommand()); }
			set { _desfireCommandList = value; }
		}

		public AdcsCommandList AdcsCommandList => _adcsCommandList ?? (_adcsCommandList = new AdcsCommandList());

	    /// <summary>
	    /// Public field; for stations other than RFID and mag stripe it selects both which list
	    /// SerializeData writes and which list ExecuteEncodeCommand runs.
	    /// </summary>
	    public CommandTypes CommandType;

	    public EncoderDevice Encoder => _encoder ?? (_encoder = new EncoderDevice());

	    #endregion

		#region Constructors

	    /// <summary>
	    /// Default job: APDU mode, encode-only, no pause, an empty APDU list and a default device,
	    /// with no printer.
	    /// </summary>
	    public ApplicationData() 
		{
		    CommandType = CommandTypes.Apdu;
		    _encodeOnly = true;
            _pauseDuration = 0;
            using (DalladexTracer tracer = new DalladexTracer(this, "ApplicationData()"))
            {
                _apduCommandList = new SmartCommandList();
                _encoder = new EncoderDevice();
                DalladexFileLogger.Instance().Write("ApplicationData::ApplicationData - (no config file)",
                    MessageType.Debug);
            }
        }

	    /// <summary>
	    /// CommandType is set only by DeserializeData here; with empty settings it keeps the enum
	    /// default, Apdu (0).
	    /// </summary>
	    public ApplicationData(string settingsXml) 
		{
			LoadSettingsXml(settingsXml);
		    _pauseDuration = 0;
		}

	    /// <summary>
	    /// CommandType is set to Apdu first so that LoadSettingsXml can overwrite it when the
	    /// settings hold a certificate or DESFire list. printerDc is wrapped as a native handle for
	    /// the printer.
	    /// </summary>
	    public ApplicationData(
		    string settingsXml, 
		    string printerName, 
		    int printerDc, 
		    PrinterType printerType,
		    bool encodeOnly,
		    string recordValuesXml, 
		    int pauseDuration) 
		{
		    CommandType = CommandTypes.Apdu;

		    _pauseDuration = pauseDuration;
		    using (DalladexTracer tracer = new DalladexTracer(this, "ApplicationData(string, string, PrinterType, EncoderStation, bool, string)"))
			{
				LoadSettingsXml(settingsXml);
				_printer = new Printer(printerName, printerType, new IntPtr(printerDc));
				_encodeOnly = encodeOnly;
				// Record values load after the settings, into the lazily created dictionary.
				LoadRecordValuesXml(recordValuesXml);
			}
		}

		// used for rfid station
        public ApplicationData(string rfidData, string printerName, int printerDc, PrinterType printerType,  bool encodeOnly, int pauseDuration)
        {
            // Settings XML is not read here, so the station is forced to Rfid and the reader
            // settings passed on to the printer are null.
            CommandType = CommandTypes.Apdu;

            using (DalladexTracer tracer = new DalladexTracer(this, "ApplicationData(string, string, PrinterType, EncoderStation, bool, int)"))
            {
                _encoder = new EncoderDevice {Station = EncoderStation.Rfid};
                _printer = new Printer(printerName, printerType, new IntPtr(printerDc));
                _encodeOnly = encodeOnly;
                _rfidData = rfidData;
                _pauseDuration = pauseDuration;
                _rfidReaderSettings = null;
            }
        }

	    // used for RFID stations
	    public ApplicationData(string rfidData, string printerName, PrinterType printerType,  EncoderStation encoderStation, RfidReaderSettings readerSettings, bool encodeOnly, int pauseDuration) 
		{
		    // The station comes from the caller; ExecuteEncodeCommand sends rfidData to the
		    // printer only when that station is Rfid. This printer is built without a device
		    // context handle.
		    CommandType = CommandTypes.Apdu;

		    using (DalladexTracer tracer = new DalladexTracer(this, "ApplicationData(string, string, PrinterType, EncoderStation, bool)"))
			{
                _encoder = new EncoderDevice { Station = encoderStation };
				_printer = new Printer(printerName, printerType);
				_encodeOnly = encodeOnly;
				_rfidData = rfidData;
			    _pauseDuration = pauseDuration;
			    _rfidReaderSettings = readerSettings;
            }
		}

        // used for mag stripe stations
        public ApplicationData(string track1Data, string track2Data, string track3Data, string printerName, PrinterType printerType, int printerDc, int pauseDuration)
        {
            // CommandType is not assigned and keeps its default Apdu, but the MagStripe station
            // means ExecuteEncodeCommand never consults it.
            _encoder = new EncoderDevice {Station = EncoderStation.MagStripe};
            _printer = new Printer(printerName, printerType, new IntPtr(printerDc));
            _track1Data = track1Data;
            _track2Data = track2Data;
            _track3Data = track3Data;
            _pauseDuration = pauseDuration;
        }

	    #endregion

		#region Public Methods

		/// <summary>
		/// SerializeData handles and swallows its own errors, so this can return partial or empty
		/// XML instead of throwing; the outer catch only sees StringWriter failures.
		/// </summary>
		public string GetSerializedData()
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					string serializedData;
					using (StringWriter writer = new StringWriter())
					{
						SerializeData(writer);
						serializedData = writer.ToString();
						writer.Close();
					}

					return serializedData;
				}
				catch (Exception exc)
				{
					exc.HandleException();
					throw;
				}
			}
		}

		/// <summary>
		/// Writes a root settings element holding the device, then only the command list that
		/// matches CommandType, giving the layout DeserializeData reads back. The DESFire list is
		/// serialized with its runtime type and skipped when null; the default branch covers Apdu.
		/// </summary>
		private void SerializeData(TextWriter writer)
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = false, Indent = false };
					using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
					{
						xmlWriter.WriteStartElement("settings");

						// device
						XmlSerializer serializer = new XmlSerializer(typeof(EncoderDevice));
						serializer.Serialize(xmlWriter, _encoder);

						switch (CommandType)
						{
							case CommandTypes.DesFire:
								if (_desfireCommandList != null)
								{
									XmlSerializer desFireSerializer = new XmlSerializer(_desfireCommandList.GetType());
									desFireSerializer.Serialize(xmlWriter, _desfireCommandList);
								}
								break;
							case CommandTypes.ActiveDirectoryCertificateServices:
								XmlSerializer certSerializer = new XmlSerializer(typeof(AdcsCommandList));
								certSerializer.Serialize(xmlWriter, _adcsCommandList);
								break;
							default:
								XmlSerializer apduSerializer = new XmlSerializer(typeof(SmartCommandList));
								apduSerializer.Serialize(xmlWriter, _apduCommandList);
								break;
						}


						// Closing the writer ends the still-open settings element and flushes into
						// the TextWriter.
						xmlWriter.Close();
					}
				}
				catch (Exception exc)
				{
					exc.HandleException();
				}
			}
		}

	    /// <summary>
	    /// Returns before touching the reader when settingsXml is null. It reads the first settings
	    /// element, deserializes the device, then deserializes the next element as one command
	    /// list. The list type is chosen by searching the raw text: "&lt;SmartCommand" gives APDU,
	    /// then "&lt;AdcsCommand" gives certificates, and anything else is treated as DESFire. Text
	    /// containing both markers is read as APDU because that test comes first. For example, XML
	    /// from SerializeData in Apdu mode contains a SmartCommandList element whose tag begins
	    /// with "&lt;SmartCommand", so the first test matches.
	    /// </summary>
	    private void DeserializeData(TextReader reader, string settingsXml = null)
	    {
		    if (settingsXml == null)
		    {
			    return;
		    }
		    using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					using (XmlReader xmlReader = XmlReader.Create(reader))
					{
						xmlReader.ReadToDescendant("settings");
                        // Moves off the settings start tag onto the next node, where the device
                        // element is expected.
                        xmlReader.Read();

						XmlSerializer serializer = new XmlSerializer(typeof(EncoderDevice));
						// The "as" cast yields null rather than throwing on a type mismatch; the
						// catch below restores a default device only when an exception is raised.
						_encoder = serializer.Deserialize(xmlReader) as EncoderDevice;

						if (settingsXml.Contains("<SmartCommand"))
						{
                            serializer = new XmlSerializer(typeof(SmartCommandList));
                            _apduCommandList = serializer.Deserialize(xmlReader) as SmartCommandList;
						    CommandType = CommandTypes.Apdu;
						}
						else if (settingsXml.Contains("<AdcsCommand"))
						{
						    CommandType = CommandTypes.ActiveDirectoryCertificateServices;
							serializer = new XmlSerializer(typeof(AdcsCommandList));
							_adcsCommandList = serializer.Deserialize(xmlReader) as AdcsCommandList;
						}
						else
						{
							// Deserialized as the DESFireCommand type and stored through its base
							// list type.
							serializer = new XmlSerializer(typeof(DESFireCommand));
                            _desfireCommandList = serializer.Deserialize(xmlReader) as DesFireCommandList;
							CommandType = CommandTypes.DesFire;
						}
					}
				}
				catch (Exception exc)
				{
					// Parse errors are handled and swallowed, so after bad settings _encoder keeps
					// an earlier value or falls back to a default device, and CommandType keeps
					// its earlier value.
					exc.HandleException();
					if (_encoder == null)
					{
						_encoder = new EncoderDevice();
					}
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Null or empty settings give a fresh empty APDU list and a default device but leave
		/// CommandType unchanged; otherwise the string is parsed by DeserializeData.
		/// </summary>
		private void LoadSettingsXml(string settingsXml)
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					if (String.IsNullOrEmpty(settingsXml))
					{
                        _apduCommandList = new SmartCommandList();
						_encoder = new EncoderDevice();
						DalladexFileLogger.Instance().Write("ApplicationData::LoadSettingsXml (settings == null)", MessageType.Debug);
					}
					else
					{
						using (StringReader stringReader = new StringReader(settingsXml))
						{
							DeserializeData(stringReader, settingsXml);
							stringReader.Close();
						}
					}
				}
				catch (Exception exc)
				{
					exc.HandleException();
				}
			}
		}

		/// <summary>
		/// Fills RecordFieldNameValueList from the record values XML; with the sample format below
		/// it adds Badgenumber "1" and Department "" (an element with no child node maps to an
		/// empty string). A repeated column name makes Add throw, and a node without a columnname
		/// attribute throws on Value; either is handled and swallowed, keeping the entries added
		/// before it and skipping the rest.
		/// </summary>
		private void LoadRecordValuesXml(string recordValuesXml)
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					if (String.IsNullOrEmpty(recordValuesXml))
					{
						DalladexFileLogger.Instance().Write("ApplicationData::LoadRecordValuesXml (no record values)", MessageType.Debug);
						return;
					}

					using (StringReader reader = new StringReader(recordValuesXml))
					{
						using (XmlReader xmlReader = XmlReader.Create(reader))
						{
							//typical format
							//<recordvalues>
							//    <databasecolumn columnname="Badgenumber">1</databasecolumn>
							//    <databasecolumn columnname="Department"></databasecolumn>
							//</recordvalues>

							XmlDocument xmldoc = new XmlDocument();
							xmldoc.Load(xmlReader);

							// The path is relative to the document, so the root element must be
							// recordvalues for any node to match.
							XmlNodeList nodeList = xmldoc.SelectNodes("recordvalues/databasecolumn");
							if (nodeList == null)
							{
								return;
							}
							// ReSharper disable once LoopCanBeConvertedToQuery
							foreach (XmlNode recordValue in nodeList)
							{
								string recordName = recordValue.Attributes["columnname"].Value;
								string recordValueString = recordValue.FirstChild != null ? recordValue.FirstChild.Value : string.Empty;

								RecordFieldNameValueList.Add(recordName, recordValueString);
							}
						}
					}
				}
				catch (Exception exc)
				{
					exc.HandleException();
				}
			}
		}



		#endregion

		#region Public Methods

		/// <summary>
		/// Builds a commandresult element with the numeric result code, the error message and one
		/// dbcolumnupdate per updated field. On an exception, outputText stays empty and
		/// ErrorMessage takes the exception text.
		/// </summary>
		public void GetResultXml(out string outputText)
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				outputText = String.Empty;
				try
				{
					using (StringWriter writer = new StringWriter())
					{
						XmlWriterSettings settings = new XmlWriterSettings {Indent = false, OmitXmlDeclaration = false};
						using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
						{
							xmlWriter.WriteStartElement("commandresult");

							xmlWriter.WriteElementString("resultcode", ((int) ResultCode).ToString(CultureInfo.InvariantCulture));
							xmlWriter.WriteElementString("errormessage", ErrorMessage);
						    foreach (KeyValuePair<string, string> kvPair in UpdatedRecordFieldNameValueList)
							{
								xmlWriter.WriteStartElement("dbcolumnupdate");
								
								xmlWriter.WriteAttributeString("columnname", kvPair.Key);
								// NUL characters are removed because XML text cannot contain
								// U+0000 and XmlWriter would reject it.
								xmlWriter.WriteString(kvPair.Value.Replace(((char)0).ToString(CultureInfo.InvariantCulture), ""));

								xmlWriter.WriteEndElement();
							}

							xmlWriter.WriteEndElement();

							xmlWriter.Close();
							// Read after Close so all buffered output is flushed into the
							// StringWriter.
							outputText = writer.ToString();
						}
					}
				}
				catch (Exception exc)
				{
				    ErrorMessage = exc.Message;
					exc.HandleException();
				}
			}
		}

        // Connects to printer
        public bool ConnectToPrinter()
	    {
            // Without an encoder in the printer this succeeds without touching the printer,
            // ResultCode or ErrorMessage; LoadCard, EjectCard and DisconnectFromPrinter follow the
            // same pattern.
            if (!_encoder.IsEncoderInPrinter) { return true; }

	        using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
	        {
	            // Success clears the error text; failure copies the printer's message and maps it
	            // to UnknownError.
	            bool status = _printer.ConnectToPrinter(_encoder.Station);
	            ErrorMessage = status ? string.Empty : _printer.ErrorMessage;
	            ResultCode = status ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
	            return status;
	        }
	    }

        // Loads card into printer
	    public bool LoadCard()
	    {
            if (!_encoder.IsEncoderInPrinter) { return true; }
	        using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
	        {
	            // The encode-only flag and station tell the printer how to load the card.
	            bool status = _printer.LoadCard(_encodeOnly, _encoder.Station);
                ErrorMessage = status ? string.Empty : _printer.ErrorMessage;
                ResultCode = status ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
	            return status;
	        }
	    }

	    public void Pause()
	    {
	        // Durations below one second do nothing; 3 blocks the calling thread for 3000 ms.
	        if (_pauseDuration < 1) { return; }

	        try
	        {
	            Thread.Sleep(_pauseDuration * 1000);
	        }
            catch (Exception exc)
            {
                exc.HandleException();
            }
	    }

	    public bool ExecuteEncodeCommand()
	    {
	        using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
	        {
	            bool commandStatus = true;
	            // Station is checked first; CommandType matters only for stations other than Rfid
	            // and MagStripe. If it holds a value outside the three cases, nothing runs and the
	            // initial true is returned.
	            switch (_encoder.Station)
	            {
	                case EncoderStation.Rfid:
	                    commandStatus = ExecuteRfidEncodeCommand();
	                    break;
	                case EncoderStation.MagStripe:
	                    commandStatus = ExecuteMagStripeEncodeCommand();
	                    break;
	                default:
	                    switch (CommandType)
	                    {
	                        case CommandTypes.Apdu:
	                            commandStatus = ExecuteApduCommandList();
                                break;
	                        case CommandTypes.DesFire:
	                            commandStatus = ExecuteDesFireCommandList();
                                break;
	                        case CommandTypes.ActiveDirectoryCertificateServices:
	                            commandStatus = ExecuteActiveDirectoryCertificateServicesCommandList();
                                break;
	                    }
	                    break;
	            }

	            return commandStatus;
	        }
	    }

        // EXECUTES available rfid encode command list
        private bool ExecuteRfidEncodeCommand()
        {
            using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                // The reader settings may be null, depending on which RFID constructor built this
                // object.
                bool retValue = _printer.EncodeRfid(_rfidData, _rfidReaderSettings);

                ErrorMessage = retValue? string.Empty : _printer.ErrorMessage;
                ResultCode = retValue ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
                return retValue;
            }
        }

        // EXECUTES mag stripe encode command
        private bool ExecuteMagStripeEncodeCommand()
        {
            // All three tracks are passed as given; the printer's result sets ResultCode and
            // ErrorMessage as in the other printer paths.
            bool retValue =  _printer.EncodeMagStripe(_track1Data, _track2Data,_track3Data);

            ErrorMessage = retValue ? string.Empty : _printer.ErrorMessage;
            ResultCode = retValue ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
            return retValue;
        }

	    // EXECUTES available apdu command list
        public bool ExecuteApduCommandList()
        {
            // Connects to the reader named by the device settings, then runs the commands in list
            // order, passing each response and both dictionaries to the command before the next
            // one starts. The first failure ends the run. operationAttempted holds the current
            // command's name, so the error names the failing step, or "Connect" if the connection
            // failed. The finally block disconnects on both paths and leaves the card in the
            // reader.
            using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                string operationAttempted = "Connect";
                SmartCardManager sc = new SmartCardManager();
                try
                {
                    sc.Connect(_encoder.Name, _encoder.CardShareMode, _encoder.CardProtocol);

                    // NOTE: errors thrown by sub methods
                    foreach (SmartCommand.SmartCommand smartCommand in ApduCommandList)
                    {
                        ApduResponse response = new ApduResponse();

                        operationAttempted = smartCommand.GetCommandName();

                        // Attribute commands read a reader attribute with no transmit and no
                        // status check; iClass commands go through the secure session; all others
                        // are plain transmits.
                        if (smartCommand.IsCardAttributeCommand())
                        {
                            response.Data = sc.GetAttribute(smartCommand.GetCommandCardAttribute());
                        }
                        // iCLASS command family
                        else if (smartCommand.GetFamily() == (int)SmartCommand.SmartCommand.SmartCommandFamily.IClass)
                        {
                            response = ExecuteIClassCommand(sc, smartCommand, _encoder.SecureCommunicationMode);
                        }
                        else
                        {
                            // Record values are passed in so the command can build its APDU from
                            // them.
                            response = sc.Transmit(smartCommand.GetApduCommand(RecordFieldNameValueList));
                            if (!response.Success)
                            {
                                // A failing status becomes an exception so the catch below records
                                // which command failed.
                                throw new Exception(response.GetErrorMessage());
                            }
                        }

                        smartCommand.ProcessApduResponse(response, RecordFieldNameValueList, UpdatedRecordFieldNameValueList);
                    }
                }
                catch (Exception exc)
                {
                    exc.HandleException();

                    ResultCode = CommandResultCodes.UnknownError;
                    ErrorMessage = $"Command: {operationAttempted}\r\n{exc.Message}";

                    return false;
                }
                finally
                {
                    sc.Disconnect(Pcsc.CardDisposition.LeaveCard);
                }
            }
	        
            return true;
        }

		// EXECUTES current desfire command list
		private bool ExecuteDesFireCommandList()
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				object[] retval;
				SmartCardManager sc = null;
				try
				{
					sc = new SmartCardManager();
					sc.Connect(_encoder.Name, _encoder.CardShareMode, _encoder.CardProtocol);
					// Run receives the connected card and both dictionaries. It returns an array
					// whose first element is a status, with the second and third used in the error
					// text. The connection is closed on success here and in the catch on failure.
					retval = DesfireCommandList.Run(sc.Card, RecordFieldNameValueList, UpdatedRecordFieldNameValueList);
					sc.CloseConnection();
				}
				catch (Exception exc)
				{
					exc.HandleException();
					ResultCode = CommandResultCodes.UnknownError;
				    ErrorMessage = exc.Message;
					if (sc != null)
					{
						sc.CloseConnection();
					}
					return false;
				}

				// Removes the "TempField1" entry from the record values after a completed run,
				// before the status is checked. The backing field is non-null here because the
				// property was already used in the Run call.
				while (_recordFieldNameValueList.ContainsKey("TempField1"))
				{
					_recordFieldNameValueList.Remove("TempField1");
				}

				// The unboxing cast requires element 0 to be a boxed uint; any nonzero value is
				// failure, giving a message such as "Command: {element 2} ({element 1})".
				if ((uint) retval[0] > 0U)
				{
					ResultCode = CommandResultCodes.UnknownError;

					ErrorMessage = $"Command: {retval[2]} ({retval[1]})";

					DalladexFileLogger.Instance().Write("Encoder.ApplicationData::ExecuteDesFireCommandList ", MessageType.Error);
					DalladexFileLogger.Instance().Write(ErrorMessage, MessageType.Error);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Sends each certificate request in list order using the record values; the first failed
		/// request stops the loop with its error message. Success sets only ResultCode and leaves
		/// ErrorMessage as it was.
		/// </summary>
		private bool ExecuteActiveDirectoryCertificateServicesCommandList()
		{
			using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			{
				try
				{
					foreach (CertificateRequestCommand command in AdcsCommandList)
					{
						string errorMessage;
					    bool commandStatus = Controller.ExecuteEnrollOnBehalfOfAnotherUserRequest(command, RecordFieldNameValueList, out errorMessage);
						if (!commandStatus)
						{
							ResultCode = CommandResultCodes.UnknownError;
							ErrorMessage = errorMessage;

							DalladexFileLogger.Instance().Write("Encoder.ApplicationData::ExecuteActiveDirectoryCertificateServicesCommandList ", MessageType.Error);
							DalladexFileLogger.Instance().Write(ErrorMessage, MessageType.Error);
							return false;
						}
					}
					ResultCode = CommandResultCodes.Success;
				}
				catch (Exception exc)
				{
					exc.HandleException();
					ResultCode = CommandResultCodes.UnknownError;
					ErrorMessage = $"Command failed: {exc.Message}";
					return false;
				}
			}
			return true;
		}

        public bool EjectCard()
	    {
            if (!_encoder.IsEncoderInPrinter) { return true; }
	        using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
	        {
	            // Eject is sent for the current station and reported the same way as the other
	            // printer steps.
	            bool status = _printer.EjectCard(_encoder.Station);
                ErrorMessage = status ? string.Empty : _printer.ErrorMessage;
                ResultCode = status ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
	            return status;
	        }
	    }

        // Disconnect current connection
        public bool DisconnectFromPrinter()
	    {
            if (!_encoder.IsEncoderInPrinter) { return true; }
	        using (DalladexTracer tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
	        {
	            // The station is passed so the printer can close the connection for that station.
	            bool status = _printer.DisconnectFromPrinter(_encoder.Station);
                ErrorMessage = status ? string.Empty : _printer.ErrorMessage;
                ResultCode = status ? CommandResultCodes.Success : CommandResultCodes.UnknownError;
                return status;
	        }
	    }

        #region ICLASS Commands

        /// <summary>
	    /// To reduce the number of exposed methods on the SmartCardManager and SmartCommand classes,
	    ///   we handle the ICLASS communication here.
	    /// </summary>
	    /// <param name="sc"></param>
	    /// <param name="smartCommand"></param>
	    /// <param name="communicationMethod"></param>
	    /// <returns></returns>
	    private ApduResponse ExecuteIClassCommand(SmartCardManager sc, SmartCommand.SmartCommand smartCommand, SecureCommunicationMethod communicationMethod)
	    {
	        // The secure session is started and authenticated once per connection, when the first
	        // iClass command arrives; later commands reuse it.
	        if (!sc.IsSecureIclassSessionStarted)
	        {
	            sc.InitializeIclassSession(communicationMethod);
	            sc.AuthenticateIclassSession();
	        }

	        ApduResponse retValue;
	        // With sub-commands, each iteration adds responses to the list in order and
	        // ParseResponseList folds them into one result; without them, a single secure transmit
	        // is sent.
	        if (smartCommand.ContainsSubCommands())
	        {
	            List<ApduResponse> apduResponseList = new List<ApduResponse>();

	            foreach (SmartCommand.SmartCommand subCommand in (ArrayList) smartCommand.GetSubCommandList())
	            {
	                // The test is on the parent command, so when the parent is an attribute
	                // command, each iteration adds an attribute response before the sub-command's
	                // own response.
	                if (smartCommand.IsCardAttributeCommand())
	                {
	                    ApduResponse attributeResponse = new ApduResponse
	                    {
	                        Data = sc.GetAttribute(smartCommand.GetCommandCardAttribute())
	                    };

	                    apduResponseList.Add(attributeResponse);
	                }

	                // The PAC bits path drops the card connection and reader context, calls the
	                // native function with the reader name and a 24-byte buffer, and then
	                // reconnects. A nonzero status reconnects first and then throws a localized
	                // message built from that status.
	                if (smartCommand.IsPacBitsCommand() && communicationMethod == SecureCommunicationMethod.Omnikey5x27Sdk)
	                {
	                    #region Get PAC Bits Special Case
						// There is no way to get the PAC bits using only the interfaces provided in the api.
	                    //   Therefore, we have to call a separate DLL to get the bits.  So to do so, we close
	                    //   the connection to the card...
	                    sc.Disconnect(Pcsc.CardDisposition.LeaveCard);
	                    sc.ReleaseContext();
	                    byte[] pacsData = new byte[24];
	                    // ...The call to get PACS bits...
	                    int status = Dalladex.Encoder.Devices.OmnikeyiClass5X27.GetCardPacBits(_encoder.Name, pacsData);
	                    if (status != 0)
	                    {
                            // re-establish connection before we throw the error
                            sc.Connect(_encoder.Name, _encoder.CardShareMode, _encoder.CardProtocol);
	                        throw new Exception(Localization.GetPacsBitErrorMessage(status));
	                    }
	                    // ...Create an ApduResponse object, and set it as the next response...
	                    ApduResponse pacBitsResponse = new ApduResponse
	                    {
	                        Data = pacsData,
	                        Status1 = 0x90,
	                        Status2 = 0x00
	                    };

	                    // Status words 0x90 0x00 are the ISO 7816 success code, so the parser
	                    // treats the native result like a normal successful response.
	                    apduResponseList.Add(pacBitsResponse);

	                    // ...And finally, reestablish a connection with the card.
	                    sc.Connect(_encoder.Name, _encoder.CardShareMode, _encoder.CardProtocol);
	                    #endregion
	                }
	                else
	                {
	                    ApduResponse iclassResponse = sc.SecureTransmit(subCommand.GetApduCommand(RecordFieldNameValueList));

	                    apduResponseList.Add(iclassResponse);
	                }
	            }

	            // The combined response goes through the same success check as a single transmit.
	            retValue = smartCommand.ParseResponseList(apduResponseList, communicationMethod);
	        }
	        else
	        {
	            retValue = sc.SecureTransmit(smartCommand.GetApduCommand(RecordFieldNameValueList));
	        }

	        if (!retValue.Success)
	        {
	            // The exception reaches ExecuteApduCommandList's catch, which records the command
	            // name.
	            throw new Exception(retValue.GetErrorMessage());
	        }

	        // After a successful command named exactly "Select Page", the session is authenticated
	        // again before the next command.
	        if (smartCommand.GetCommandName().Equals("Select Page"))
	        {
	            sc.AuthenticateIclassSession();
	        }

	        return retValue;
	    }

	    #endregion

		#endregion

        #region Command Types
        /// <summary>
        /// Apdu is 0, so it is the value a CommandTypes field holds until assigned; the order also
        /// fixes the integer values of the other two members.
        /// </summary>
        public enum CommandTypes
	    {
	        Apdu = 0,
	        DesFire,
	        ActiveDirectoryCertificateServices
	    }
        #endregion
    }
}
