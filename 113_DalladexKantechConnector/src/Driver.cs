/*
 * Wraps an XML-over-HTTP card service. Each server operation builds a URL from the connection
 * settings and the shared session key in BuildUrlForRequest, sends it through SendRequest, and
 * checks the parsed reply with WasActionSuccessful, which treats a StandardFault root as failure.
 * ExecuteCommand is the main entry: it opens a session through DriverManager, routes add, modify,
 * deactivate and delete requests to card calls, and closes the session in a finally block. Command
 * outcomes are not returned but written into the shared DriverManager.Instance.CommandResult, so
 * the caller reads ResultCode, ResultText, ErrorMessage and DbColumnUpdates afterwards. The list
 * lookups return empty or partial lists instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using SyneRa.Exceptions;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.KantechConnector
{
    internal class Driver
    {
        /// <summary>
        /// Read again on every URL build, so each request carries whatever key DriverManager holds
        /// at that moment, even an empty one.
        /// </summary>
        private static string GetSessionKey => DriverManager.Instance.GetSessionKey;

        // Commands
        public AcsCommandResultCodes Login(ref string sessionKey)
        {
            // A failed send and a fault reply are both turned into UnauthorizedAccessException so
            // they reach the first catch and yield Unauthorized. If the request itself fails,
            // sessionKey is left as the caller passed it. Once ParseLoginResponse runs, it first
            // sets sessionKey to empty, so a rejected reply leaves the key blank.
            try
            {
                if (!SendRequest(BuildUrlForRequest(KantechCommands.Login, null), HttpMethod.Get, out XDocument loginResponse))
                    throw new UnauthorizedAccessException();

                if (!WasActionSuccessful(loginResponse))
                    throw new UnauthorizedAccessException();

                // Throws UnauthorizedAccessException when the Operator or SessionKey element is
                // missing or empty, so those cases return Unauthorized.
                ParseLoginResponse(loginResponse, out sessionKey);
                return AcsCommandResultCodes.Success;
            }
            catch (System.UnauthorizedAccessException uaex)
            {
                uaex.HandleException();
                return AcsCommandResultCodes.Unauthorized;
            }
            catch (Exception ex)
            {
                // Any other exception, for example one raised while filling the label map, is
                // reported as UnknownError rather than Unauthorized.
                ex.HandleException();
                return AcsCommandResultCodes.UnknownError;
            }
        }

        public AcsCommandResultCodes Logout()
        {
            try
            {
                // Both a transport failure and a StandardFault reply give UnknownError; Logout
                // does not distinguish them.
                if (!SendRequest(BuildUrlForRequest(KantechCommands.Logout, null), HttpMethod.Get, out XDocument responseXml))
                    return AcsCommandResultCodes.UnknownError;
                return !WasActionSuccessful(responseXml) ? AcsCommandResultCodes.UnknownError : AcsCommandResultCodes.Success;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return AcsCommandResultCodes.UnknownError;
            }
        }

        /// <summary>
        /// Returns one pair per row: the PKDATA value is the key and the DESCRIPTION value is the
        /// value. A failed request or a fault gives an empty list. A parse exception is logged, and
        /// the rows gathered before it are still returned.
        /// </summary>
        public List<DalladexKeyValuePair<string, string>> GetKantechCardTypes()
        {
            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetCardTypes, null), HttpMethod.Get, out XDocument responseXml))
                return new List<DalladexKeyValuePair<string, string>>();

            if (!WasActionSuccessful(responseXml))
                return new List<DalladexKeyValuePair<string, string>>();

            var ret = new List<DalladexKeyValuePair<string, string>>();
            try
            {
                // XDocument.Element only matches the root element, and a plain string name carries
                // no namespace. A namespaced or differently named root therefore gives an empty
                // list.
                var arrayElement = responseXml.Element("ArrayOfSmartLinkDataRow");
                if (arrayElement == null)
                    return ret;

                foreach (XElement valueListElem in arrayElement.Elements())
                {
                    var pk = string.Empty;
                    var desc = string.Empty;

                    // Each child of a row is expected to look like key/string plus
                    // value/SmartLinkDataValue/Value. An entry missing any of these parts is
                    // skipped, not treated as an error.
                    foreach (var dataElement in valueListElem.Elements())
                    {
                        var keyElement = dataElement.Element("key");
                        if (keyElement == null)
                            continue;

                        var keyStringElement = keyElement.Element("string");
                        if (keyStringElement == null)
                            continue;

                        var valueElement = dataElement.Element("value");
                        if (valueElement == null)
                            continue;

                        var smartDataElement = valueElement.Element("SmartLinkDataValue");
                        if (smartDataElement == null)
                            continue;

                        var valueVal = smartDataElement.Element("Value");
                        if (valueVal == null)
                            continue;

                        // If a row repeats PKDATA or DESCRIPTION, the later entry overwrites the
                        // earlier one. Keys other than these two are ignored.
                        if (keyStringElement.Value == "PKDATA")
                            pk = valueVal.Value;
                        else if (keyStringElement.Value == "DESCRIPTION")
                            desc = valueVal.Value;
                    }

                    // A row is kept only when both parts are non-empty. For example, a row with
                    // PKDATA 3 and no DESCRIPTION entry is dropped.
                    if (!string.IsNullOrEmpty(pk) && !string.IsNullOrEmpty(desc))
                        ret.Add(new DalladexKeyValuePair<string, string>(pk, desc));
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return ret;
        }

        public List<KantechAccessLevel> GetKantechAccessLevels()
        {
            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetAccessLevelList, null), HttpMethod.Get, out XDocument responseXml))
                return new List<KantechAccessLevel>();

            if (!WasActionSuccessful(responseXml))
                return new List<KantechAccessLevel>();

            var ret = new List<KantechAccessLevel>();
            try
            {
                var arrayElement = responseXml.Element("ArrayOfLightComponentOfAccessLevel");
                if (arrayElement == null)
                    return ret;

                // An entry is added only when Session, ID and Description are all present.
                // Otherwise the half-filled KantechAccessLevel is discarded and the loop moves on.
                foreach (var elem in arrayElement.Elements())
                {
                    var accessLevel = new KantechAccessLevel();
                    var valueElement = elem.Element("Session");
                    if (valueElement == null)
                        continue;

                    accessLevel.Session = valueElement.Value;

                    valueElement = elem.Element("ID");
                    if (valueElement == null)
                        continue;

                    accessLevel.AccessLevelId = valueElement.Value;

                    valueElement = elem.Element("Description");
                    if (valueElement == null)
                        continue;

                    accessLevel.Description = valueElement.Value;
                    ret.Add(accessLevel);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return ret;
        }


        /// <summary>
        /// Fills fields on the object the caller passed in; the ref parameter itself is never
        /// reassigned. The fields are written one by one, so a reply that has GatewaySiteID but no
        /// Session returns false after GatewaySiteId has already been overwritten. Description is
        /// not refreshed here.
        /// </summary>
        public bool UpdateAccessLevel(ref KantechAccessLevel accessLevel)
        {
            if (accessLevel == null)
                return false;

            // The nested initializer writes into the AccessLevel instance the new mappings object
            // already holds; it does not create one. Only AccessLevelId is needed to build the
            // GetAccessLevelFromId URL.
            var fieldMappings = new KantechFieldMappings {AccessLevel = {AccessLevelId = accessLevel.AccessLevelId}};
            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetAccessLevelFromId, fieldMappings), HttpMethod.Get, out XDocument responseXml))
                return false;

            if (!WasActionSuccessful(responseXml))
                return false;

            try
            {
                var mainElement = responseXml.Element("AccessLevel");
                if (mainElement == null)
                    return false;

                var valueElement = mainElement.Element("GatewaySiteID");
                if (valueElement == null)
                    return false;

                accessLevel.GatewaySiteId = valueElement.Value;

                valueElement = mainElement.Element("Session");
                if (valueElement == null)
                    return false;

                accessLevel.Session = valueElement.Value;

                valueElement = mainElement.Element("ID");
                if (valueElement == null)
                    return false;

                accessLevel.AccessLevelId = valueElement.Value;
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }



        public void ExecuteCommand(KantechFieldMappings dataToTransfer, AcsCommands command)
        {
            // A null payload or Unknown does nothing and leaves CommandResult untouched.
            if (dataToTransfer == null || command == AcsCommands.Unknown)
                return;

            // Answered from local settings before any login, since it needs no server call.
            if (command == AcsCommands.GetBadgeIdColumnName)
            {
                GetBadgeIdColumnName();
                return;
            }

            try
            {
                // The session is opened before the switch. The Logout in finally runs even when a
                // branch throws, and also for commands that match no case.
                DriverManager.Instance.Login();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, ""); //So do not fail for numbers over a certain length
                switch (command)
                {
                    // AddVisitor and ModifyVisitor both behave as an upsert and differ only in
                    // which outcome of the existence probe comes first. DoesVisitorExist returns
                    // false when there is no stored record id, so a visitor without one is always
                    // added.
                    case AcsCommands.AddVisitor: //1) Potentially add; 2) Modify
                        if (!DoesVisitorExist(dataToTransfer))
                            AddVisitor(dataToTransfer);
                        else
                            ModifyVisitor(dataToTransfer);
                        break;

                    case AcsCommands.ModifyVisitor: //1st modify; 2) Add
                        if (DoesVisitorExist(dataToTransfer))
                            ModifyVisitor(dataToTransfer);
                        else
                            AddVisitor(dataToTransfer);
                        break;

                    // Deactivation is handled exactly like deletion: the card is removed, not
                    // disabled.
                    case AcsCommands.DeactivateVisitor:
                    case AcsCommands.DeleteVisitor:
                        DeleteVisitor(dataToTransfer);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Sets UnknownError, but any DbColumnUpdates entries added before the throw stay
                // in place. An exception from the existence probe, the add or the modify all end
                // here.
                ex.HandleException();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
            }
            finally
            {
                DriverManager.Instance.Logout();
            }
        }
        /// <summary>
        /// Reports the configured card-number column name through ResultText without contacting the
        /// server.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                var settings = DriverManager.Instance.Settings.FieldMappings;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = settings.CardNumber;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }



        /// <summary>
        /// On a failed send or a fault, both the card number and the record id columns are reported
        /// blank together with UnknownError. The caller is then left with no stored link to a
        /// server card.
        /// </summary>
        private void AddVisitor(KantechFieldMappings dataToTransfer)
        {
            // The AddCard URL uses the stored record id, or 0 when none is stored. The body
            // carries State Added and no ID element.
            if (!SendRequest(BuildUrlForRequest(KantechCommands.AddCard, dataToTransfer), HttpMethod.Post, out XDocument responseXml, BuildCardXml(dataToTransfer, true)))
            {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                return; //Error logged
            }

            if (!WasActionSuccessful(responseXml))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, ""); 
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
                return; //Will have been logged above, so just bail
            }

            // The success reply is expected to have a root int element holding the new record id.
            // For example, a reply of int 1234 writes "1234" to the record id column. If the
            // element is absent, 0 is stored. Text that is not a number makes int.Parse throw, and
            // ExecuteCommand turns that into UnknownError.
            var newRecordId = 0;
            var valueElement = responseXml.Element("int");
            if (valueElement != null)
                newRecordId = int.Parse(valueElement.Value);

            // Clear drops the blank card number seeded by ExecuteCommand before the real values
            // are added.
            DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber); //Since we only add if it is blank
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, newRecordId.ToString(CultureInfo.InvariantCulture));
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
        }
        /// <summary>
        /// Unlike AddVisitor, a failure here blanks only the card number column; the record id
        /// column is not reported, so the stored record id is kept. It is only reached when a
        /// record id exists, because ModifyCard needs one to build its URL.
        /// </summary>
        private void ModifyVisitor(KantechFieldMappings dataToTransfer)
        {
            if (!SendRequest(BuildUrlForRequest(KantechCommands.ModifyCard, dataToTransfer), HttpMethod.Post, out XDocument responseXml, BuildCardXml(dataToTransfer, false)))
            {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                return; //Error logged
            }

            if (!WasActionSuccessful(responseXml))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                return; //Will have been logged above, so just bail
            }

            // On success only the card number is written back. The record id is unchanged by a
            // modify, so it is not reported.
            DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber); //Since we only add if it is blank
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
        }
        private void DeleteVisitor(KantechFieldMappings dataToTransfer)
        {
            // The result is ignored on purpose: a missing or already deleted card still counts as
            // removed, so ResultCode is always Success and both card columns are always reported blank.
            SendRequest(BuildUrlForRequest(KantechCommands.DeleteCard, dataToTransfer), HttpMethod.Delete, out XDocument xmlResult);
            //NOTE: Doesn't really matter if the card does not exist (already deleted or not present), so not checking return...

            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            // Also reached when no record id is stored: BuildUrlForRequest then returns an empty
            // URL, SendRequest sends nothing, and the visitor is still reported as deleted.
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.KantechRecordId, "");
        }
        private bool DoesVisitorExist(KantechFieldMappings dataToTransfer)
        {
            // With no stored record id, the visitor counts as new without asking the server. A
            // failed request also counts as "does not exist", so AddVisitor and ModifyVisitor then
            // try to add.
            if (dataToTransfer == null || string.IsNullOrEmpty(dataToTransfer.KantechRecordId))
                return false;

            // GetCard asks for a short reply. The visitor counts as existing when the reply parses
            // and is not a StandardFault.
            if (!SendRequest(BuildUrlForRequest(KantechCommands.GetCard, dataToTransfer), HttpMethod.Get, out XDocument responseXml))
                return false;

            return WasActionSuccessful(responseXml);
        }



        /// <summary>
        /// Returns true only when the server answered with a 2xx status and a body that parses as
        /// XML. On any other outcome responseXml stays null. Timeouts, non-2xx statuses
        /// (EnsureSuccessStatusCode), unparsable or empty bodies, and exceptions from the blocking
        /// .Result calls are logged and give false. A fault body sent with an error status
        /// therefore never reaches WasActionSuccessful.
        /// </summary>
        private bool SendRequest(string url, HttpMethod httpMethod, out XDocument responseXml, string xmlContent = "")
        {
            responseXml = null;
            if (string.IsNullOrEmpty(url))
                return false;

            try
            {
                // A new client is created and disposed for each request, and the request blocks
                // the calling thread until the reply or the timeout.
                using (var client = new HttpClient())
                {
                    // A 50-second limit for the whole request, including reading the reply.
                    client.Timeout = new TimeSpan(0, 0, 50);

                    using (var request = new HttpRequestMessage())
                    {
                        request.RequestUri = new Uri(url);
                        request.Method = httpMethod;

                        // Only POST and PUT carry the XML body. GET and DELETE calls ignore
                        // xmlContent, which defaults to an empty string.
                        if (httpMethod == HttpMethod.Post || httpMethod == HttpMethod.Put)
                            request.Content = new StringContent(xmlContent, Encoding.UTF8, "application/xml");

                        using (var response = client.SendAsync(request).Result)
                        {
                            response.EnsureSuccessStatusCode();
                            responseXml = XDocument.Parse(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }
        private string BuildUrlForRequest(KantechCommands command, KantechFieldMappings dataToTransfer)
        {
            var connectionSettings = DriverManager.Instance.Settings.ConnectionSettings;
            if (connectionSettings == null)
                return string.Empty;

            var url = connectionSettings.UseSecureMode ? "https://" : "http://";
            url += connectionSettings.Server + ":" + connectionSettings.Port + "/SmartService/";

            switch (command)
            {
                case KantechCommands.Login:
                    // Only the login credentials are escaped. The session key, record ids and
                    // access level id are appended exactly as stored.
                    url += "Login?userName=" + Uri.EscapeDataString(connectionSettings.Username ?? string.Empty) + "&password=" + Uri.EscapeDataString(connectionSettings.Password ?? string.Empty);
                    break;

                case KantechCommands.Logout:
                    url += "Logout?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.GetAccessLevelList:
                    url += "AccessLevels?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.GetAccessLevelFromId:
                    if (dataToTransfer == null)
                        return string.Empty;

                    // The access level id from the mappings is placed in the path.
                    url += "AccessLevels/" + dataToTransfer.AccessLevel.AccessLevelId + "?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.GetCardTypes:
                    url += "CardTypes/?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.AddCard:
                    if (dataToTransfer == null)
                        return string.Empty;

                    // AddCard is the only card command that works without a stored record id: it
                    // falls back to 0. The other card commands return an empty URL when the id is
                    // missing.
                    var recordId = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(recordId))
                        recordId = "0";

                    url += "Cards/" + recordId + "?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.ModifyCard:
                    if (dataToTransfer == null)
                        return string.Empty;
                    recordId = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(recordId))
                        return string.Empty;

                    url += "Cards/" + recordId + "?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.DeleteCard:
                    if (dataToTransfer == null)
                        return string.Empty;
                    recordId = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(recordId))
                        return string.Empty;

                    url += "Cards/" + recordId + "?sdKey=" + GetSessionKey;
                    break;

                case KantechCommands.GetCard:
                    if (dataToTransfer == null)
                        return string.Empty;
                    recordId = dataToTransfer.KantechRecordId;
                    if (string.IsNullOrEmpty(recordId))
                        return string.Empty;

                    url += "Cards/" + recordId + "?sdKey=" + GetSessionKey + "&shortReturn=true";
                    break;
                    
                // Any command without a case here yields an empty URL, so no request is sent.
                default:
                    return string.Empty;
            }
            return url;
        }
        /// <summary>
        /// Builds the request body for AddCard and ModifyCard: a Card root holding access levels,
        /// card number, user name, six info fields, dates, state, type and, for a modify, the
        /// record ID. The XML declaration is omitted, and the result is sent as UTF-8
        /// application/xml.
        /// </summary>
        private string BuildCardXml(KantechFieldMappings dataToTransfer, bool isAdding)
        {
            if (dataToTransfer == null)
                return string.Empty;

            using (var stringWriter = new StringWriter())
            {
                var settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;

                using (var writer = XmlWriter.Create(stringWriter, settings))
                {
                    writer.WriteStartElement("Card");
                    writer.WriteStartElement("CardAccessLevels");
                    // WriteRaw inserts the access level XML unchanged, so BuildXml must return
                    // well-formed element content. The writer neither escapes nor checks it.
                    writer.WriteRaw(dataToTransfer.AccessLevel.BuildXml());
                    writer.WriteEndElement();

                    writer.WriteElementString("CardNumber1", dataToTransfer.CardNumber);
                    writer.WriteElementString("UserName", dataToTransfer.KantechUserName);
                    writer.WriteElementString("CardInfo1", dataToTransfer.CardInfo1);
                    writer.WriteElementString("CardInfo2", dataToTransfer.CardInfo2);
                    writer.WriteElementString("CardInfo3", dataToTransfer.CardInfo3);
                    writer.WriteElementString("CardInfo4", dataToTransfer.CardInfo4);
                    writer.WriteElementString("CardInfo5", dataToTransfer.CardInfo5);
                    writer.WriteElementString("CardInfo6", dataToTransfer.CardInfo6);

                    DateTime d;
                    // The date is parsed with the current culture. If parsing fails, TryParse sets
                    // d to DateTime.MinValue, which is then written in the same format.
                    DateTime.TryParse(dataToTransfer.StartDate, out d);
                    writer.WriteElementString("StartDate", d.ToString("yyyy-MM-dd")); //Format needed, yyyy-MM-dd

                    // An empty EndDate writes UsingEndDate False and no EndDate element. A
                    // whitespace-only value counts as present and takes the other branch.
                    if (string.IsNullOrEmpty(dataToTransfer.EndDate))
                        writer.WriteElementString("UsingEndDate", "False"); //No end date
                    else
                    {
                        writer.WriteElementString("UsingEndDate", "True"); //There is an end date

                        // d is reused, and a failed parse resets it to DateTime.MinValue rather
                        // than keeping StartDate.
                        DateTime.TryParse(dataToTransfer.EndDate, out d);
                        writer.WriteElementString("EndDate", d.ToString("yyyy-MM-dd")); //Format needed, yyyy-MM-dd
                    }

                    writer.WriteElementString("CardState", "Valid");
                    writer.WriteElementString("CardType", dataToTransfer.CardType);

                    // An add sends no ID because the record id travels in the URL. A modify also
                    // repeats the record id in the body as ID.
                    if (isAdding)
                        writer.WriteElementString("State", "Added");
                    else
                    {
                        writer.WriteElementString("ID", dataToTransfer.KantechRecordId);
                        writer.WriteElementString("State", "Modified");
                    }

                    writer.WriteEndElement();
                    // Close flushes the writer's buffered output. Without it, the StringWriter
                    // could be read before the closing tags are written.
                    writer.Close();
                    return stringWriter.ToString();
                }
            }
        }
        /// <summary>
        /// Anything other than a root StandardFault counts as success, including an unexpected root
        /// element. A null document or a document with no root counts as failure.
        /// </summary>
        private bool WasActionSuccessful(XDocument responseXml)
        {
            if (responseXml == null)
                return false;

            try
            {
                if (responseXml.Root == null)
                    return false;

                // Element on the document only inspects the root. The root's own namespace is
                // reused, so a namespaced fault still matches.
                var element = responseXml.Element(responseXml.Root.Name.Namespace + "StandardFault");
                if (element == null) //Success!
                    return true;

                //If we are here, it was an error
                var message = string.Empty;
                // Message is looked up in the same namespace as the fault element.
                element = element.Element(responseXml.Root.Name.Namespace + "Message");
                if (element != null)
                    message = element.Value;

                // An empty or missing Message leaves any earlier ErrorMessage in place, so a
                // failed command can still carry the text of an earlier fault.
                if (!string.IsNullOrEmpty(message))
                    DriverManager.Instance.CommandResult.ErrorMessage = message;

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }
        /// <summary>
        /// Throws UnauthorizedAccessException for a null reply, a missing Operator root, or a
        /// missing or empty SessionKey, and Login turns that into Unauthorized. Both element names
        /// are matched without a namespace.
        /// </summary>
        private void ParseLoginResponse(XDocument loginResponse, out string sessionKey)
        {
            sessionKey = string.Empty;
            if (loginResponse == null)
                throw new UnauthorizedAccessException();

            var mainElement = loginResponse.Element("Operator");
            if (mainElement == null)
                throw new UnauthorizedAccessException();

            var valueElement = mainElement.Element("SessionKey");
            if (valueElement == null)
                throw new UnauthorizedAccessException();

            sessionKey = valueElement.Value;
            if (string.IsNullOrEmpty(sessionKey))
                throw new UnauthorizedAccessException();
            
            //If we are here, we have a successful login...
            DriverManager.Instance.CardInfoFieldLabels.Clear();
            // The label map was cleared first and is refilled only with the labels present in the
            // reply. A label that is missing is absent from the map rather than stored as an empty
            // string, and an empty label element adds an empty value.
            valueElement = mainElement.Element("LABELCARDINFO1");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO1", valueElement.Value);

            valueElement = mainElement.Element("LABELCARDINFO2");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO2", valueElement.Value);

            valueElement = mainElement.Element("LABELCARDINFO3");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO3", valueElement.Value);

            valueElement = mainElement.Element("LABELCARDINFO4");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO4", valueElement.Value);

            valueElement = mainElement.Element("LABELCARDINFO5");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO5", valueElement.Value);

            valueElement = mainElement.Element("LABELCARDINFO6");
            if (valueElement != null)
                DriverManager.Instance.CardInfoFieldLabels.Add("LABELCARDINFO6", valueElement.Value);
        }
    }
}
