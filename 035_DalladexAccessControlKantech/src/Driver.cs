/*
 * Talks to a remote card-access web service over HTTP with XML bodies for the driver manager
 * singleton. That singleton holds the settings, session key, command result and card-info labels
 * that these methods read and write. A visitor command logs in through the manager and then runs
 * an existence check followed by an add or modify POST, or runs a DELETE, with logout in a finally
 * block. Requests pass through BuildUrlForRequest and then SendRequest, and most then go through
 * WasActionSuccessful; an empty URL or any exception becomes a false result rather than a throw.
 * Visitor outcomes are reported by writing result codes and column updates into the shared command
 * result, not by return values.
 */
using System;
using SyneRa.Exceptions;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.AccessControl.Kantech
{
    /// <summary>
    /// Holds no instance state; apart from the methods it has only a static passthrough, so every
    /// instance behaves the same.
    /// </summary>
    internal class Driver
    {
        /// <summary>
        /// Read again on every access, so each URL carries the key the manager holds when that URL
        /// is built; the key goes into query strings unescaped.
        /// </summary>
        private static string GetSessionKey => DriverManager.Instance.GetSessionKey;

        /// <summary>
        /// Returns Unauthorized for any failed request, fault response or missing session key, and
        /// UnknownError only for other exceptions.
        /// </summary>
        public AcsCommandResultCodes Login(ref string sessionKey)
        {
            try
            {
                // SendRequest swallows transport errors and returns false, so throwing here sends
                // that failure to the Unauthorized branch.
                if (!SendRequest(BuildUrlForRequest(KantechCommands.Login, null), HttpMethod.Get, out XDocument response))
                    throw new UnauthorizedAccessException();

                // A StandardFault root, such as a rejected login, is also treated as unauthorized,
                // and WasActionSuccessful first copies its message into the shared command result.
                if (!WasActionSuccessful(response))
                    throw new UnauthorizedAccessException();

                // ParseLoginResponse empties the ref key before it checks anything, so a failed
                // parse hands the caller an empty key, while a failed request leaves the key
                // unchanged.
                ParseLoginResponse(response, out sessionKey);

                return AcsCommandResultCodes.Success;
            }
            catch (UnauthorizedAccessException ex)
            {
                ex.HandleException();
                return AcsCommandResultCodes.Unauthorized;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return AcsCommandResultCodes.UnknownError;
            }
        }

        /// <summary>
        /// Reports Success only when the request succeeded and the response held no StandardFault
        /// element.
        /// </summary>
        public AcsCommandResultCodes Logout()
        {
            try
            {
                // Without connection settings the URL is empty, so this returns UnknownError
                // without sending a request.
                if (!SendRequest(BuildUrlForRequest(KantechCommands.Logout, null), HttpMethod.Get, out XDocument response))
                    return AcsCommandResultCodes.UnknownError;

                return WasActionSuccessful(response) ? AcsCommandResultCodes.Success : AcsCommandResultCodes.UnknownError;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return AcsCommandResultCodes.UnknownError;
            }
        }

        /// <summary>
        /// Returns card types as id/description pairs; any request or service failure yields an
        /// empty list, so callers cannot tell an error from a server with no card types.
        /// </summary>
        public List<DalladexKeyValuePair<string, string>> GetKantechCardTypes()
        {
            List<DalladexKeyValuePair<string, string>> kantechCardTypes = new List<DalladexKeyValuePair<string, string>>();

            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetCardTypes, null), HttpMethod.Get, out XDocument response))
                return kantechCardTypes;

            if (!WasActionSuccessful(response))
                return kantechCardTypes;

            try
            {
                // XDocument.Element only matches the root, and this name has no namespace, so the
                // root must have exactly this name in the empty namespace or the list stays empty.
                XElement cardTypesXml = response.Element("ArrayOfSmartLinkDataRow");
                if (cardTypesXml == null)
                    return kantechCardTypes;

                foreach (XElement rowXml in cardTypesXml.Elements())
                {
                    string key = string.Empty;
                    string value = string.Empty;

                    // Each row is a list of key/value entries; an entry missing any nested element
                    // is skipped, and a later entry with the same key name overwrites an earlier
                    // one.
                    foreach (XElement pairXml in rowXml.Elements())
                    {
                        XElement keyXml = pairXml.Element("key");
                        if (keyXml == null) continue;

                        XElement keyValueXml = keyXml.Element("string");
                        if (keyValueXml == null) continue;

                        XElement valueXml = pairXml.Element("value");
                        if (valueXml == null) continue;

                        XElement dataValueXml = valueXml.Element("SmartLinkDataValue");
                        if (dataValueXml == null) continue;

                        dataValueXml = dataValueXml.Element("Value");
                        if (dataValueXml == null) continue;

                        // Only PKDATA and DESCRIPTION are used and other keys are ignored; for
                        // example, a row with PKDATA 5 and DESCRIPTION Visitor becomes the pair
                        // (5, Visitor).
                        switch (keyValueXml.Value)
                        {
                            case "PKDATA":
                                key = dataValueXml.Value;
                                break;
                            case "DESCRIPTION":
                                value = dataValueXml.Value;
                                break;
                        }
                    }

                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                        kantechCardTypes.Add(new DalladexKeyValuePair<string, string>(key, value));
                }
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }

            return kantechCardTypes;
        }

        /// <summary>
        /// Returns access level summaries in response order, or an empty list on any request or
        /// service failure.
        /// </summary>
        public List<KantechAccessLevel> GetKantechAccessLevels()
        {
            List<KantechAccessLevel> kantechAccessLevels = new List<KantechAccessLevel>();

            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetAccessLevelList, null), HttpMethod.Get, out XDocument response))
                return kantechAccessLevels;

            if (!WasActionSuccessful(response))
                return kantechAccessLevels;

            try
            {
                XElement accessLevelsXml = response.Element("ArrayOfLightComponentOfAccessLevel");
                if (accessLevelsXml == null)
                    return kantechAccessLevels;

                foreach (XElement levelXml in accessLevelsXml.Elements())
                {
                    KantechAccessLevel accessLevel = new KantechAccessLevel();

                    // An entry missing any of Session, ID or Description is dropped whole; the
                    // half-filled object is never added.
                    XElement fieldXml = levelXml.Element("Session");
                    if (fieldXml == null)
                        continue;
                    accessLevel.Session = fieldXml.Value;

                    fieldXml = levelXml.Element("ID");
                    if (fieldXml == null)
                        continue;
                    accessLevel.AccessLevelId = fieldXml.Value;

                    fieldXml = levelXml.Element("Description");
                    if (fieldXml == null)
                        continue;
                    accessLevel.Description = fieldXml.Value;

                    kantechAccessLevels.Add(accessLevel);
                }
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }

            return kantechAccessLevels;
        }

        /// <summary>
        /// Refreshes the gateway site id, session and id of the given level from the server's copy,
        /// looked up by its id; returns false on a null level, a failed request or a missing
        /// element.
        /// </summary>
        public bool UpdateAccessLevel(ref KantechAccessLevel accessLevel)
        {
            if (accessLevel == null)
                return false;

            // A fresh mapping object serves only to carry the access level id into the URL
            // builder.
            KantechFieldMappings fieldMappings = new KantechFieldMappings();
            fieldMappings.AccessLevel.AccessLevelId = accessLevel.AccessLevelId;
            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetAccessLevelFromId, fieldMappings), HttpMethod.Get, out XDocument response))
                return false;

            if (!WasActionSuccessful(response))
                return false;

            try
            {

                XElement accessLevelXml = response.Element("AccessLevel");
                if (accessLevelXml == null)
                    return false;

                // Each field is written as soon as it is read, so a false return after
                // GatewaySiteID was found can still leave the caller's object partly updated.
                XElement idXml = accessLevelXml.Element("GatewaySiteID");
                if (idXml == null)
                    return false;
                accessLevel.GatewaySiteId = idXml.Value;

                idXml = accessLevelXml.Element("Session");
                if (idXml == null)
                    return false;
                accessLevel.Session = idXml.Value;

                idXml = accessLevelXml.Element("ID");
                if (idXml == null)
                    return false;
                accessLevel.AccessLevelId = idXml.Value;
                return true;
            }
            catch (System.Exception ex)
            { 
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Runs one visitor command. A null payload or the Unknown command returns without touching
        /// the shared result, and the badge column query is answered from settings with no login.
        /// </summary>
        public void ExecuteCommand(KantechFieldMappings dataToTransfer, AcsCommands command)
        {
            if (dataToTransfer == null || command == AcsCommands.Unknown)
                return;

            if (command == AcsCommands.GetBadgeIdColumnName)
            {
                GetBadgeIdColumnName();
                return;
            }
            
            try
            {
                // Login happens inside the try, so the finally block pairs it with a logout even
                // when the login or any request throws.
                DriverManager.Instance.Login();

                // Seeds an empty card-number update. Add and Modify clear the collection before
                // writing their own entries, and a command the switch does not match keeps only
                // this seed.
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");

                switch (command)
                {
                    // AddVisitor and ModifyVisitor both upsert. They differ only in the order of the
                    // existence check branches.
                    case AcsCommands.AddVisitor:
                    {
                        // A visitor with no stored record id counts as absent, and so does one
                        // whose lookup fails; both lead to an add, which posts to record 0 when no
                        // id is stored.
                        if (!DoesVisitorExist(dataToTransfer))
                        {
                            AddVisitor(dataToTransfer);
                        }
                        else
                        {
                            ModifyVisitor(dataToTransfer);
                        }
                    }
                        break;
                    case AcsCommands.ModifyVisitor:
                        // ModifyVisitor runs only after DoesVisitorExist found a record id, so the
                        // id check in its URL builder passes.
                        if (DoesVisitorExist(dataToTransfer))
                        {
                            ModifyVisitor(dataToTransfer);
                        }
                        else
                        {
                            AddVisitor(dataToTransfer);
                        }
                        break;
                    // Deactivate falls through to Delete and removes the card.
                    case AcsCommands.DeactivateVisitor:
                    case AcsCommands.DeleteVisitor:
                        DeleteVisitor(dataToTransfer);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from the handlers, such as a non-numeric id in an add response,
                // marks the command failed; column updates already written are left as they are.
                ex.HandleException();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
            }
            finally
            {
                DriverManager.Instance.Logout();
            }
        }

        /// <summary>
        /// Answers with the configured name of the card-number column, not with a card value, and
        /// needs no server session.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                KantechFieldMappings fieldMappings = DriverManager.Instance.Settings.FieldMappings;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.CardNumber;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        /// <summary>
        /// Posts a new card. On success the card-number column gets the sent number and the
        /// record-id column gets the returned id; on any failure both columns are set empty.
        /// </summary>
        private void AddVisitor(KantechFieldMappings dataToTransfer)
        {
            if (!SendRequest(BuildUrlForRequest(KantechCommands.AddCard, dataToTransfer), HttpMethod.Post, out XDocument response, BuildCardXml(dataToTransfer, true)))
            {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                return;
            }

            if (!WasActionSuccessful(response))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
                return;
            }

            // The new id comes from an int root element and stays 0 if that element is absent;
            // non-integer text makes int.Parse throw before the columns are rewritten. For
            // example, an int element holding 42 stores 42.
            int recId = 0;
            XElement xResponse = response.Element("int");
            if (xResponse != null)
            {
                recId = int.Parse(xResponse.Value);
            }

            DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);
            // Formatted with the invariant culture so the stored text does not depend on the
            // current culture.
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, recId.ToString(CultureInfo.InvariantCulture));
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
        }

        /// <summary>
        /// Posts the updated card to its existing record id; only the card-number column is
        /// written, and the record-id column is not part of these updates.
        /// </summary>
        private void ModifyVisitor(KantechFieldMappings dataToTransfer)
        {
            if (!SendRequest(BuildUrlForRequest(KantechCommands.ModifyCard, dataToTransfer), HttpMethod.Post, out XDocument response, BuildCardXml(dataToTransfer, false)))
            {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                return;
            }

            if (!WasActionSuccessful(response))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                return;
            }

            DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
        }

        /// <summary>
        /// The result of the request is ignored. The outcome is always Success and both columns are
        /// cleared, even when no record id gives an empty URL.
        /// </summary>
        private void DeleteVisitor(KantechFieldMappings dataToTransfer)
        {
            // The response and the success flag are discarded; DELETE sends no body because
            // SendRequest only attaches content for POST and PUT.
            SendRequest(BuildUrlForRequest(KantechCommands.DeleteCard, dataToTransfer), HttpMethod.Delete, out XDocument response);
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
        }

        /// <summary>
        /// A record exists when a GET for its id succeeds and returns no StandardFault root; a
        /// missing id, a transport error or a non-success HTTP status all count as absent.
        /// </summary>
        private bool DoesVisitorExist(KantechFieldMappings dataToTransfer)
        {
            if (dataToTransfer == null || string.IsNullOrEmpty(dataToTransfer.KantechRecordId))
                return false;

            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetCard, dataToTransfer), HttpMethod.Get, out XDocument response))
                return false;

            return WasActionSuccessful(response);
        }

        /// <summary>
        /// Sends one blocking request and parses the body as XML; it returns false with a null
        /// document when the URL is empty, the status is not 2xx, the body is not XML, or anything
        /// else throws.
        /// </summary>
        private bool SendRequest(string url, HttpMethod httpMethod, out XDocument responseXml, string xmlContent = "")
        {
            responseXml = null;
            if (string.IsNullOrEmpty(url))
                return false;
            try
            {
                // A new client for each call keeps no connection state between requests; the 50
                // second timeout bounds the blocking wait below.
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = System.TimeSpan.FromSeconds(50);

                    using (HttpRequestMessage httpRequest = new HttpRequestMessage())
                    {
                        httpRequest.RequestUri = new System.Uri(url);
                        httpRequest.Method = httpMethod;

                        // The xmlContent argument is sent as UTF-8 application/xml only for POST
                        // and PUT and is ignored for GET and DELETE.
                        if (httpMethod == HttpMethod.Post || httpMethod == HttpMethod.Put)
                            httpRequest.Content = new StringContent(xmlContent, Encoding.UTF8, "application/xml");

                        // Result blocks on the async call and wraps failures in
                        // AggregateException, which the general catch still handles.
                        using (HttpResponseMessage httpResponse = client.SendAsync(httpRequest).Result)
                        {
                            // A non-success status throws here, so such a response body is never
                            // parsed and the caller gets false rather than a fault document.
                            httpResponse.EnsureSuccessStatusCode();
                            responseXml = XDocument.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        }
                    }
                }

                return true;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Builds the full URL from the connection settings, the command and, for card and access
        /// level commands, the payload; an empty string means no request can be made.
        /// </summary>
        private string BuildUrlForRequest(KantechCommands command, KantechFieldMappings dataToTransfer)
        {
            KantechConnectionSettings connectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            if (connectionSettings == null)
                return string.Empty;

            // The scheme follows the secure-mode setting; server and port are inserted as they
            // are, followed by the fixed service path and the command segment.
            string url = connectionSettings.UseSecureMode ? "https://" : "http://";
            url += $"{connectionSettings.Server}:{connectionSettings.Port}/SmartService/";

            string strTemp;

            switch (command)
            {
                case KantechCommands.Login:
                    // Only the credentials are percent-escaped, with null treated as empty; ids
                    // and session keys elsewhere go in unescaped.
                    url += $"Login?userName={Uri.EscapeDataString(connectionSettings.Username ?? string.Empty)}&password={Uri.EscapeDataString(connectionSettings.Password ?? string.Empty)}";
                    break;
                case KantechCommands.Logout:
                    url += $"Logout?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.GetAccessLevelList:
                    url += $"AccessLevels?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.GetAccessLevelFromId:
                    if (dataToTransfer == null)
                        return string.Empty;

                    url += $"AccessLevels/{dataToTransfer.AccessLevel.AccessLevelId}?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.GetCardTypes:
                    url += $"CardTypes/?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.AddCard:
                    if (dataToTransfer == null)
                        return string.Empty;

                    // Add accepts a missing record id and uses 0 in its place, while the other
                    // card commands return an empty URL without a real id.
                    strTemp = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(strTemp))
                        strTemp = "0";

                    url += $"Cards/{strTemp}?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.ModifyCard:
                    if (dataToTransfer == null)
                        return string.Empty;

                    strTemp = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(strTemp))
                        return string.Empty;

                    url += $"Cards/{strTemp}?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.DeleteCard:
                    if (dataToTransfer == null)
                        return string.Empty;

                    strTemp = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(strTemp))
                        return string.Empty;

                    url += $"Cards/{strTemp}?sdKey={GetSessionKey}";
                    break;
                case KantechCommands.GetCard:
                    if (dataToTransfer == null)
                        return string.Empty;

                    strTemp = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(strTemp))
                        return string.Empty;

                    // Only the card lookup adds the shortReturn flag; its response is used solely
                    // to check for a fault.
                    url += $"Cards/{strTemp}?sdKey={GetSessionKey}&shortReturn=true";
                    break;
                // An unhandled command gives an empty URL, so the request fails without any
                // network call.
                default:
                    return string.Empty;
            }

            return url;
        }

        /// <summary>
        /// Serializes the card as an indented XML fragment with no declaration, rooted at Card, for
        /// the add and modify POST bodies.
        /// </summary>
        private string BuildCardXml(KantechFieldMappings dataToTransfer, bool isAdding)
        {
            if (dataToTransfer == null)
                return string.Empty;

            using (StringWriter stringWriter = new StringWriter())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("Card");
                    {
                        xmlWriter.WriteStartElement("CardAccessLevels");
                        // The access level XML is written raw and unescaped, so BuildXml has to
                        // return well-formed markup for the body to parse.
                        xmlWriter.WriteRaw(dataToTransfer.AccessLevel.BuildXml());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteElementString("CardNumber1", dataToTransfer.CardNumber);
                        xmlWriter.WriteElementString("UserName", dataToTransfer.KantechUserName);
                        xmlWriter.WriteElementString("CardInfo1", dataToTransfer.CardInfo1);
                        xmlWriter.WriteElementString("CardInfo2", dataToTransfer.CardInfo2);
                        xmlWriter.WriteElementString("CardInfo3", dataToTransfer.CardInfo3);
                        xmlWriter.WriteElementString("CardInfo4", dataToTransfer.CardInfo4);
                        xmlWriter.WriteElementString("CardInfo5", dataToTransfer.CardInfo5);
                        xmlWriter.WriteElementString("CardInfo6", dataToTransfer.CardInfo6);

                        DateTime temp;
                        // TryParse uses the current culture and its result is ignored, so an empty
                        // or unparsable start date falls back to DateTime.MinValue; only the date
                        // part is sent.
                        DateTime.TryParse(dataToTransfer.StartDate, out temp);
                        xmlWriter.WriteElementString("StartDate", temp.ToString("yyyy-MM-dd"));
                        // An empty end date sends UsingEndDate False and no EndDate; any other
                        // text sends True and a parsed date, which also falls back to
                        // DateTime.MinValue on failure.
                        if (string.IsNullOrEmpty(dataToTransfer.EndDate))
                        {
                            xmlWriter.WriteElementString("UsingEndDate", "False");
                        }
                        else
                        {
                            xmlWriter.WriteElementString("UsingEndDate", "True");
                            DateTime.TryParse(dataToTransfer.EndDate, out temp);
                            xmlWriter.WriteElementString("EndDate", temp.ToString("yyyy-MM-dd"));
                        }
                        xmlWriter.WriteElementString("CardState", "Valid");
                        xmlWriter.WriteElementString("CardType", dataToTransfer.CardType);
                        // Only the modify body carries an ID element; the add body marks its state
                        // as Added and names no ID.
                        if (isAdding)
                        {
                            xmlWriter.WriteElementString("State", "Added");
                        }
                        else
                        {
                            xmlWriter.WriteElementString("ID", dataToTransfer.KantechRecordId);
                            xmlWriter.WriteElementString("State", "Modified");
                        }
                    }
                    xmlWriter.WriteEndElement();
                    // Close flushes the writer into the StringWriter; reading the text before that
                    // could return an incomplete fragment.
                    xmlWriter.Close();
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// A response counts as successful unless its root is StandardFault; a null document or a
        /// missing root counts as failure.
        /// </summary>
        private bool WasActionSuccessful(XDocument responseXml)
        {
            if (responseXml == null)
                return false;

            try
            {
                // Get the root element
                if (responseXml.Root == null)
                    return false;

                // Element on a document only sees the root, and the root's own namespace is used,
                // so this checks whether the root is named StandardFault in whatever namespace it
                // declares.
                XElement standardFaultXml = responseXml.Element(responseXml.Root.Name.Namespace + "StandardFault");
                if (standardFaultXml == null)
                    return true;

                string errorMessage = string.Empty;

                standardFaultXml = standardFaultXml.Element(responseXml.Root.Name.Namespace + "Message");
                if (standardFaultXml != null)
                {
                    errorMessage = standardFaultXml.Value;
                }

                // A fault with an empty or missing Message leaves any earlier error message in the
                // shared result unchanged.
                if (!string.IsNullOrEmpty(errorMessage))
                    DriverManager.Instance.CommandResult.ErrorMessage = errorMessage;

                return false;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Throws UnauthorizedAccessException on any missing part, so Login reports Unauthorized.
        /// </summary>
        private void ParseLoginResponse(XDocument loginResponse, out string sessionKey)
        {
            // Set first so every throwing path hands back an empty key.
            sessionKey = string.Empty;
            if (loginResponse == null)
                throw new UnauthorizedAccessException();

            XElement operatorXml = loginResponse.Element("Operator");
            if (operatorXml == null)
                throw new UnauthorizedAccessException();

            XElement sessionXml = operatorXml.Element("SessionKey");
            if (sessionXml == null)
                throw new UnauthorizedAccessException();

            sessionKey = sessionXml.Value;
            if (string.IsNullOrEmpty(sessionKey))
                throw new UnauthorizedAccessException();

            // The labels are cleared only after a valid session key was read, so a failed login
            // keeps the labels from the previous successful one.
            DriverManager.Instance.CardInfoFieldLabels.Clear();

            // Up to six optional card-info labels are stored under their element names; a missing
            // element simply gets no entry, and sessionXml is reused for each lookup.
            sessionXml = operatorXml.Element("LABELCARDINFO1");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO1", sessionXml.Value);

            sessionXml = operatorXml.Element("LABELCARDINFO2");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO2", sessionXml.Value);

            sessionXml = operatorXml.Element("LABELCARDINFO3");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO3", sessionXml.Value);

            sessionXml = operatorXml.Element("LABELCARDINFO4");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO4", sessionXml.Value);

            sessionXml = operatorXml.Element("LABELCARDINFO5");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO5", sessionXml.Value);

            sessionXml = operatorXml.Element("LABELCARDINFO6");
            if (sessionXml != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO6", sessionXml.Value);
        }
    }
}
