/*
 * Drives an S2 NetBox server by posting XML API commands over HTTP and reading the XML replies,
 * turning visitor add, modify, delete and lookup requests into sequences of person and credential
 * calls. Every call goes through BuildXmlRequest, which wraps a PARAMS fragment from one of the
 * Build*Xml helpers in a NETBOX-API/COMMAND envelope, and through SendXml, which posts it and
 * loads the reply into the caller's XmlDocument. Replies are judged by WasActionSuccessful and
 * read through GetInnerResponseNode and GetDetailsNode. Results are not returned but written into
 * the shared DriverManager.Instance.CommandResult, whose DbColumnUpdates name the database columns
 * to set. The session id put on each request is read from DriverManager, while Login only fills
 * its ref argument.
 */
namespace Dalladex.AccessControl.S2
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Xml;

    using Dalladex.AccessControl.Base;
    using SyneRa.Exceptions;
    using SyneRa.Logging;

    #endregion

    /// <summary>
    ///     This class is the act as a driver for the VanderbiltIndustriesConnector.S2.
    /// </summary>
    internal class Driver
    {
        #region Properties

        public static RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }

        /// <summary>
        /// Read on every request build rather than cached, so whatever id DriverManager holds at
        /// that moment is the one sent; zero means no sessionid attribute is written.
        /// </summary>
        private static long SessionId
        {
            get
            {
                return DriverManager.Instance.SessionId;
            }
        }

        #endregion

        /// <summary>
        /// Request to login to S2 NetBox server and retrieves a session ID
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <returns>Login success indication</returns>
        public AcsCommandResultCodes Login(ref long sessionId)
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var errorCode = AcsCommandResultCodes.UnknownError;

                try
                {
                    // The Login request carries only the configured user name and password; a
                    // sessionid attribute is added only if DriverManager already holds a non-zero
                    // id.
                    var responseXml = new XmlDocument();
                    SendXml(BuildXmlRequest(S2Commands.Login, null), ref responseXml);

                    // A missing or non-SUCCESS CODE goes to the Unauthorized handler below, so a
                    // rejected login and a reply without a RESPONSE element are reported the same
                    // way.
                    if (!WasActionSuccessful(responseXml))
                    {
                        throw new UnauthorizedAccessException();
                    }

                    // The session id is an attribute of the NETBOX root element, not part of
                    // RESPONSE; if that root is absent, errorCode stays UnknownError.
                    var detailNode = responseXml.SelectSingleNode("NETBOX");
                    if (detailNode != null)
                    {
                        // If the reply has no sessionid attribute, the indexer yields null and
                        // reading Value throws, which lands in the general catch as UnknownError
                        // rather than Unauthorized.
                        string id = detailNode.Attributes["sessionid"].Value;
                        if (string.IsNullOrEmpty(id))
                        {
                            throw new UnauthorizedAccessException();
                        }

                        // TryParse writes the parsed value into the ref argument, or zero on
                        // failure; for example "12345" gives Success with sessionId 12345, while
                        // "abc" gives Unauthorized and resets sessionId to 0.
                        errorCode = long.TryParse(id, out sessionId)
                                        ? AcsCommandResultCodes.Success
                                        : AcsCommandResultCodes.Unauthorized;
                    }
                }
                catch (UnauthorizedAccessException ux)
                {
                    DalladexFileLogger.Instance().Write("DataManager::Login Failed - Unauthorized", MessageType.Error);
                    // HandleException decides whether the exception is rethrown; when it is not,
                    // the unauthorized case is reported as Unauthorized.
                    if (ExceptionExtension.HandleException(ux))
                    {
                        throw;
                    }

                    errorCode = AcsCommandResultCodes.Unauthorized;
                }
                catch (Exception x)
                {
                    // Any other failure, such as a network error from SendXml that is rethrown
                    // there, is reported as UnknownError unless HandleException asks for a
                    // rethrow.
                    if (ExceptionExtension.HandleException(x))
                    {
                        throw;
                    }
                    errorCode = AcsCommandResultCodes.UnknownError;
                }

                return errorCode;
            }
        }

        /// <summary>
        /// Ends the current session; the result is Success only when the server answers with a
        /// SUCCESS code.
        /// </summary>
        public AcsCommandResultCodes Logout()
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var responseXml = new XmlDocument();
                    // With SessionId at zero, BuildXmlRequest returns an empty string and SendXml
                    // posts nothing, leaving responseXml empty, so the check below fails and
                    // Logout reports UnknownError.
                    SendXml(BuildXmlRequest(S2Commands.Logout, null), ref responseXml);
                    if (responseXml == null)
                    {
                        return AcsCommandResultCodes.UnknownError;
                    }

                    if (!WasActionSuccessful(responseXml))
                    {
                        return AcsCommandResultCodes.UnknownError;
                    }

                    return AcsCommandResultCodes.Success;

                }
                catch (Exception x)
                {
                    if (ExceptionExtension.HandleException(x))
                    {
                        throw;
                    }
                    return AcsCommandResultCodes.UnknownError;
                }
            }
        }

        /// <summary>
        /// Returns three kinds of result the caller must tell apart: an empty list when the server
        /// reports failure, null when the reply lacks DETAILS/ACCESSLEVELS, and otherwise the
        /// non-empty level names in reply order.
        /// </summary>
        public List<string> GetS2AccessLevels()
        {
            var responseXml = new XmlDocument();
            var listOfAccessLevels = new List<string>();
            // SendXml sits outside the try block, so an exception it rethrows reaches the caller
            // directly.
            SendXml(BuildXmlRequest(S2Commands.GetAccessLevels, null), ref responseXml);

            if (!WasActionSuccessful(responseXml))
            {
                return listOfAccessLevels;
            }

            try
            {
                var detailsElement = GetDetailsNode(responseXml, "ACCESSLEVELS");
                if (detailsElement == null)
                {
                    return null;
                }

                var childNodesCount = detailsElement.ChildNodes.Count;
                // Each child of ACCESSLEVELS contributes its InnerText; children with empty text
                // are skipped, so three children with texts "Lobby", "" and "Floor2" yield two
                // entries.
                for (var i = 0; i < childNodesCount; i++)
                {
                    var accessLevelName = detailsElement.ChildNodes[i].InnerText;
                    if (string.IsNullOrEmpty(accessLevelName))
                    {
                        continue;
                    }
                    listOfAccessLevels.Add(accessLevelName);
                }
            }
            catch (Exception x)
            {
                // When the exception is swallowed, the names gathered before the failure are still
                // returned.
                if (ExceptionExtension.HandleException(x))
                {
                    throw;
                }
            }

            return listOfAccessLevels;
        }

        /// <summary>
        /// Same contract as GetS2AccessLevels: an empty list on a failed reply, null when
        /// DETAILS/CARDFORMATS is absent, otherwise the non-empty format names.
        /// </summary>
        public List<string> GetS2CardFormats()
        {
            var responseXml = new XmlDocument();
            var listOfCardFormats = new List<string>();
            // GetCardFormats is sent with no PARAMS element; BuildXmlRequest lets this command
            // through with an empty body.
            SendXml(BuildXmlRequest(S2Commands.GetCardFormats, null), ref responseXml);

            if (!WasActionSuccessful(responseXml))
            {
                return listOfCardFormats;
            }

            try
            {
                var detailsElement = GetDetailsNode(responseXml, "CARDFORMATS");
                if (detailsElement == null)
                {
                    return null;
                }

                var childNodesCount = detailsElement.ChildNodes.Count;
                for (var i = 0; i < childNodesCount; i++)
                {
                    var cardFormatName = detailsElement.ChildNodes[i].InnerText;
                    if (string.IsNullOrEmpty(cardFormatName))
                    {
                        continue;
                    }
                    listOfCardFormats.Add(cardFormatName);
                }
            }
            catch (Exception x)
            {
                if (ExceptionExtension.HandleException(x))
                {
                    throw;
                }
            }

            return listOfCardFormats;
        }

        /// <summary>
        /// GetBadgeIdColumnName
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                var fieldMappings = DriverManager.Instance.Settings.FieldMappings;

                // The EncodedCardNumber mapping holds a database column name, the same value used
                // as a key in DbColumnUpdates, and it is returned as ResultText for the caller to
                // use.
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.EncodedCardNumber;
            }
            catch (Exception x)
            {
                if (ExceptionExtension.HandleException(x))
                {
                    throw;
                }

                // On a swallowed exception the caller gets UnknownError and an empty column name
                // instead of a stale value.
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        /// <summary>
        /// ExecuteCommand
        /// </summary>
        public void ExecuteCommand(S2FieldMappings dataToTransfer, AcsCommands command)
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // A null payload or an Unknown command leaves CommandResult untouched.
                    if (dataToTransfer == null || command == AcsCommands.Unknown)
                    {
                        return;
                    }

                    DalladexFileLogger.Instance().Write("ExecuteComand::Command: " + command);
                    
                    // GetBadgeIdColumnName needs no server call and returns before the column
                    // updates below are seeded.
                    if (command == AcsCommands.GetBadgeIdColumnName)
                    {
                        GetBadgeIdColumnName();
                        return;
                    }

                    // Seeds both mapped columns with blank values; the visitor methods either
                    // clear and replace them on success or leave blanks, so the caller receives
                    // both keys whatever the outcome.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, "");
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.S2RecordId, "");

                        switch (command)
                        {
                            // Add behaves as an upsert: a visitor already known to the server,
                            // found by its S2RecordId, is modified instead of created twice.
                            case AcsCommands.AddVisitor:
                            {
                                    if (!DoesVisitorExist(dataToTransfer))
                                    {
                                        AddVisitor(dataToTransfer);
                                        break;
                                    }
                                    ModifyVisitor(dataToTransfer);
                                    break;
                            }
                            // Modify also falls back to adding, so a record without a stored
                            // S2RecordId, or one the server no longer has, is created fresh.
                            case AcsCommands.ModifyVisitor:
                                {
                                    if (DoesVisitorExist(dataToTransfer))
                                    {
                                        ModifyVisitor(dataToTransfer);
                                    }
                                    else
                                    {
                                        AddVisitor(dataToTransfer);
                                    }
                                break;
                            }
                            // Deactivation is handled exactly like deletion: the credential and
                            // the person are both removed on the server.
                            case AcsCommands.DeactivateVisitor:
                            case AcsCommands.DeleteVisitor:
                            {
                                    DeleteVisitor(dataToTransfer);
                                    break;
                            }
                        }
                }
                catch (Exception x)
                {
                    // Exceptions from any branch are swallowed here unless HandleException
                    // requests a rethrow, leaving CommandResult as far as the branch had written
                    // it.
                    if (ExceptionExtension.HandleException(x))
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the person, then attaches the card to the new person id; on success both mapped
        /// columns get the card number and the server-assigned id.
        /// </summary>
        private void AddVisitor(S2FieldMappings dataToTransfer)
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var responseXml = new XmlDocument();
                // The same XmlDocument is reused for each send; each successful load replaces the
                // previous reply.
                SendXml(BuildXmlRequest(S2Commands.AddVisitor, dataToTransfer), ref responseXml);
                if (WasActionSuccessful(responseXml))
                {
                    // The new person id is read from NETBOX/RESPONSE/DETAILS/PERSONID; if it is
                    // missing or empty, the method returns early, leaving the result code unset
                    // and the blank columns seeded by ExecuteCommand.
                    var detailsNode = GetDetailsNode(responseXml, "PERSONID");
                    if (detailsNode == null)
                    {
                        return;
                    }

                    var visitorId = detailsNode.InnerText;
                    if (String.IsNullOrEmpty(visitorId))
                    {
                        return;
                    }

                    // The id is written into the caller's object so that BuildAddCredentialXml and
                    // a possible RemovePerson target the person just created.
                    dataToTransfer.S2RecordId = visitorId;

                    SendXml(BuildXmlRequest(S2Commands.AddCredential, dataToTransfer), ref responseXml);
                    if (WasActionSuccessful(responseXml))
                    {
                        // Clearing before adding replaces the blank seed entries from
                        // ExecuteCommand with the real card number and record id.
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, dataToTransfer.EncodedCardNumber);
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.S2RecordId, visitorId);
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                        return;
                    }
                    else
                    {
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                        DriverManager.Instance.CommandResult.ErrorMessage = GetErrorMessageFromResponse(responseXml);
                        // When the credential cannot be added, the person just created is removed
                        // again so the server is not left with a visitor without a card; the error
                        // text is captured before this send replaces the reply.
                        SendXml(BuildXmlRequest(S2Commands.DeleteVisitor, dataToTransfer), ref responseXml);
                    }
                }
                else
                {
                    // A failed AddPerson reports the server's DETAILS/ERRMSG text, which may be
                    // empty if the reply has none.
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    DriverManager.Instance.CommandResult.ErrorMessage = GetErrorMessageFromResponse(responseXml);
                }
                // Clear out column updates causing problems
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.S2RecordId, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, "");
            }
        }

        /// <summary>
        /// Replaces the visitor's credential: the old credential is removed, the person record
        /// updated, and a new credential added; success writes the card number and existing record
        /// id back to the columns.
        /// </summary>
        private void ModifyVisitor(S2FieldMappings dataToTransfer)
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var responseXml = new XmlDocument();

                // RemoveCredential is sent before any validation and carries the incoming card
                // values, so it runs even when the checks below stop the method; its reply is not
                // examined.
                SendXml(BuildXmlRequest(S2Commands.DeleteCredential, dataToTransfer), ref responseXml);

                // If no s2 visitor Id, can't modify
                if (string.IsNullOrEmpty(dataToTransfer.S2RecordId))
                {
                    return;
                }

                //If no card id, just delete visitor
                if (string.IsNullOrEmpty(dataToTransfer.EncodedCardNumber))
                {
                    // An empty card number turns the modify into a full delete of the person.
                    DeleteVisitor(dataToTransfer);
                    return;
                }

                // ModifyPerson identifies the person by PERSONID and resends names, dates and the
                // single access level.
                SendXml(BuildXmlRequest(S2Commands.ModifyVisitor, dataToTransfer), ref responseXml);
                if (WasActionSuccessful(responseXml))
                {
                    //New card
                    SendXml(BuildXmlRequest(S2Commands.AddCredential, dataToTransfer), ref responseXml);
                    if (WasActionSuccessful(responseXml))
                    {
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, dataToTransfer.EncodedCardNumber);
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.S2RecordId, dataToTransfer.S2RecordId);
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                        return;
                    }
                    else
                    {
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                        DriverManager.Instance.CommandResult.ErrorMessage = GetErrorMessageFromResponse(responseXml);
                        // If the new credential fails, the person is removed from the server, so a
                        // failed card change leaves no visitor there; both columns are then
                        // blanked below.
                        SendXml(BuildXmlRequest(S2Commands.DeleteVisitor, dataToTransfer), ref responseXml);
                    }
                }
                else
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    DriverManager.Instance.CommandResult.ErrorMessage = GetErrorMessageFromResponse(responseXml);
                }
                // Clear out column updates causing problems
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.S2RecordId, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, "");
            }
        }

        /// <summary>
        /// Removes the credential and then the person, reporting Success whatever the server
        /// answered to either request.
        /// </summary>
        private void DeleteVisitor(S2FieldMappings s2FieldMappings)
        {
            using (var trace = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var responseXml = new XmlDocument();

                // The requests are built from a deep clone, so the builders work on a separate
                // copy of the visitor data rather than the caller's object.
                var copyS2FieldMappings = new S2FieldMappings();
                copyS2FieldMappings = s2FieldMappings.DeepClone();

                // The credential goes before the person; both replies land in responseXml but
                // neither is checked.
                SendXml(BuildXmlRequest(S2Commands.DeleteCredential, copyS2FieldMappings), ref responseXml);
                SendXml(BuildXmlRequest(S2Commands.DeleteVisitor, copyS2FieldMappings), ref responseXml);

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                // Only the card number column is blanked here; the S2RecordId entry keeps the
                // blank seeded by ExecuteCommand.
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.EncodedCardNumber, "");
            }
        }

        /// <summary>
        /// A visitor counts as existing only if it has a stored S2RecordId and GetPerson for that
        /// id returns SUCCESS; a null payload or empty id gives false without any request.
        /// </summary>
        private bool DoesVisitorExist(S2FieldMappings visitorData)
        {
            var responseXml = new XmlDocument();

            if (visitorData == null || string.IsNullOrEmpty(visitorData.S2RecordId))
            {
                return false;
            }

            SendXml(BuildXmlRequest(S2Commands.GetVisitor, visitorData), ref responseXml);

            return WasActionSuccessful(responseXml);
        }

        /// <summary>
        /// Posts XML string data to the server
        /// </summary>
        private static void SendXml(string xmlData, ref XmlDocument responseXml)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            // An empty request, which BuildXmlRequest produces for unsupported or incomplete
            // commands, posts nothing and leaves responseXml as it was.
            if (String.IsNullOrEmpty(xmlData))
            {
                return;
            }

            try
            {
                // The XML is sent as the value of a single APIcommand form field, UTF-8 encoded,
                // and ContentLength is the byte count rather than the character count.
                var postData = ("APIcommand=" + xmlData);
                var encoding = new UTF8Encoding();
                var data = encoding.GetBytes(postData);

                // The target address is produced from the connection settings on every call, so a
                // settings change takes effect on the next request.
                request = (HttpWebRequest)WebRequest.Create(DriverManager.Instance.Settings.ConnectionSettings.GenerateWebAddress());
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;

                var postStream = request.GetRequestStream();
                postStream.Write(data, 0, data.Length);
                postStream.Close();

                // Registers the certificate check on the process-wide ServicePointManager before
                // the response is read; the handler accepts a certificate only when there are no
                // SSL policy errors.
                ServicePointManager.ServerCertificateValidationCallback += AcceptAllCertificatePolicy;

                response = (HttpWebResponse)request.GetResponse();
                var responseStream = response.GetResponseStream();
                if (responseStream == null)
                {
                    return;
                }

                // Load replaces whatever the document held before; a reply that is not well-formed
                // XML throws into the catch below.
                using (var reader = XmlReader.Create(responseStream))
                {
                    responseXml.Load(reader);
                    reader.Close();
                }
            }
            catch (Exception x)
            {
                // Failures are swallowed unless HandleException asks for a rethrow; callers then
                // see an empty or earlier document and treat it as an unsuccessful action.
                if (ExceptionExtension.HandleException(x))
                {
                    throw;
                }
            }
            finally
            {
                // The response stream is closed here even when reading the reply failed.
                if (response != null)
                {
                    var stream = response.GetResponseStream();
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Builds an XML string for the specified command
        /// </summary>
        private string BuildXmlRequest(S2Commands command, S2FieldMappings dataToTransfer)
        {
            // Produces <NETBOX-API sessionid="..."><COMMAND name="..."
            // num="1">PARAMS</COMMAND></NETBOX-API>, or an empty string when the command is
            // Unknown or unsupported, or when its PARAMS cannot be built.
            if (command == S2Commands.Unknown)
            {
                return string.Empty;
            }

            var commandString = string.Empty;
            string commandName;

            switch (command)
            {
                case S2Commands.AddVisitor:
                    commandString = BuildAddVisitorXml(dataToTransfer);
                    commandName = "AddPerson";
                    break;
                case S2Commands.ModifyVisitor:
                    commandString = BuildModifyVisitorXml(dataToTransfer);
                    commandName = "ModifyPerson";
                    break;
                case S2Commands.DeleteVisitor:
                    commandString = BuildDeleteVisitorXml(dataToTransfer);
                    commandName = "RemovePerson";
                    break;
                case S2Commands.GetVisitor:
                    commandString = BuildGetVisitorXml(dataToTransfer);
                    commandName = "GetPerson";
                    break;
                case S2Commands.AddCredential:
                    commandString = BuildAddCredentialXml(dataToTransfer);
                    commandName = "AddCredential";
                    break;
                case S2Commands.DeleteCredential:
                    commandString = BuildDeleteCredentialXml(dataToTransfer);
                    commandName = "RemoveCredential";
                    break;
                case S2Commands.Login:
                    commandString = BuildLoginXml();
                    commandName = "Login";
                    break;
                case S2Commands.Logout:
                    // Logout without a session is not sent at all; SendXml sees the empty string
                    // and does nothing.
                    if (SessionId == 0)
                    {
                        return string.Empty;
                    }
                    commandName = "Logout";
                    break;
                case S2Commands.GetAccessLevels:
                    commandString = BuildGetAccessLevelsXml();
                    commandName = "GetAccessLevels";
                    break;
                // GetCardFormats and Logout are the two commands sent with no PARAMS element;
                // GetCardFormats leaves commandString empty, and the check below lets both
                // through.
                case S2Commands.GetCardFormats:
                    commandName = "GetCardFormats";
                    break;
                default:
                    return string.Empty;
            }

            // For every other command an empty fragment, for example from a null payload, cancels
            // the request rather than sending a COMMAND with no parameters.
            if (string.IsNullOrEmpty(commandString) && S2Commands.Logout != command && S2Commands.GetCardFormats != command)
            {
                return string.Empty;
            }

            string request;

            using (var textWriter = new StringWriter())
            {
                var writterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writterSettings))
                {
                    // Root element - S2 API Element
                    xmlWriter.WriteStartElement("NETBOX-API");

                    // NetBox Session id is zero unless set by login
                    if (SessionId != 0)
                    {
                        // The session id attribute is written only when non-zero, so the Login
                        // request made before any session exists carries none.
                        xmlWriter.WriteAttributeString("sessionid", SessionId.ToString());
                    }

                    // Command element with attributes
                    xmlWriter.WriteStartElement("COMMAND");
                    xmlWriter.WriteAttributeString("name", commandName);
                    // Every request uses num 1, as exactly one COMMAND is sent per post.
                    xmlWriter.WriteAttributeString("num", "1");

                    // Add the command xml
                    if (!string.IsNullOrEmpty(commandString))
                    {
                        // The fragment is written raw because it is already XML; the helpers omit
                        // the XML declaration so none ends up inside the envelope.
                        xmlWriter.WriteRaw(commandString);
                    }

                    // Close Command and XML elements
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement(); // Close out request element

                    xmlWriter.Close();

                    request = textWriter.ToString();
                }
            } 

            return request;
        }

        /// <summary>
        /// Builds PARAMS holding USERNAME and PASSWORD from the connection settings; XmlWriter
        /// escapes special characters in both values.
        /// </summary>
        private string BuildLoginXml()
        {
            string xmlString;
            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("USERNAME", DriverManager.Instance.Settings.ConnectionSettings.Username);
                    xmlWriter.WriteElementString("PASSWORD", DriverManager.Instance.Settings.ConnectionSettings.Password);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }

            return xmlString;
        }

        /// <summary>
        /// Builds the AddPerson PARAMS: last, first and middle name, expiration and activation
        /// dates, then one ACCESSLEVELS block; an empty string for a null payload makes
        /// BuildXmlRequest drop the request.
        /// </summary>
        private string BuildAddVisitorXml(S2FieldMappings dataToTransfer)
        {
        
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            string xmlString;

            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("LASTNAME", dataToTransfer.LastName);
                    xmlWriter.WriteElementString("FIRSTNAME", dataToTransfer.FirstName);
                    xmlWriter.WriteElementString("MIDDLENAME", dataToTransfer.MiddleName);
                    xmlWriter.WriteElementString("EXPDATE", dataToTransfer.ExpirationDate);
                    xmlWriter.WriteElementString("ACTDATE", dataToTransfer.ActivationDate);
                    // The access level fragment is written raw so it nests as elements inside
                    // PARAMS instead of being escaped as text.
                    xmlWriter.WriteRaw(BuildAccessLevelsXml(dataToTransfer));
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }
            return xmlString;
        }

        /// <summary>
        /// Same fields as AddPerson plus PERSONID, which tells the server which existing person to
        /// update.
        /// </summary>
        private string BuildModifyVisitorXml(S2FieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            string xmlString;

            using (var textWriter = new StringWriter())
            {
                var writterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writterSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("LASTNAME", dataToTransfer.LastName);
                    xmlWriter.WriteElementString("FIRSTNAME", dataToTransfer.FirstName);
                    xmlWriter.WriteElementString("MIDDLENAME", dataToTransfer.MiddleName);
                    xmlWriter.WriteElementString("EXPDATE", dataToTransfer.ExpirationDate);
                    xmlWriter.WriteElementString("ACTDATE", dataToTransfer.ActivationDate);
                    xmlWriter.WriteRaw(BuildAccessLevelsXml(dataToTransfer));
                    // PERSONID follows ACCESSLEVELS inside PARAMS; an empty S2RecordId is written
                    // as an empty element.
                    xmlWriter.WriteElementString("PERSONID", dataToTransfer.S2RecordId);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }

            return xmlString;
        }

        /// <summary>
        /// RemovePerson needs only the PERSONID.
        /// </summary>
        private string BuildDeleteVisitorXml(S2FieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            string xmlString;

            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("PERSONID", dataToTransfer.S2RecordId);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }

            return xmlString;
        }

        /// <summary>
        /// GetPerson is looked up by PERSONID alone; DoesVisitorExist only calls this with a
        /// non-empty id.
        /// </summary>
        private string BuildGetVisitorXml(S2FieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            string xmlString;

            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("PERSONID", dataToTransfer.S2RecordId);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }

            return xmlString;
        }

        /// <summary>
        /// Credential PARAMS: PERSONID, then ENCODEDNUM and HOTSTAMP only when they have text, then
        /// CARDFORMAT, which is written even when empty.
        /// </summary>
        private string BuildAddCredentialXml(S2FieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            string xmlString;

            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("PERSONID", dataToTransfer.S2RecordId);
                    // Leaving out an empty card number or card id means the server receives no
                    // value for that element rather than an empty string.
                    if (!string.IsNullOrEmpty(dataToTransfer.EncodedCardNumber))
                    {
                        xmlWriter.WriteElementString("ENCODEDNUM", dataToTransfer.EncodedCardNumber);
                    }
                    if (!string.IsNullOrEmpty(dataToTransfer.CardId))
                    {
                        xmlWriter.WriteElementString("HOTSTAMP", dataToTransfer.CardId);
                    }
                    xmlWriter.WriteElementString("CARDFORMAT", dataToTransfer.S2CardFormat);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    xmlString = textWriter.ToString();
                }
            }

            return xmlString;
        }

        /// <summary>
        /// RemoveCredential uses the same element layout as AddCredential, so the credential is
        /// matched by the person id and the card values currently in the payload.
        /// </summary>
        private string BuildDeleteCredentialXml(S2FieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
            {
                return string.Empty;
            }

            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("PERSONID", dataToTransfer.S2RecordId);
                    if (!string.IsNullOrEmpty(dataToTransfer.EncodedCardNumber))
                    {
                        xmlWriter.WriteElementString("ENCODEDNUM", dataToTransfer.EncodedCardNumber);
                    }
                    if (!string.IsNullOrEmpty(dataToTransfer.CardId))
                    {
                        xmlWriter.WriteElementString("HOTSTAMP", dataToTransfer.CardId);
                    }
                    xmlWriter.WriteElementString("CARDFORMAT", dataToTransfer.S2CardFormat);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    return textWriter.ToString();
                }
            }
        }

        /// <summary>
        /// GetAccessLevels is sent with a WANTKEY value of False.
        /// </summary>
        private string BuildGetAccessLevelsXml()
        {
            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("PARAMS");
                    xmlWriter.WriteElementString("WANTKEY", "False");
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    return textWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Emits ACCESSLEVELS containing exactly one ACCESSLEVEL taken from S2AccessLevel; callers
        /// have already rejected a null payload.
        /// </summary>
        private string BuildAccessLevelsXml(S2FieldMappings dataToTransfer)
        {
            using (var textWriter = new StringWriter())
            {
                var writerSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, writerSettings))
                {
                    xmlWriter.WriteStartElement("ACCESSLEVELS");
                    xmlWriter.WriteElementString("ACCESSLEVEL", dataToTransfer.S2AccessLevel);
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    return textWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Walks NETBOX/RESPONSE/&lt;nodeName&gt; from the document root and returns null at the
        /// first missing step, or for a null document or empty name.
        /// </summary>
        private XmlNode GetInnerResponseNode(XmlDocument responseXml, string nodeName)
        {
            if (responseXml == null || string.IsNullOrEmpty(nodeName))
            {
                return null;
            }

            var netBoxNode = responseXml.SelectSingleNode("NETBOX");
            if (netBoxNode == null)
            {
                return null;
            }

            var responseNode = netBoxNode.SelectSingleNode("RESPONSE");
            if (responseNode == null)
            {
                return null;
            }

            return responseNode.SelectSingleNode(nodeName);
        }

        /// <summary>
        /// Narrows the lookup to NETBOX/RESPONSE/DETAILS/&lt;nodeName&gt;, where the server puts
        /// returned data such as PERSONID and ERRMSG.
        /// </summary>
        private XmlNode GetDetailsNode(XmlDocument responseXml, string nodeName)
        {
            var responseNode = GetInnerResponseNode(responseXml, "DETAILS");
            if (responseNode == null)
            {
                return null;
            }

            return responseNode.SelectSingleNode(nodeName);
        }

        /// <summary>
        /// True only when NETBOX/RESPONSE/CODE reads SUCCESS, compared case-insensitively, so
        /// "success" also passes.
        /// </summary>
        private bool WasActionSuccessful(XmlDocument responseXml)
        {
            if (responseXml == null)
            {
                return false;
            }

            try
            {
                // If the reply lacks NETBOX, RESPONSE or CODE, the lookup returns null and reading
                // InnerText throws; the catch below then returns false unless HandleException
                // rethrows. An empty document from a skipped send ends here too.
                var responseValue = GetInnerResponseNode(responseXml, "CODE").InnerText;
                if (string.Equals("SUCCESS", responseValue, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // This looks for ERRMSG at the document level, unlike GetErrorMessageFromResponse,
                // which reads NETBOX/RESPONSE/DETAILS/ERRMSG; a non-empty message found here is
                // stored in the shared CommandResult.
                var messageNode = responseXml.SelectSingleNode("ERRMSG");
                if (messageNode != null)
                {
                    var message = messageNode.InnerText;
                    if (!string.IsNullOrEmpty(message))
                    {
                        DriverManager.Instance.CommandResult.ErrorMessage = message;
                    }
                }
                return false;
            }
            catch (Exception x)
            {
                if (ExceptionExtension.HandleException(x))
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the DETAILS/ERRMSG text, or an empty string when the document or the node is
        /// missing.
        /// </summary>
        private string GetErrorMessageFromResponse(XmlDocument responseXml)
        {
            if (responseXml == null)
            {
                return string.Empty;
            }

            var detailsNode = GetDetailsNode(responseXml, "ERRMSG");
            if (detailsNode == null)
            {
                return string.Empty;
            }

            return detailsNode.InnerText;
        }

        /// <summary>
        /// Accepts a server certificate only when validation reported no SslPolicyErrors, so a name
        /// mismatch or an untrusted chain causes the request to fail.
        /// </summary>
        public static bool AcceptAllCertificatePolicy(Object sender,X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
