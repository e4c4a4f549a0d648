/*
 * Carries out visitor commands against a remote access-control service over XML-RPC and reports
 * through the shared DriverManager.Instance.CommandResult. ExecuteCommand dispatches to
 * CreateUser, ModifyUser or DeleteUser. These look up the cached account id, the card by its value
 * and the user by external_id, then send create_user, store_user or delete_user. Every request is
 * built by BuildBrivoXmlRpcRequest and sent by SendWebRequestToBrivo.
 * ProcessXmlRequestResultStatus overwrites ResultCode on every response, so the reported code is
 * whatever was set after the last status check. Exceptions are rethrown only when HandleException
 * returns true; otherwise methods return empty or blank values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using CookComputing.XmlRpc;
using Dalladex.AccessControl.Base;
using SyneRa.Exceptions;
using SyneRa.Logging;
namespace Dalladex.AccessControl.Brivo
{
    /// <summary>
    /// Keeps no instance fields. Inputs come from DriverManager.Instance.BrivoConnSettings and the
    /// mappings, and every outcome is written to DriverManager.Instance.CommandResult.
    /// </summary>
    internal class Driver
    {
        /// <summary>
        ///     Gets the value of the card number field, which is ALWAYS the
        ///     name of the Lobby Track column that was selected - not a
        ///     value in that column, so we can refresh the UI when the
        ///     column mappings change...
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                // Reads the stored column mappings, not the visitor values passed to
                // ExecuteCommand.
                BrivoGroupFieldMappings dataToTransfer = DriverManager.Instance.GetBrivoGroupFieldMappings();

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = dataToTransfer.CardNumber;
            }
            catch (Exception exc)
            {
                // HandleException decides the outcome: true rethrows, and false falls through to
                // report UnknownError with empty text.
                if (exc.HandleException())
                    throw;

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        #region Executing Commands

        public void ExecuteCommand(BrivoGroupFieldMappings dataToTransfer, AcsCommands command)
        {
            // The using block guarantees the tracer's Dispose runs on every exit, including the
            // early returns below.
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Returns without touching CommandResult. GetBadgeIdColumnName also needs a
                    // non-null dataToTransfer, even though it never reads it.
                    if (dataToTransfer == null || command == AcsCommands.Unknown)
                        return;
                    DalladexFileLogger.Instance().Write("ExecuteCommand::Command: " + command);
                    // Answered before the blank card-number update below, so this command queues
                    // no column update.
                    if (command == AcsCommands.GetBadgeIdColumnName)
                    {
                        GetBadgeIdColumnName();
                        return;
                    }
                    // Queues an empty value under the card-number column name for every remaining
                    // command, including ones the switch ignores. CreateUser and ModifyUser add
                    // the card number under the same key only after a successful call.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, string.Empty);
                    switch (command)
                    {
                        case AcsCommands.AddVisitor:
                            CreateUser(dataToTransfer);
                            break;
                        case AcsCommands.DeactivateVisitor:
                            // With CardNumber empty, ModifyUser skips the card lookup and sends
                            // store_user with an empty card id. If retrieve_user finds no user,
                            // ModifyUser hands off to CreateUser. Its card lookup returns empty
                            // for an empty value, so nothing is sent.
                            dataToTransfer.CardNumber = string.Empty;
                            ModifyUser(dataToTransfer);
                            break;
                        case AcsCommands.DeleteVisitor:
                            DeleteUser(dataToTransfer);
                            break;
                        case AcsCommands.ModifyVisitor:
                            ModifyUser(dataToTransfer);
                            break;
                        // Any other command leaves ResultCode as it was.
                        default:
                            break;
                    }
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
        }

        private void CreateUser(BrivoGroupFieldMappings visitorData)
        {
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    if (visitorData == null)
                        return;
                    // Empty here means either no card number or no card matching it. In the second
                    // case GetBrivoCardId sets InvalidBadgeId after its status check, so that code
                    // is the reported result.
                    string brivoCardId = GetBrivoCardId(visitorData.CardNumber);
                    if (String.IsNullOrEmpty(brivoCardId))
                        return;

                    //  To create a user in Brivo, the user MUST have a Brivo card ID assigned.  If there is no Brivo
                    //  ID assigned to the user's Lobby Track loby_order_number field, send the create_user request
                    //  to Brivo will return an exception indicationg that the user already exists (not an exception,
                    //  but a message).  Now we do check for unassigned Brivo card IDs and return the Brivo ID in 
                    //  question if it exists.
                    if (IsBrivoCardIdAssigned(visitorData.CardNumber))
                        return;
                    // A user already stored under this external id is updated instead. ModifyUser
                    // calls back here only when its own retrieve_user finds nobody.
                    StructUser userDetails = GetBrivoUser(visitorData.LobbyTrackRecordId);
                    if (!IsUserStructBlank(userDetails))
                    {
                        ModifyUser(visitorData);
                        return;
                    }
                    // Account-scoped calls send the account as an id struct of type brivo_id.
                    // Users are addressed with type external_id, set to the local record id.
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    StructUser newUser = new StructUser();
                    // Passes an empty string in the slot where ModifyUser passes the existing
                    // user's BrivoId.IdValue.
                    XmlRpcStruct xmlNewUserArgs = newUser.GetUserXmlRpcStruct(visitorData, GetAllBrivoCustomFieldIds(), string.Empty, brivoCardId);
                    string response = SendRpcXmlRequestToBrivo("create_user", GetRpcXmlRequestArgArray(accountIdStruct, xmlNewUserArgs), xmlNewUserArgs);
                    bool wasSuccessful = ProcessXmlRequestResultStatus(response);
                    // The status check has already set ResultCode. On failure it stays
                    // UnknownError and no card-number update is queued.
                    if (wasSuccessful)
                    {
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, visitorData.CardNumber);
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                    }
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
        }

        private void ModifyUser(BrivoGroupFieldMappings visitorData)
        {
            // An empty card number is allowed here, as DeactivateVisitor sends one. A non-empty
            // number with no matching card stops the update with InvalidBadgeId.
            string brivoCardId;
            if (!string.IsNullOrEmpty(visitorData.CardNumber))
            {
                brivoCardId = GetBrivoCardId(visitorData.CardNumber);
                if (string.IsNullOrEmpty(brivoCardId))
                    return;
            }
            else
            {
                brivoCardId = string.Empty;
            }
            StructUser userDetails = GetBrivoUser(visitorData.LobbyTrackRecordId);
            // With no stored user, CreateUser takes over. It needs a card, so deactivating an
            // unknown user sends nothing.
            if (IsUserStructBlank(userDetails))
            {
                CreateUser(visitorData);
                return;
            }
            try
            {
                BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                StructUser updatedUser = new StructUser();
                // Targets the stored user through the remote id read back by retrieve_user.
                XmlRpcStruct xmlUpdatedUserArgs = updatedUser.GetUserXmlRpcStruct(visitorData, GetAllBrivoCustomFieldIds(), userDetails.BrivoId.IdValue, brivoCardId);
                string response = SendRpcXmlRequestToBrivo("store_user", GetRpcXmlRequestArgArray(accountIdStruct, xmlUpdatedUserArgs), xmlUpdatedUserArgs);
                bool wasSuccessful = ProcessXmlRequestResultStatus(response);
                if (wasSuccessful)
                {
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, visitorData.CardNumber);
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                }
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                    throw;
            }
        }

        private void DeleteUser(BrivoGroupFieldMappings visitorData)
        {
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Deletion needs no card lookup; the user is named only by its external id,
                    // the local record id.
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    BrivoStructId userIdStruct = new BrivoStructId("external_id", visitorData.LobbyTrackRecordId);
                    string response = SendRpcXmlRequestToBrivo("delete_user", GetRpcXmlRequestArgArray(accountIdStruct, userIdStruct));
                    // The status check sets Success or UnknownError.
                    ProcessXmlRequestResultStatus(response);
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
        }

        #endregion

        #region Get Methods

        public string GetBrivoAccountId()
        {
            //This one is used a LOT - save anytime we use the API...
            string accountId = DriverManager.Instance.BrivoConnSettings.AccountId;
            // The first account from list_accounts is fetched only when the setting is empty, then
            // kept in the settings so later calls skip the request. An empty lookup result leaves
            // the setting empty, so the next call asks again.
            if (string.IsNullOrEmpty(accountId))
            {
                accountId = GetFirstBrivoAccountId();
                DriverManager.Instance.BrivoConnSettings.AccountId = accountId;
            }
            return accountId;
        }

        public List<StructGroup> GetAllBrivoGroups()
        {
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                List<StructGroup> groups = new List<StructGroup>();
                try
                {
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    // Costs one list_groups call plus one retrieve_group call per id, so five
                    // groups means six requests. A group whose retrieve fails with a handled
                    // exception is still added, as a blank StructGroup.
                    List<BrivoStructId> groupIds = GetBrivoIds("list_groups", GetRpcXmlRequestArgArray(accountIdStruct));
                    groups.AddRange(groupIds.Select(GetBrivoGroup));
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
                return groups;
            }
        }

        private StructGroup GetBrivoGroup(BrivoStructId brivoId)
        {
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                StructGroup group = new StructGroup();
                try
                {
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    string response = SendRpcXmlRequestToBrivo("retrieve_group", GetRpcXmlRequestArgArray(accountIdStruct, brivoId));
                    // GetXmlRpcStructFromResponse checks the status again, so ResultCode reflects
                    // the last group read.
                    group.ReadFromXmlRpcStructure(GetXmlRpcStructFromResponse(response));
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
                return group;
            }
        }

        private static List<BrivoStructId> GetAllBrivoAccountIds()
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                // list_accounts is the one call made without an account id; the zero-argument
                // overload still sends a single empty array.
                return GetBrivoIds("list_accounts", GetRpcXmlRequestArgArray());
            }
        }

        private List<BrivoStructId> GetAllBrivoCustomFieldIds()
        {
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                // Requested afresh on each create and modify; the ids are handed to
                // StructUser.GetUserXmlRpcStruct.
                return GetBrivoIds("list_custom_field_definitions", GetRpcXmlRequestArgArray(accountIdStruct));
            }
        }

        private string GetBrivoCardId(string cardValue)
        {
            string brivoCardId = string.Empty;
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // An empty value returns before any request and leaves ResultCode unchanged.
                    if (string.IsNullOrEmpty(cardValue))
                        return string.Empty;
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    StructCriteria criteria = new StructCriteria
                    {
                        Keyword   = "card_value",
                        Operator  = "eq",
                        Value     = cardValue
                    };
                    // The criteria go as one array in the second parameter, so several filters
                    // combine in one call, as IsBrivoCardIdAssigned does with two.
                    List<BrivoStructId> brivoIds = GetBrivoIds("list_cards", GetRpcXmlRequestArgArray(accountIdStruct, new object[] { criteria.BuildXmlRpcStructure() }));
                    // Only the first match is used when several cards share the value.
                    // InvalidBadgeId is set after the status check inside GetBrivoIds, so that
                    // check does not overwrite it.
                    if (brivoIds.Count > 0)
                        brivoCardId = brivoIds[0].IdValue;
                    else
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
            return brivoCardId;
        }

        private bool IsBrivoCardIdAssigned(string cardValue)
        {
            bool isUnassigned = false;
            using (DalladexTracer logger = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                    StructCriteria cardKeywordCriteria = new StructCriteria
                    {
                        Keyword   = "card_value",
                        Operator  = "eq",
                        Value     = cardValue
                    };
                    StructCriteria userIdCriteria = new StructCriteria
                    {
                        Keyword = "user_id",
                        Operator = "empty",
                        Value = string.Empty
                    };
                    // Asks for cards that have this value and no user. Example: value 1234 already
                    // attached to a user gives no match, so the method returns true and sets
                    // BadgeIdInUse. An unattached card gives one id and false. A value with no
                    // card at all also returns true, but CreateUser stops before this call in that
                    // case.
                    List<BrivoStructId> brivoIds = GetBrivoIds("list_cards", GetRpcXmlRequestArgArray(accountIdStruct, new object[] { cardKeywordCriteria.BuildXmlRpcStructure(), userIdCriteria.BuildXmlRpcStructure() }));
                    isUnassigned = brivoIds.Count < 1;
                    if (isUnassigned)
                        DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.BadgeIdInUse;
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
            return isUnassigned;
        }

        private static string GetFirstBrivoAccountId()
        {
            string brivoAccountId = string.Empty;
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    List<BrivoStructId> brivoAccountIds = GetAllBrivoAccountIds();
                    // With no accounts the id stays empty.
                    if (brivoAccountIds.Count > 0)
                        brivoAccountId = brivoAccountIds[0].IdValue;
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
            return brivoAccountId;
        }

        private static List<BrivoStructId> GetBrivoIds(string reqMethod, object[] reqArgs)
        {
            List<BrivoStructId> brivoIds = new List<BrivoStructId>();
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // On a handled failure the empty list is returned, which callers cannot tell
                    // apart from a query with no matches.
                    brivoIds = GetBrivoIdsFromResponse(SendRpcXmlRequestToBrivo(reqMethod, reqArgs));
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
            return brivoIds;
        }

        private static List<BrivoStructId> GetBrivoIdsFromResponse(string responseXml)
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                List<BrivoStructId> brivoIds = new List<BrivoStructId>();
                // A failed or empty response yields an empty list, with ResultCode UnknownError.
                bool wasSuccessful = ProcessXmlRequestResultStatus(responseXml);
                if (!wasSuccessful)
                    return brivoIds;
                try
                {
                    StringReader reader = new StringReader(responseXml);
                    // The null type lets the serializer choose the result type, and an array of
                    // structs is expected. A non-array retVal or a non-struct element throws a
                    // cast exception. When that exception is handled, the list keeps the ids read
                    // before it.
                    object[] responseStructs = (object[])new XmlRpcSerializer().DeserializeResponse(reader, null).retVal;
                    int structCount = responseStructs.Count();
                    for (int idCount = 0; idCount < structCount; idCount++)
                    {
                        BrivoStructId newBrivoStruct = new BrivoStructId();
                        newBrivoStruct.ReadFromXmlRpcStructure((XmlRpcStruct)responseStructs[idCount]);
                        brivoIds.Add(newBrivoStruct);
                    }
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
                return brivoIds;
            }
        }

        private StructUser GetBrivoUser(string lobbyTrackVisitorId)
        {
            StructUser user = new StructUser();
            // An empty record id returns a blank user without a request, which callers treat as no
            // existing user.
            if (string.IsNullOrEmpty(lobbyTrackVisitorId))
                return user;
            try
            {
                BrivoStructId accountIdStruct = new BrivoStructId("brivo_id", GetBrivoAccountId());
                BrivoStructId userIdStruct = new BrivoStructId("external_id", lobbyTrackVisitorId);
                string response = SendRpcXmlRequestToBrivo("retrieve_user", GetRpcXmlRequestArgArray(accountIdStruct, userIdStruct));
                // GetBrivoUserFromResponse checks the status before reading the user struct.
                user = GetBrivoUserFromResponse(response);
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                    throw;
            }
            return user;
        }

        private static StructUser GetBrivoUserFromResponse(string responseXml)
        {
            StructUser brivoUser = new StructUser();
            bool wasSuccessful = ProcessXmlRequestResultStatus(responseXml);
            if (!wasSuccessful)
                return brivoUser;
            if (string.IsNullOrEmpty(responseXml))
                return brivoUser;
            try
            {
                // GetXmlRpcStructFromResponse repeats the status check, parsing the response a
                // second time.
                XmlRpcStruct responseStruct = GetXmlRpcStructFromResponse(responseXml);
                brivoUser.ReadFromXmlRpcStructure(responseStruct);
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                    throw;
            }
            return brivoUser;
        }

        #endregion

        private static bool IsUserStructBlank(StructUser user)
        {
            // Blank means the user's BrivoId has an empty IdType; a null user returns false.
            return user != null && string.IsNullOrEmpty(user.BrivoId.IdType);
        }

        //  Sure, there are tons of these, but each one allows us
        //  to encapsulate exactly which pieces of data we might
        //  be passing to the API server...
        private static object[] GetRpcXmlRequestArgArray()
        {
            // Each form returns the call's parameter list. With zero or one argument, an empty
            // array is added as the final parameter, matching where list_cards receives its
            // criteria array.
            object[] emptyArg = new object[0];
            return new object[] { emptyArg };
        }

        private static object[] GetRpcXmlRequestArgArray(object firstArg)
        {
            object[] emptyArg = new object[0];
            return new[] { firstArg, emptyArg };
        }

        private static object[] GetRpcXmlRequestArgArray(object firstArg, object secondArg)
        {
            return new[] { firstArg, secondArg };
        }

        private static object[] GetRpcXmlRequestArgArray(object firstArg, object[] secondArgs)
        {
            // Keeps an array argument as one parameter, as with the criteria for list_cards.
            return new[] { firstArg, secondArgs };
        }

        #region XMLRPC Methods

        private static string SendRpcXmlRequestToBrivo(string reqMethod, object[] reqArgs)
        {
            string response = string.Empty;
            try
            {
                HttpWebRequest webRequest = BuildBrivoXmlRpcRequest();
                XmlRpcRequest requestArguments = new XmlRpcRequest
                {
                    method = reqMethod,
                    args = reqArgs
                };

                //  Convert to XML for submission purposes...
                XmlRpcSerializer serializer = new XmlRpcSerializer();
                MemoryStream requestStream = new MemoryStream();
                serializer.SerializeRequest(requestStream, requestArguments);
                // Serializing leaves the stream at its end; rewinding is what lets ReadToEnd
                // return the request text.
                requestStream.Position = 0;
                StreamReader tempStream = new StreamReader(requestStream, Encoding.UTF8);
                string requestText = tempStream.ReadToEnd();

                response = SendWebRequestToBrivo(webRequest, requestText);
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                    throw;
            }
            return response;
        }

        /// <summary>
        /// Builds the request like the two-argument overload, but with the serializer's Indentation
        /// set to Constants.Indentsize.
        /// </summary>
        private static string SendRpcXmlRequestToBrivo(string reqMethod, object[] reqArgs, XmlRpcStruct structToSerialize)
        {
            string response = string.Empty;
            try
            {
                HttpWebRequest webRequest = BuildBrivoXmlRpcRequest();
                XmlRpcRequest requestArguments = new XmlRpcRequest
                {
                    method = reqMethod,
                    args = reqArgs
                };

                //  Convert to XML for submission purposes...
                XmlRpcSerializer serializer = new XmlRpcSerializer { Indentation = Constants.Indentsize };
                Stream stream = Utils.SerializeToStream("Serialize.XmlRpcStruct", structToSerialize, Encoding.UTF8, MappingAction.Ignore);
                // The request follows the struct document in the stream; only the request is sent.
                long requestStart = stream.Position;
                serializer.SerializeRequest(stream, requestArguments);
                stream.Position = requestStart;
                StreamReader tempStream = new StreamReader(stream, Encoding.UTF8);
                string requestText = tempStream.ReadToEnd();

                response = SendWebRequestToBrivo(webRequest, requestText);
            }
            catch (Exception exc)
            {
                if (exc.HandleException())
                    throw;
            }
            return response;
        }

        private static HttpWebRequest BuildBrivoXmlRpcRequest()
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // The credentials travel as query parameters. Uri.EscapeDataString keeps
                    // characters such as & or = from splitting the query; for example, a&b becomes
                    // a%26b.
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(DriverManager.Instance.BrivoConnSettings.WebService + Constants.WebServiceUri + "?user=" + Uri.EscapeDataString(DriverManager.Instance.BrivoConnSettings.Username) +
                                                                                  "&pass=" + Uri.EscapeDataString(DriverManager.Instance.BrivoConnSettings.Password));
                    webRequest.Method = "POST";
                    webRequest.ContentType = "text/xml";
                    webRequest.UserAgent = "Dalladex Access Manager";
                    return webRequest;
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
            }
            // Reached only when HandleException returns false. The caller then fails on the null
            // request inside its own try.
            return null;
        }

        private static string SendWebRequestToBrivo(WebRequest webRequest, string requestText)
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                string response = string.Empty;
                try
                {
                    UTF8Encoding encoding = new UTF8Encoding();
                    byte[] requestBytes = encoding.GetBytes(requestText);
                    // ContentLength is the UTF-8 byte count, not the character count, and must be
                    // set before GetRequestStream. Example: é is one character but two bytes.
                    webRequest.ContentLength = requestBytes.Length;
                    Stream newStream = webRequest.GetRequestStream();
                    newStream.Write(requestBytes, 0, requestBytes.Length);
                    // Closing the request stream finishes the body before GetResponse is called.
                    newStream.Close();

                    // GetResponse throws WebException for HTTP error statuses. If HandleException
                    // does not rethrow, an empty response is returned, and the status check
                    // reports it as UnknownError.
                    using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        Stream responseStream = webResponse.GetResponseStream();
                        if (responseStream == null)
                            return string.Empty;
                        response = new StreamReader(responseStream, Encoding.UTF8).ReadToEnd();
                        webResponse.Close();
                    }
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }
                return response;
            }
        }

        private static XmlRpcStruct GetXmlRpcStructFromResponse(string responseXml)
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                XmlRpcResponse xReader = new XmlRpcResponse();
                XmlRpcStruct xmlRpcStructResponse = new XmlRpcStruct();
                // A failed status returns an empty struct without parsing further.
                bool wasSuccessful = ProcessXmlRequestResultStatus(responseXml);
                if (!wasSuccessful)
                    return xmlRpcStructResponse;
                try
                {
                    StringReader stringReader = new StringReader(responseXml);
                    xReader = new XmlRpcSerializer().DeserializeResponse(stringReader, typeof(XmlRpcStruct));
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                }

                if (xReader != null)
                    xmlRpcStructResponse = (XmlRpcStruct)xReader.retVal;
                return xmlRpcStructResponse;
            }
        }

        #endregion

        #region Miscellaneous

        private static bool ProcessXmlRequestResultStatus(string responseXml)
        {
            using (DalladexTracer logger = new DalladexTracer("Dalladex.BrivoConnector.Driver", MethodBase.GetCurrentMethod().Name))
            {
                bool wasSuccessful = false;
                // An empty response, such as one left by a handled send failure, counts as
                // failure.
                if (string.IsNullOrEmpty(responseXml))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    return false;
                }
                StringReader sRdr = new StringReader(responseXml);


                XmlRpcSerializer deserializer = new XmlRpcSerializer();
                try
                {
                    // Any non-string result counts as success; a string counts only if it equals
                    // success ignoring case. Example: SUCCESS gives true and failed gives false.
                    object retVal = deserializer.DeserializeResponse(sRdr, null).retVal;
                    string response = retVal as string;
                    wasSuccessful = response == null || response.ToLower() == "success";
                }
                catch (XmlRpcFaultException exc)
                {
                    // A server fault leaves wasSuccessful false. Its message is kept in
                    // ErrorMessage only when the fault has a code above zero or some text.
                    if (exc.HandleException())
                        throw;
                    if (exc.FaultCode > 0 || exc.FaultString.Length > 0)
                    {
                        DalladexFileLogger.Instance().Write("ProcessXmlRequestResultStatus", MessageType.Error);
                        DalladexFileLogger.Instance().Write(exc.ToString(), MessageType.Error);
                        DriverManager.Instance.CommandResult.ErrorMessage = exc.Message;
                    }
                }
                catch (Exception exc)
                {
                    if (exc.HandleException())
                        throw;
                    DalladexFileLogger.Instance().Write("ProcessXmlRequestResultStatus", MessageType.Error);
                    DalladexFileLogger.Instance().Write(exc.ToString(), MessageType.Error);
                    wasSuccessful = false;
                }
                finally
                {
                    // Runs on every path, even when an exception is rethrown, so each status check
                    // replaces the previous ResultCode.
                    DriverManager.Instance.CommandResult.ResultCode = wasSuccessful ? AcsCommandResultCodes.Success : AcsCommandResultCodes.UnknownError;
                }
                return wasSuccessful;
            }
        }

        #endregion
    }
}
