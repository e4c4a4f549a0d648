/*
 * Turns visitor commands into XML-RPC calls against the Brivo access-control API and reports
 * results through the shared DriverManager.Instance.CommandResult. ExecuteCommand sends each
 * command to CreateUser, ModifyUser or DeleteUser, which resolve the account id, look up the card
 * and the existing user, then send create_user, store_user or delete_user. Each remote call takes
 * the same path: an argument array is built, SendRpcXmlRequestToBrivo serializes it and posts it
 * over HTTP, and ProcessXmlRequestResultStatus checks the reply, which lookups then parse into ids
 * or structs. That status check rewrites ResultCode on every non-empty reply, so whichever step
 * runs last decides the code the caller sees. Most failures are logged and turned into empty
 * strings, empty lists or unfilled structs rather than thrown.
 */
namespace Dalladex.BrivoConnector
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using CookComputing.XmlRpc;
    using Dalladex.AccessConnector.Base;

    #endregion

    /// <summary>
    /// Driver class for the CaldaFen.
    /// </summary>
    internal class Driver
    {
        #region Private Properties

        /// <summary>
        /// Gets Logger.
        /// </summary>
        private static Logger GetLogger
        {
            // Resolved on each access rather than cached, so it always uses the logger of
            // DriverManager.Instance at the time of the call.
            get { return DriverManager.Instance.GetLogger; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="dataToTransfer">Data object containing fields to update.</param>
        /// <param name="command">Command to be called.</param>
        public void ExecuteCommand(BrivoGroupFieldMappings dataToTransfer, AcsCommands command)
        {
            GetLogger.RecordMessage("AccessControlBrivo::ExecuteCommand: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                // A null payload or Noop returns at once, leaving CommandResult untouched and
                // skipping the End log entry.
                if ((dataToTransfer == null) || (command == AcsCommands.Noop))
                {
                    return;
                }

                GetLogger.RecordMessage("ExecuteCommand::Command: " + command, LogBase.MessageType.Information);
                // Only the column-name query avoids Brivo entirely; every other command falls to
                // the default branch below.
                switch (command)
                {
                    case AcsCommands.GetCardNumIdColumnName:
                        GetBadgeIdColumnName();
                        break;

                    default:
                        // Queues a blank value for the mapped card-number column before any Brivo
                        // call; the success paths of CreateUser and ModifyUser later add the real
                        // card number for the same column, so a command that fails, or an
                        // unrecognised command, leaves only the blank entry.
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                            DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, string.Empty);

                        switch (command)
                        {
                            case AcsCommands.AddVisitor:
                                this.CreateUser(dataToTransfer);
                                break;

                            case AcsCommands.DeleteVisitor:
                                // A visitor delete keeps the Brivo user and clears its card: with
                                // CardNumber emptied, ModifyUser skips the card lookup and stores
                                // the user with an empty card id.
                                dataToTransfer.CardNumber = string.Empty;
                                this.ModifyUser(dataToTransfer);
                                break;

                            case AcsCommands.DeleteNraVisitor:
                                // Only this command removes the Brivo user record itself, matching
                                // it by external id.
                                this.DeleteUser(dataToTransfer);
                                break;

                            case AcsCommands.ModifyVisitor:
                                this.ModifyUser(dataToTransfer);
                                break;

                            default:
                                break;
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only; ResultCode keeps whatever the last step wrote.
                GetLogger.RecordMessage("ExecuteCommand ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("AccessControlBrivo::ExecuteCommand: End ", LogBase.MessageType.FunctionCalls);
        }

        /// <summary>
        /// Gets the Brivo account id, loading the first available one if none is set.
        /// </summary>
        /// <returns>The Brivo account id.</returns>
        public string GetBrivoAccountId()
        {
            // The id is kept in the shared connection settings after the first lookup, so later
            // calls skip the list_accounts round trip.
            string accountId = DriverManager.Instance.BrivoConnSettings.AccountId;

            if (string.IsNullOrEmpty(accountId))
            {
                accountId = GetFirstBrivoAccountId();
                // If the lookup fails, the empty string is stored too, and the next call sees it
                // empty and tries list_accounts again.
                DriverManager.Instance.BrivoConnSettings.AccountId = accountId;
            }

            return accountId;
        }

        /// <summary>
        /// Gets the list of all brivo groups.
        /// </summary>
        /// <returns>List of groups from Brivo API.</returns>
        public List<StructGroup> GetAllBrivoGroups()
        {
            List<StructGroup> groupList = new List<StructGroup>();

            GetLogger.RecordMessage("GetAllBrivoGroups: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                var allGroupIds = GetBrivoIds("list_groups", GetRpcXmlRequestArgArray(accountBrivoId));
                // One retrieve_group call is made per listed id, so three groups cost one
                // list_groups call plus three retrieve_group calls; a group that fails to load
                // still appears, as the unfilled StructGroup that GetBrivoGroup returns, and a
                // failed list gives an empty result.
                groupList.AddRange(allGroupIds.Select(t => this.GetBrivoGroup(t)));
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetAllBrivoGroups ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetAllBrivoGroups: End ", LogBase.MessageType.FunctionCalls);
            return groupList;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the name of the badge id column.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                // The answer goes back in ResultText rather than as a column update, and the catch
                // resets both fields so a failed mapping lookup returns UnknownError with empty
                // text.
                BrivoGroupFieldMappings mappingData = DriverManager.Instance.GetBrivoGroupFieldMappings();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = mappingData.CardNumber;
            }
            catch (Exception)
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }
        
        /// <summary>
        /// Creates a Brivo user.
        /// </summary>
        /// <param name="visitorData">Visitor data containing fields to update.</param>
        private void CreateUser(BrivoGroupFieldMappings visitorData)
        {
            GetLogger.RecordMessage("CreateUser: Start ", LogBase.MessageType.FunctionCalls);
            
            try
            {
                if (visitorData == null)
                {
                    return;
                }

                // The card must already exist in Brivo; an empty card number or no match gives an
                // empty id, and for no match GetBrivoCardId has already set InvalidCardId.
                string brivoCardId = this.GetBrivoCardId(visitorData.CardNumber);
                
                if (string.IsNullOrEmpty(brivoCardId))
                {
                    return;
                }

                // A card that is already tied to a user stops the create; IsBrivoCardIdAssigned
                // sets the result code for that case.
                if (this.IsBrivoCardIdAssigned(visitorData.CardNumber))
                {
                    return;
                }

                // Lookup is by LobbyTrackRecordId sent as the Brivo external id; an empty record
                // id returns an unfilled struct without any call.
                StructUser existingUser = this.GetBrivoUser(visitorData.LobbyTrackRecordId);

                // check if the user alredy exists
                if (!IsUserStructBlank(existingUser))
                {
                    // use modify user instead
                    this.ModifyUser(visitorData);
                    return;
                }

                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                StructUser newUser = new StructUser();
                // An empty string is passed where ModifyUser passes the existing user's Brivo id;
                // the custom field definitions are fetched again on every create.
                XmlRpcStruct userXmlRpcStruct = newUser.GetUserXmlRpcStruct(visitorData, this.GetAllBrivoCustomFieldIds(), string.Empty, brivoCardId);
                // This overload also passes the user struct to Utils.SerializeToStream before the
                // request is serialized into a stream of its own.
                string responseString = SendRpcXmlRequestToBrivo("create_user", GetRpcXmlRequestArgArray(accountBrivoId, userXmlRpcStruct), userXmlRpcStruct);
                
                // The card-number column gets the real value only on a success reply; otherwise
                // the blank value queued in ExecuteCommand is the only update for that column.
                if (ProcessXmlRequestResultStatus(responseString))
                {
                    // Success, update cardnum column
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, visitorData.CardNumber);
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("CreateUser ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("CreateUser: End ", LogBase.MessageType.FunctionCalls);
        }

        /// <summary>
        /// Modifies a Brivo user.
        /// </summary>
        /// <param name="visitorData">Visitor data containing fields to update.</param>
        private void ModifyUser(BrivoGroupFieldMappings visitorData)
        {
            GetLogger.RecordMessage("ModifyUser: Start ", LogBase.MessageType.FunctionCalls);

            string brivoCardId;

            // An empty card number is allowed here, which is the DeleteVisitor path; a non-empty
            // one must resolve to an existing Brivo card, or the modify stops with InvalidCardId
            // already set.
            if (!string.IsNullOrEmpty(visitorData.CardNumber))
            {
                brivoCardId = this.GetBrivoCardId(visitorData.CardNumber);
                    
                if (string.IsNullOrEmpty(brivoCardId))
                {
                    return;
                }
            }
            else
            {
                brivoCardId = string.Empty;
            }
            
            // The existing user supplies the Brivo id that the store_user call carries; without a
            // match there is nothing to modify.
            StructUser userStruct = this.GetBrivoUser(visitorData.LobbyTrackRecordId);

            // When no user matches, control passes to CreateUser, which repeats the card checks;
            // on the DeleteVisitor path the empty card number makes CreateUser return without
            // creating anything.
            if (IsUserStructBlank(userStruct))
            {
                // use create user instead
                this.CreateUser(visitorData);
                return;
            }

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                StructUser newUser = new StructUser();
                // Unlike CreateUser, the existing user's Brivo id is passed, so store_user is sent
                // with that user's id together with the resolved card id.
                XmlRpcStruct userXmlRpcStruct = newUser.GetUserXmlRpcStruct(visitorData, this.GetAllBrivoCustomFieldIds(), userStruct.BrivoId.IdValue, brivoCardId);
                string responseString = SendRpcXmlRequestToBrivo("store_user", GetRpcXmlRequestArgArray(accountBrivoId, userXmlRpcStruct), userXmlRpcStruct);
                
                if (ProcessXmlRequestResultStatus(responseString))
                {
                    // Success, update cardnum column
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.GetBrivoGroupFieldMappings().CardNumber, visitorData.CardNumber);
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("ModifyUser ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }
            finally
            {
                GetLogger.RecordMessage("ModifyUser: End ", LogBase.MessageType.FunctionCalls);
            }
        }

        /// <summary>
        /// Deletes a Brivo user.
        /// </summary>
        /// <param name="visitorData">Visitor data containing fields to update.</param>
        private void DeleteUser(BrivoGroupFieldMappings visitorData)
        {
            GetLogger.RecordMessage("DeleteUser: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                // The user is addressed directly by external id, so no retrieve_user call is made
                // before the delete.
                BrivoStructId userExternalId = new BrivoStructId("external_id", visitorData.LobbyTrackRecordId);

                string responseString = SendRpcXmlRequestToBrivo("delete_user", GetRpcXmlRequestArgArray(accountBrivoId, userExternalId));

                // Success is set only when the status check passes. A failed or faulted delete
                // keeps the UnknownError set by the status check.
                if (ProcessXmlRequestResultStatus(responseString))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("DeleteUser ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("DeleteUser: End ", LogBase.MessageType.FunctionCalls);
        }

        /// <summary>
        /// Gets a brivo group associated with the specified brivo id.
        /// </summary>
        /// <param name="brivoId">Brivo Id to look for.</param>
        /// <returns>Group with the matching brivo Id or empty group.</returns>
        private StructGroup GetBrivoGroup(BrivoStructId brivoId)
        {
            GetLogger.RecordMessage("GetBrivoGroup: Start ", LogBase.MessageType.FunctionCalls);

            // Returned unfilled when the call or parse fails, so callers always get a non-null
            // group.
            StructGroup retGroup = new StructGroup();

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                string respString = SendRpcXmlRequestToBrivo("retrieve_group", GetRpcXmlRequestArgArray(accountBrivoId, brivoId));
                // GetXmlRpcStructFromResponse checks the reply status and parses the struct before
                // the group reads its fields from it.
                retGroup.ReadFromXmlRpcStructure(GetXmlRpcStructFromResponse(respString));
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoGroup ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoGroup: End ", LogBase.MessageType.FunctionCalls);
            return retGroup;
        }

        /// <summary>
        /// Loads all brivo accounts associated with the current user.
        /// </summary>
        /// <returns>List of brivo ids.</returns>
        private static List<BrivoStructId> GetAllBrivoAccountIds()
        {
            GetLogger.RecordMessage("GetAllBrivoAccountIds: Fetching ", LogBase.MessageType.FunctionCalls);
            // list_accounts takes no account id, so the argument array holds only an empty array.
            return GetBrivoIds("list_accounts", GetRpcXmlRequestArgArray());
        }

        /// <summary>
        /// Loads all brivo custom field ids associated with the current account.
        /// </summary>
        /// <returns>List of brivo ids.</returns>
        private List<BrivoStructId> GetAllBrivoCustomFieldIds()
        {
            GetLogger.RecordMessage("GetAllBrivoCustomFieldIds: Fetching ", LogBase.MessageType.FunctionCalls);

            BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
            // Costs an extra round trip on each create or modify, plus a list_accounts call if the
            // account id is not cached yet.
            return GetBrivoIds("list_custom_field_definitions", GetRpcXmlRequestArgArray(accountBrivoId));
        }

        /// <summary>
        /// Gets the brivo card id for the given value.
        /// </summary>
        /// <param name="cardValue">Card value to search by.</param>
        /// <returns>Brivo id or empty string.</returns>
        private string GetBrivoCardId(string cardValue)
        {
            string brivoCardId = string.Empty;

            GetLogger.RecordMessage("GetBrivoCardId: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                // An empty card value returns at once without a Brivo call and without touching
                // ResultCode.
                if (string.IsNullOrEmpty(cardValue))
                {
                    GetLogger.RecordMessage("GetBrivoCardId: End ", LogBase.MessageType.FunctionCalls);
                    return string.Empty;
                }

                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());

                // Matches cards whose card_value equals the given value.
                StructCriteria criteriaHidstructId = new StructCriteria { Keyword = "card_value", Operator = "eq", Value = cardValue };

                object[] reqArgs = new object[] { criteriaHidstructId.BuildXmlRpcStructure() };

                // The criteria go as a nested array, so the request carries the account id
                // followed by an array of criteria structs.
                List<BrivoStructId> brivoIds = GetBrivoIds("list_cards", GetRpcXmlRequestArgArray(accountBrivoId, reqArgs));
                
                if (brivoIds.Count > 0)
                {
                    // When several cards match, only the first id is used.
                    brivoCardId = brivoIds[0].IdValue;
                }
                else
                {
                    // Set after GetBrivoIds, whose status check has already written ResultCode, so
                    // InvalidCardId is still in place when CreateUser or ModifyUser returns.
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidCardId;
                    GetLogger.RecordMessage("GetBrivoCardId: End ", LogBase.MessageType.FunctionCalls);
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoCardId ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoCardId: End ", LogBase.MessageType.FunctionCalls);

            return brivoCardId;
        }

        /// <summary>
        /// Determines if the given Brivo card id is already assigned to another user id.
        /// </summary>
        /// <param name="cardValue">Card value to test.</param>
        /// <returns>True if assigned, false otherwise.</returns>
        private bool IsBrivoCardIdAssigned(string cardValue)
        {
            bool isAssigned = false;

            GetLogger.RecordMessage("IsBrivoCardIdAssigned: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());

                StructCriteria criteriaHidstructId = new StructCriteria { Keyword = "card_value", Operator = "eq", Value = cardValue };

                // The second criterion limits the search to cards with no user; together the two
                // ask for an unassigned card with this value.
                StructCriteria criteriaUserId = new StructCriteria { Keyword = "user_id", Operator = "empty", Value = string.Empty };

                object[] reqArgs =
                 {
                     criteriaHidstructId.BuildXmlRpcStructure(),
                     criteriaUserId.BuildXmlRpcStructure()
                 };

                List<BrivoStructId> brivoIds = GetBrivoIds(
                    "list_cards", GetRpcXmlRequestArgArray(accountBrivoId, reqArgs));

                // No unassigned card with this value counts as assigned: one matching card that
                // already has a user yields zero results and true. A failed lookup also yields an
                // empty list and therefore true.
                isAssigned = brivoIds.Count < 1;

                if (isAssigned)
                {
                    // Written after the lookup so the status check inside GetBrivoIds does not
                    // replace it.
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnassignedCardId;
                    GetLogger.RecordMessage("IsBrivoCardIdAssigned: End ", LogBase.MessageType.FunctionCalls);
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("IsBrivoCardIdAssigned ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("IsBrivoCardIdAssigned: End ", LogBase.MessageType.FunctionCalls);

            return isAssigned;
        }

        /// <summary>
        /// Retrieves the first Brivo id in the list of API accounts associated with the current user.
        /// </summary>
        /// <returns>The first Brivo id if more than one else an empty string.</returns>
        private static string GetFirstBrivoAccountId()
        {
            // Stays empty when list_accounts fails or returns nothing; GetBrivoAccountId then
            // passes the empty id on and retries on its next call.
            string accountId = string.Empty;

            GetLogger.RecordMessage("retrieveAccountID: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                // Several accounts under the same login resolve to the first one in the returned
                // order.
                List<BrivoStructId> brivoIds = GetAllBrivoAccountIds();

                if (brivoIds.Count > 0)
                {
                    accountId = brivoIds[0].IdValue;
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("retrieveAccountID ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("retrieveAccountID: End ", LogBase.MessageType.FunctionCalls);

            return accountId;
        }

        /// <summary>
        /// Sends one request and turns the reply into a list of ids; any failure yields an empty
        /// list, so an empty result and an error differ only in the ResultCode left behind.
        /// </summary>
        private static List<BrivoStructId> GetBrivoIds(string reqMethod, object[] reqArgs)
        {
            List<BrivoStructId> brivoIds = new List<BrivoStructId>();

            GetLogger.RecordMessage("GetBrivoIds: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                string responseString = SendRpcXmlRequestToBrivo(reqMethod, reqArgs);
                brivoIds = GetBrivoIdsFromResponse(responseString);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoIds ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoIds: End ", LogBase.MessageType.FunctionCalls);
            return brivoIds;
        }

        /// <summary>
        /// Parses a reply whose value is an array of id structs into BrivoStructId objects, once
        /// the status check has accepted it.
        /// </summary>
        private static List<BrivoStructId> GetBrivoIdsFromResponse(string responseXml)
        {
            List<BrivoStructId> brivoIds = new List<BrivoStructId>();

            // A failed status check returns an empty list before any parsing.
            if (!ProcessXmlRequestResultStatus(responseXml))
            {
                return brivoIds;
            }

            GetLogger.RecordMessage("GetBrivoIdsFromResponse: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                StringReader responseReader = new StringReader(responseXml);
                XmlRpcSerializer respSerializer = new XmlRpcSerializer();
                XmlRpcResponse response = respSerializer.DeserializeResponse(responseReader, null);
                // The return value is read as an array and each element is cast to XmlRpcStruct;
                // if a cast fails partway, the ids read before it stay in the list.
                var responseData = ((object[])response.retVal);

                for (int i = 0; i < responseData.Count(); i++)
                {
                    BrivoStructId brivoId = new BrivoStructId();
                    brivoId.ReadFromXmlRpcStructure((XmlRpcStruct)responseData[i]);
                    brivoIds.Add(brivoId);
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoIdsFromResponse ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoIdsFromResponse: End ", LogBase.MessageType.FunctionCalls);

            return brivoIds;
        }
        
        /// <summary>
        /// Loads all user attributes for the given external user id.
        /// </summary>
        /// <param name="lobbyTrackVisitorId">External user id.</param>
        /// <returns>User struct containing user attributes.</returns>
        private StructUser GetBrivoUser(string lobbyTrackVisitorId)
        {
            // Starts as a new struct so every path returns an object, never null.
            StructUser userStruct = new StructUser();

            // An empty external id returns the new struct without any Brivo call.
            if (string.IsNullOrEmpty(lobbyTrackVisitorId))
            {
                return userStruct;
            }

            GetLogger.RecordMessage("GetBrivoUser: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                BrivoStructId accountBrivoId = new BrivoStructId("brivo_id", this.GetBrivoAccountId());
                BrivoStructId userExternalId = new BrivoStructId("external_id", lobbyTrackVisitorId);

                // retrieve_user looks the user up by external id within the current account.
                string responseString = SendRpcXmlRequestToBrivo("retrieve_user", GetRpcXmlRequestArgArray(accountBrivoId, userExternalId));
                userStruct = GetBrivoUserFromResponse(responseString);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoUser ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoUser: End ", LogBase.MessageType.FunctionCalls);

            return userStruct;
        }

        /// <summary>
        /// Loads user struct from response xml.
        /// </summary>
        /// <param name="responseXml">Xml from response.</param>
        /// <returns>User struct containing user attributes if found.</returns>
        private static StructUser GetBrivoUserFromResponse(string responseXml)
        {
            StructUser userStruct = new StructUser();

            // A reply that fails the status check returns the new struct unfilled.
            if (!ProcessXmlRequestResultStatus(responseXml))
            {
                return userStruct;
            }

            GetLogger.RecordMessage("GetBrivoUserFromResponse: Start ", LogBase.MessageType.FunctionCalls);

            if (string.IsNullOrEmpty(responseXml))
            {
                GetLogger.RecordMessage("GetBrivoUserFromResponse: empty response - End ", LogBase.MessageType.FunctionCalls);
                return userStruct;
            }
            
            try
            {
                XmlRpcStruct userReadStruct = GetXmlRpcStructFromResponse(responseXml);
                userStruct.ReadFromXmlRpcStructure(userReadStruct);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetBrivoUserFromResponse ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("GetBrivoUserFromResponse: End ", LogBase.MessageType.FunctionCalls);

            return userStruct;
        }

        /// <summary>
        /// Determines if the user struct is empty.
        /// </summary>
        /// <param name="user">User struct to test.</param>
        /// <returns>True if empty, false otherwise.</returns>
        private static bool IsUserStructBlank(StructUser user)
        {
            // Blank means the Brivo id carries no id type; CreateUser and ModifyUser use this to
            // choose between create_user and store_user.
            return user != null && string.IsNullOrEmpty(user.BrivoId.IdType);
        }

        /// <summary>
        /// Builds the parameter array for a call with no account argument: a single element that is
        /// itself an empty array.
        /// </summary>
        private static object[] GetRpcXmlRequestArgArray()
        {
            object[] objEmptyArgs = new object[0];
            return new object[] { objEmptyArgs };
        }

        /// <summary>
        /// Pairs one argument with a trailing empty array, giving two parameters, as list_groups
        /// and list_custom_field_definitions receive them.
        /// </summary>
        private static object[] GetRpcXmlRequestArgArray(object firstArg)
        {
            object[] objEmptyArgs = new object[0];
            return new object[] { firstArg, objEmptyArgs };
        }

        /// <summary>
        /// Two plain arguments, such as the account id and a user struct or external id, become the
        /// two parameters in order.
        /// </summary>
        private static object[] GetRpcXmlRequestArgArray(object firstArg, object secondArg)
        {
            return new[] { firstArg, secondArg };
        }

        /// <summary>
        /// Chosen when the second argument is typed object[]; that array stays nested as the single
        /// second parameter.
        /// </summary>
        private static object[] GetRpcXmlRequestArgArray(object firstArg, object[] secondArgs)
        {
            return new[] { firstArg, secondArgs };
        }

        /// <summary>
        /// Serializes the method and parameters as an XML-RPC request and posts it; any failure is
        /// logged and yields an empty string, which ProcessXmlRequestResultStatus maps to
        /// UnknownError.
        /// </summary>
        private static string SendRpcXmlRequestToBrivo(string reqMethod, object[] reqArgs)
        {
            string responseXml = string.Empty;

            try
            {
                HttpWebRequest webRespRequest = BuildBrivoXmlRpcRequest();

                // structure requested
                XmlRpcRequest req = new XmlRpcRequest { method = reqMethod, args = reqArgs };

                // serialize request and send
                XmlRpcSerializer serializer = new XmlRpcSerializer();
                MemoryStream serializeStream = new MemoryStream();
                serializer.SerializeRequest(serializeStream, req);
                // Rewinds the stream after writing; reading from the end would give an empty
                // request body.
                serializeStream.Position = 0;

                StreamReader srdr = new StreamReader(serializeStream, Encoding.UTF8);
                string requestString = srdr.ReadToEnd();

                responseXml = SendWebRequestToBrivo(webRespRequest, requestString);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("SendRpcXmlRequestToBrivo ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            return responseXml;
        }

        /// <summary>
        /// Sends the same request shape as the two-argument overload, with serializer indentation
        /// set to 2; callers pass the user struct that is also part of reqArgs.
        /// </summary>
        private static string SendRpcXmlRequestToBrivo(
            string reqMethod, object[] reqArgs, XmlRpcStruct structToSerialize)
        {
            string responseXml = string.Empty;

            try
            {
                HttpWebRequest webRespRequest = BuildBrivoXmlRpcRequest();

                // structure requested
                XmlRpcRequest req = new XmlRpcRequest { method = reqMethod, args = reqArgs };

                // serialize request and send
                XmlRpcSerializer serializer = new XmlRpcSerializer { Indentation = 2 };
                Stream structStream = Utils.SerializeToStream("Serialize.XmlRpcStruct", structToSerialize, Encoding.UTF8, MappingAction.Ignore);
                structStream.Close();
                Stream serializeStream = new MemoryStream();
                serializer.SerializeRequest(serializeStream, req);
                // Rewound for the same reason as in the other overload.
                serializeStream.Position = 0;

                StreamReader srdr = new StreamReader(serializeStream, Encoding.UTF8);
                string requestString = srdr.ReadToEnd();

                responseXml = SendWebRequestToBrivo(webRespRequest, requestString);
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("SendRpcXmlRequestToBrivo ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            return responseXml;
        }

        /// <summary>
        /// Creates a fresh POST request for each call; on failure it logs and returns null, and the
        /// null then makes SendWebRequestToBrivo fail and return an empty response.
        /// </summary>
        private static HttpWebRequest BuildBrivoXmlRpcRequest()
        {
            GetLogger.RecordMessage("BuildBrivoXmlRpcRequest: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                string response = "https://api.brivo.com/sso/xml-rpc";
                // The user name and password from the shared connection settings are added to the
                // address of every request.
                response += "?user=" + DriverManager.Instance.BrivoConnSettings.Username;
                response += "&pass=" + DriverManager.Instance.BrivoConnSettings.Password;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(response);

                request.Method = "POST"; // we'll be using POST de method for our request
                request.ContentType = "text/xml"; // The content-type must be text/xml for later on add this one...
                request.UserAgent = "Dalladex Access Manager";

                return request;
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("BuildBrivoXmlRpcRequest ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("BuildBrivoXmlRpcRequest: End ", LogBase.MessageType.FunctionCalls);
            return null;
        }

        /// <summary>
        /// Writes the request text as UTF-8 and reads the whole reply as a string; errors,
        /// including HTTP error statuses raised by GetResponse, are logged and give an empty
        /// string.
        /// </summary>
        private static string SendWebRequestToBrivo(WebRequest webRequest, string requestText)
        {
            string response = string.Empty;

            GetLogger.RecordMessage("SendWebRequestToBrivo: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                UTF8Encoding encoding = new UTF8Encoding();

                // translate string into array of bytes
                byte[] requestBytes = encoding.GetBytes(requestText);

                // ContentLength is the UTF-8 byte count, not the character count, and must be set
                // before the request stream is opened; a body containing "café" is 4 characters
                // but 5 bytes.
                webRequest.ContentLength = requestBytes.Length;

                // send xml request
                Stream stream = webRequest.GetRequestStream();
                stream.Write(requestBytes, 0, requestBytes.Length);
                stream.Close();

                // get xml response
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                Stream respStream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(respStream, Encoding.UTF8);
                response = reader.ReadToEnd();

                // Closing the response releases the connection so later requests are not held up.
                webResponse.Close();
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("SendWebRequestToBrivo ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("SendWebRequestToBrivo: End ", LogBase.MessageType.FunctionCalls);

            return response;
        }

        /// <summary>
        /// Parses a reply whose value is a single struct; a reply that fails the status check
        /// returns an empty struct.
        /// </summary>
        private static XmlRpcStruct GetXmlRpcStructFromResponse(string responseXml)
        {
            XmlRpcResponse responseStruct = new XmlRpcResponse();
            XmlRpcStruct structData = new XmlRpcStruct();

            if (!ProcessXmlRequestResultStatus(responseXml))
            {
                return structData;
            }

            GetLogger.RecordMessage("GetXmlRpcStructFromResponse: Start ", LogBase.MessageType.FunctionCalls);

            try
            {
                // parse data into a struct
                StringReader responseReader = new StringReader(responseXml);
                XmlRpcSerializer respSerializer = new XmlRpcSerializer();
                // Passing XmlRpcStruct tells the serializer which type to read the return value
                // as.
                responseStruct = (XmlRpcResponse)respSerializer.DeserializeResponse(responseReader, typeof(XmlRpcStruct));
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetXmlRpcStructFromResponse ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            if (responseStruct != null)
            {
                structData = (XmlRpcStruct)responseStruct.retVal;
            }

            GetLogger.RecordMessage("GetXmlRpcStructFromResponse: End ", LogBase.MessageType.FunctionCalls);

            return structData;
        }

        /// <summary>
        /// Decides whether a reply counts as success and writes ResultCode to match, so each call
        /// replaces the previous code. Empty replies give UnknownError; a string value succeeds
        /// only if it equals "success" in any case; a fault gives UnknownError and may record the
        /// fault message.
        /// </summary>
        private static bool ProcessXmlRequestResultStatus(string responseXml)
        {
            bool retVal = false;

            if (string.IsNullOrEmpty(responseXml))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                return false;
            }

            GetLogger.RecordMessage("ProcessXmlRequestResultStatus: Start ", LogBase.MessageType.FunctionCalls);

            StringReader responseReader = new StringReader(responseXml);
            XmlRpcSerializer respSerializer = new XmlRpcSerializer();
            
            try
            {
                XmlRpcResponse responseStruct = (XmlRpcResponse)respSerializer.DeserializeResponse(responseReader, null);
                string responseStatus = (string)(responseStruct.retVal);
                // The comparison ignores case, so "Success" and "SUCCESS" both pass; any other
                // string, such as "failure", gives false.
                retVal = responseStatus.ToLower() == "success";
            }
            catch (XmlRpcFaultException ex)
            {
                // Fault code 0 with an empty fault string is neither logged nor recorded, leaving
                // ErrorMessage as it was; a positive code or a non-empty text records the message.
                // Either way the result stays false.
                if (ex.FaultCode > 0 || ex.FaultString.Length > 0)
                {
                    GetLogger.RecordMessage("ProcessXmlRequestResultStatus", LogBase.MessageType.Warning);
                    GetLogger.RecordMessage(ex.ToString(), LogBase.MessageType.Warning);
                    DriverManager.Instance.CommandResult.ErrorMessage = ex.Message;
                }
            }
            catch
            {
                GetLogger.RecordMessage("ProcessXmlRequestResultStatus: End ", LogBase.MessageType.FunctionCalls);
                // List and struct replies reach this catch because their value cannot be cast to a
                // string; treating them as success is what lets the list and retrieve calls
                // through to their parsers.
                retVal = true;
            }

            GetLogger.RecordMessage("ProcessXmlRequestResultStatus: End ", LogBase.MessageType.FunctionCalls);

            // Written on every non-empty reply, so the most recent status check decides ResultCode
            // unless a caller sets a code afterwards.
            DriverManager.Instance.CommandResult.ResultCode = retVal
                                                                  ? AcsCommandResultCodes.Success
                                                                  : AcsCommandResultCodes.UnknownError;
            return retVal;
        }

        #endregion
    }
}
