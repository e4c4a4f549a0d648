/*
 * Creates, replaces and removes person and badge records on a remote WMI namespace through
 * System.Management, handling one command per call. ExecuteCommand is the entry point: it seeds
 * blank card-number and record-id column updates, then dispatches to AddVisitor or DeleteVisitor,
 * which call IsLenelCardNumberAvailable, AssignCardToVisitor, DeleteCard and the id lookups. Every
 * WMI call goes through the GetScope property, which logs in when the scope is missing or
 * disconnected. Outcomes are written into the shared DriverManager.Instance.CommandResult
 * (ResultCode and DbColumnUpdates) rather than returned, so the order of writes to that object
 * decides what the caller finally sees.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Dalladex.AccessConnector.Base;

namespace Dalladex.LenelConnector
{
    class Driver
    {
        /// <summary>
        /// Starts as an unconnected default scope, so the first GetScope access finds IsConnected
        /// false and calls Login, which replaces it with a scope for the configured server.
        /// </summary>
        private ManagementScope _scope = new ManagementScope();

        /// <summary>
        /// Reconnects on demand before each use. On login failure it records the code through
        /// SetResultException and returns null, and every caller uses it inside its own try block.
        /// </summary>
        private ManagementScope GetScope
        {
            get 
            {
                if (this._scope == null || !this._scope.IsConnected)
                {
                    AcsCommandResultCodes commandResultCodes = this.Login();
                    if (commandResultCodes != AcsCommandResultCodes.Success)
                    {
                        SetResultException(commandResultCodes, null);
                        return null;
                    }
                }
                return this._scope;
            }
        }

        private static Logger GetLogger
        {
            get
            {
                return DriverManager.Instance.GetLogger;
            }
        }

        /// <summary>
        /// Builds the namespace path from the configured server name, so a server "acs01" gives
        /// \\acs01\root\OnGuard. Username and password are set only when current-user credentials
        /// are turned off. The catch clauses run from most to least specific, mapping failures to
        /// three distinct result codes. _scope is assigned before Connect, so a failed Connect
        /// leaves an unconnected scope that the next GetScope access tries again.
        /// </summary>
        public AcsCommandResultCodes Login()
        {
            try
            {
                ConnectionOptions connectionOptions = new ConnectionOptions();
                if (!DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials)
                {
                    connectionOptions.Username = DriverManager.Instance.Settings.ConnectionSettings.Username;
                    connectionOptions.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
                }
                this._scope = new ManagementScope("\\\\" + DriverManager.Instance.Settings.ConnectionSettings.ServerName + "\\root\\OnGuard", connectionOptions);
                this._scope.Connect();
            }
            catch (UnauthorizedAccessException)
            {
                GetLogger.RecordMessage("DataManager::Login Failed - Unauthorized", LogBase.MessageType.Error);
                return AcsCommandResultCodes.CONNECTION_UNAUTHORIZED;
            }
            catch (COMException ex)
            {
                GetLogger.RecordMessage("DataManager::Login Failed - COM Exception", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
                return AcsCommandResultCodes.CONNECTION_COMEXCEPTION;
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("DataManager::Login Failed", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
                return AcsCommandResultCodes.CONNECTION_ERROR;
            }
            GetLogger.RecordMessage("DataManager::Login ", LogBase.MessageType.Information);
            return AcsCommandResultCodes.Success;
        }

        /// <summary>
        /// Returns the NAME of every access level, skipping rows whose NAME is null but keeping
        /// empty ones. Failures are logged and not rethrown, so the returned list does not signal
        /// them.
        /// </summary>
        public System.Collections.Generic.List<string> GetLenelAccessLevels()
        {
            System.Collections.Generic.List<string> accessLevels = new System.Collections.Generic.List<string>();
            GetLogger.RecordMessage("GetLenelAccessLevels: Start ", LogBase.MessageType.Verbose);
            try
            {
                ObjectQuery objectQuery = new ObjectQuery("SELECT * FROM Lnl_AccessLevel");
                accessLevels.AddRange(new ManagementObjectSearcher(this.GetScope, objectQuery).Get().Cast<ManagementObject>().Where<ManagementObject>(queryObject => queryObject["NAME"] != null).Select<ManagementObject, string>(queryObject => queryObject["NAME"].ToString()));
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetLenelAccessLevels ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }
            GetLogger.RecordMessage("GetLenelAccessLevels: End ", LogBase.MessageType.Verbose);
            return accessLevels;
        }

        /// <summary>
        /// Unlike GetLenelAccessLevels, this also drops badge types whose Name is an empty string.
        /// </summary>
        public System.Collections.Generic.List<string> GetLenelCardTypes()
        {
            System.Collections.Generic.List<string> cardTypes = new System.Collections.Generic.List<string>();
            GetLogger.RecordMessage("GetLenelCardTypes: Start ", LogBase.MessageType.Verbose);
            try
            {
                ObjectQuery objectQuery = new ObjectQuery("SELECT * FROM Lnl_BadgeType");
                cardTypes.AddRange(new ManagementObjectSearcher(this.GetScope, objectQuery).Get().Cast<ManagementBaseObject>().Where<ManagementBaseObject>(queryObject => queryObject["Name"] != null).Where<ManagementBaseObject>(queryObject => !string.IsNullOrEmpty(queryObject["Name"].ToString())).Select<ManagementBaseObject, string>(queryObject => queryObject["Name"].ToString()));
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("GetLenelCardTypes ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }
            GetLogger.RecordMessage("GetLenelCardTypes: End ", LogBase.MessageType.Verbose);
            return cardTypes;
        }

        /// <summary>
        /// Reads all badge types and filters them in memory by an exact, case-sensitive Name match,
        /// then compares the first match's BadgeTypeClass text with "2". No match gives false; a
        /// null BadgeTypeClass throws on ToString and is caught, which also gives false. The
        /// finally block logs the end on every path, including the early return.
        /// </summary>
        public bool IsVisitorClass(string badgeType)
        {
            System.Collections.Generic.List<string> badgeTypeClasses = new System.Collections.Generic.List<string>();
            GetLogger.RecordMessage("IsVisitorClass: Start ", LogBase.MessageType.Verbose);
            try
            {
                ObjectQuery objectQuery = new ObjectQuery("SELECT * FROM Lnl_BadgeType");
                badgeTypeClasses.AddRange(new ManagementObjectSearcher(this.GetScope, objectQuery).Get().Cast<ManagementObject>().Where<ManagementObject>(queryObject => queryObject["Name"] != null && queryObject["Name"].ToString() == badgeType).Select<ManagementObject, string>(queryObject => queryObject["BadgeTypeClass"].ToString()));
                if (badgeTypeClasses.Count < 1)
                    return false;
                return badgeTypeClasses[0] == "2";
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("IsVisitorClass ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }
            finally
            {
                GetLogger.RecordMessage("IsVisitorClass: End ", LogBase.MessageType.Verbose);
            }
            return false;
        }

        /// <summary>
        /// A null record or NoCommand returns without touching CommandResult. Exceptions are only
        /// logged here; ResultCode is whatever the called method last set.
        /// </summary>
        public void ExecuteCommand(LenelFieldMappings dataToTransfer, AcsCommands command)
        {

            GetLogger.RecordMessage("AccessControlLenel::ExecuteCommand: Start ", LogBase.MessageType.Verbose);

            try
            {
                if (dataToTransfer == null || command == AcsCommands.NoCommand)
                    return;

                GetLogger.RecordMessage("ExecuteCommand::Command: " + command, LogBase.MessageType.Information);

                if (command == AcsCommands.GetBadgeIdColumnName)
                    Driver.GetBadgeIdColumnName();
                else
                {
                    // Seeds blank values under the configured card-number and record-id column
                    // names before dispatch, so blank entries for those columns are present even
                    // when the command stops early.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");

                    switch (command)
                    {
                        case AcsCommands.Add:
                            this.AddVisitor(dataToTransfer);
                            break;

                        case AcsCommands.Delete:
                        case AcsCommands.DeleteEnd:
                            this.DeleteVisitor(dataToTransfer);
                            break;

                        // An update deletes the person and badge, then creates them again from the
                        // same data; AddVisitor reads a new ID from the created object, and its
                        // ResultCode overwrites the one set by the delete.
                        case AcsCommands.Update:
                            this.DeleteVisitor(dataToTransfer);
                            this.AddVisitor(dataToTransfer);
                            break;

                        case AcsCommands.GetBadgeIdColumnName:
                            Driver.GetBadgeIdColumnName();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("ExecuteCommand ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("AccessControlLenel::ExecuteCommand: End ", LogBase.MessageType.Verbose);
        }

        /// <summary>
        /// Reports the configured card-number column name in ResultText with Success; the catch
        /// covers a failure while reading the settings.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                LenelFieldMappings fieldMappings = DriverManager.Instance.Settings.FieldMappings;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.CardNumber;
            }
            catch (Exception)
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.ErrorGettingCardNumberColumnName;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        /// <summary>
        /// Checks the card is free, creates the person, reads back its server-assigned ID, records
        /// it, then assigns the badge. If the badge step fails, the person is deleted again and
        /// UnknownError is reported.
        /// </summary>
        private void AddVisitor(LenelFieldMappings dataToTransfer)
        {
            GetLogger.RecordMessage("AddVisitor: Start ", LogBase.MessageType.Verbose);

            try
            {
                // IsLenelCardNumberAvailable sets its own ResultCode whenever it returns false.
                if (!this.IsLenelCardNumberAvailable(dataToTransfer))
                    return;

                ManagementClass managementClass;

                // The class is chosen from this record's LenelCardType; DeleteVisitor makes the
                // same choice, so a record is deleted from the class it was created in.
                if (this.IsVisitorClass(dataToTransfer.LenelCardType))
                    managementClass = new ManagementClass(this.GetScope, new ManagementPath("Lnl_Visitor"), null);
                else
                    managementClass = new ManagementClass(this.GetScope, new ManagementPath("Lnl_Cardholder"), null);

                ManagementObject managementObject = managementClass.CreateInstance();

                if (managementObject == null)
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return;
                }

                managementObject["FIRSTNAME"] = dataToTransfer.FirstName;
                managementObject["MIDNAME"] = dataToTransfer.MiddleName;
                managementObject["LASTNAME"] = dataToTransfer.LastName;
                managementObject["SSNO"] = dataToTransfer.SocialSecurityNumber;

                // Put stores the object and returns its path; binding a new ManagementObject to
                // that path fetches the stored object, from which the ID is read.
                ManagementPath managementPath = managementObject.Put();

                managementObject = new ManagementObject(this.GetScope, managementPath, null);
                dataToTransfer.LenelRecordId = managementObject["ID"].ToString();

                if (string.IsNullOrEmpty(dataToTransfer.LenelRecordId) || string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LenelRecordId))
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return;
                }

                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, dataToTransfer.LenelRecordId);

                // Rollback order matters: Clear drops the record-id entry added just above along
                // with the seeded blanks, the blanks are added again, and ResultCode is set to
                // UnknownError only after DeleteVisitor, whose normal path sets Success.
                if (!this.AssignCardToVisitor(dataToTransfer))
                {
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");

                    this.DeleteVisitor(dataToTransfer);
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    return;
                }
            }
            catch (Exception ex)
            {
                SetResultException(AcsCommandResultCodes.UnknownError, ex);
                return;
            }

            // Reached only when no early return or exception occurred.
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            GetLogger.RecordMessage("AddVisitor: End ", LogBase.MessageType.Verbose);
        }

        /// <summary>
        /// Returns false on every failure after setting a result code, leaving cleanup to
        /// AddVisitor.
        /// </summary>
        private bool AssignCardToVisitor(LenelFieldMappings dataToTransfer)
        {
            try
            {
                GetLogger.RecordMessage("AssignCardToVisitor: Start ", LogBase.MessageType.Verbose);
                string cardNumber = dataToTransfer.CardNumber;

                if (string.IsNullOrEmpty(cardNumber))
                {
                    SetResultException(AcsCommandResultCodes.CardNumberIsEmpty, null);
                    return false;
                }

                // Removes any existing badge with this number first, so the new badge can take
                // that ID; IsLenelCardNumberAvailable has already refused badges that have STATUS
                // "1" and belong to another person.
                if (!this.DeleteCard(cardNumber))
                {
                    GetLogger.RecordMessage("AssignCardToVisitor: End ", LogBase.MessageType.Verbose);
                    return false;
                }

                // The badge type comes from the global settings, not from the record's
                // LenelCardType. The badge type is required, while the access level below is
                // optional.
                string badgeTypeId = this.GetLenelCardTypeId();

                if (string.IsNullOrEmpty(badgeTypeId))
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return false;
                }

                string accessLevelId = this.GetLenelAccessLevelId();
                ManagementClass managementClass = new ManagementClass(this.GetScope, new ManagementPath("Lnl_Badge"), null);

                ManagementObject managementObject = managementClass.CreateInstance();

                if (managementObject == null)
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return false;
                }

                managementObject["ID"] = dataToTransfer.CardNumber;
                managementObject["PERSONID"] = dataToTransfer.LenelRecordId;
                managementObject["TYPE"] = badgeTypeId;
                // "1" is the same STATUS value that IsLenelCardNumberAvailable treats as blocking
                // reuse of the number.
                managementObject["STATUS"] = "1";

                // Optional fields are set only when present. Dates are parsed with
                // Convert.ToDateTime under the current culture and converted to DMTF strings;
                // unparsable text throws and ends in UnknownError.
                if (!string.IsNullOrEmpty(dataToTransfer.Pin))
                    managementObject["PIN"] = dataToTransfer.Pin;
                if (!string.IsNullOrEmpty(dataToTransfer.EnableDate))
                    managementObject["ACTIVATE"] = ManagementDateTimeConverter.ToDmtfDateTime(Convert.ToDateTime(dataToTransfer.EnableDate));
                if (!string.IsNullOrEmpty(dataToTransfer.ExpirationDate))
                    managementObject["DEACTIVATE"] = ManagementDateTimeConverter.ToDmtfDateTime(Convert.ToDateTime(dataToTransfer.ExpirationDate));

                ManagementPath managementPath = managementObject.Put();

                managementObject = new ManagementObject(this.GetScope, managementPath, null);
                // The stored ID is written back into the record, so later steps and the column
                // update use the value the server kept.
                dataToTransfer.CardNumber = managementObject["ID"].ToString();

                if (string.IsNullOrEmpty(dataToTransfer.CardNumber) || string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.CardNumber))
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return false;
                }

                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);

                // The card-number update is already recorded at this point; if the access-level
                // call throws (for example, Convert.ToInt32 on a non-numeric id), false is
                // returned and AddVisitor's rollback clears it.
                if (!string.IsNullOrEmpty(accessLevelId))
                {
                    ManagementBaseObject methodParameters = managementObject.GetMethodParameters("AssignAccessLevel");
                    methodParameters.Properties["LevelIn"].Value = new int[1]
                    {
            Convert.ToInt32(accessLevelId)
                    };
                    managementObject.InvokeMethod("AssignAccessLevel", methodParameters, null);
                }
            }
            catch (Exception ex)
            {
                SetResultException(AcsCommandResultCodes.UnknownError, ex);
                return false;
            }
            GetLogger.RecordMessage("AssignCardToVisitor: End ", LogBase.MessageType.Verbose);
            return true;
        }

        /// <summary>
        /// Uses the first matching row only; a null ID on that row, an unset card type or any
        /// exception all yield an empty string, which AssignCardToVisitor treats as an error.
        /// </summary>
        private string GetLenelCardTypeId()
        {
            string cardTypeId = string.Empty;

            try
            {
                string lenelCardType = DriverManager.Instance.Settings.FieldMappings.LenelCardType;

                if (string.IsNullOrEmpty(lenelCardType))
                    return cardTypeId;

                // Quotes are escaped because the name is placed inside a quoted WQL literal, so
                // Staff's becomes 'Staff\'s'.
                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_BadgeType WHERE Name = '" + EscapeWqlString(lenelCardType) + "'");

                foreach (ManagementBaseObject baseObj in new ManagementObjectSearcher(this.GetScope, query).Get())
                {
                    if (baseObj["ID"] == null)
                        break;

                    cardTypeId = baseObj["ID"].ToString();
                    break;
                }
            }
            catch
            {
                return cardTypeId;
            }

            return cardTypeId;
        }

        /// <summary>
        /// Mirrors GetLenelCardTypeId; an empty result here just skips access-level assignment.
        /// </summary>
        private string GetLenelAccessLevelId()
        {
            string accessLevelId = string.Empty;

            try
            {
                string lenelAccessLevel = DriverManager.Instance.Settings.FieldMappings.LenelAccessLevel;

                if (string.IsNullOrEmpty(lenelAccessLevel))
                    return accessLevelId;

                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_AccessLevel WHERE NAME = '" + EscapeWqlString(lenelAccessLevel) + "'");

                foreach (ManagementBaseObject baseObj in new ManagementObjectSearcher(this.GetScope, query).Get())
                {
                    if (baseObj["ID"] == null)
                        break;

                    accessLevelId = baseObj["ID"].ToString();
                    break;
                }
            }
            catch
            {
                return accessLevelId;
            }

            return accessLevelId;
        }

        /// <summary>
        /// Deletes every badge with this ID and returns true even when none exists.
        /// </summary>
        private bool DeleteCard(string cardNumber)
        {
            try
            {
                GetLogger.RecordMessage("DeleteCard: Start ", LogBase.MessageType.Verbose);

                if (string.IsNullOrEmpty(cardNumber))
                {
                    SetResultException(AcsCommandResultCodes.CardNumberIsEmpty, null);
                    return false;
                }

                // The number is placed unquoted in the WQL text, so only values that parse as a
                // long are allowed through.
                if (!IsWqlInteger(cardNumber))
                {
                    SetResultException(AcsCommandResultCodes.UnknownError, null);
                    return false;
                }

                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_Badge WHERE ID = " + cardNumber);

                foreach (ManagementObject badgeObj in new ManagementObjectSearcher(this.GetScope, query).Get())
                    badgeObj.Delete();
            }
            catch (Exception ex)
            {
                SetResultException(AcsCommandResultCodes.UnknownError, ex);
                return false;
            }

            GetLogger.RecordMessage("DeleteCard: End ", LogBase.MessageType.Verbose);
            return true;
        }

        /// <summary>
        /// Removes the badge, then the person by record ID. A record id that is empty or not an
        /// integer quietly skips the person delete.
        /// </summary>
        private void DeleteVisitor(LenelFieldMappings lenelFieldMappings)
        {
            GetLogger.RecordMessage("DeleteVisitor: Start ", LogBase.MessageType.Verbose);

            try
            {
                try
                {
                    // The return value is ignored; a failure code DeleteCard sets is overwritten
                    // by Success below unless an exception follows.
                    this.DeleteCard(lenelFieldMappings.CardNumber);

                    if (!string.IsNullOrEmpty(lenelFieldMappings.LenelRecordId) && IsWqlInteger(lenelFieldMappings.LenelRecordId))
                    {
                        ObjectQuery query;

                        if (this.IsVisitorClass(lenelFieldMappings.LenelCardType))
                        {
                            query = new ObjectQuery("SELECT * FROM Lnl_Visitor WHERE ID = " + lenelFieldMappings.LenelRecordId);
                        }
                        else
                            query = new ObjectQuery("SELECT * FROM Lnl_Cardholder WHERE ID = " + lenelFieldMappings.LenelRecordId);

                        foreach (ManagementObject personObj in new ManagementObjectSearcher(this.GetScope, query).Get())
                            personObj.Delete();
                    }
                }
                catch (Exception ex)
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    GetLogger.RecordMessage("DeleteVisitor ", LogBase.MessageType.Error);
                    GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
                    return;
                }
            }
            finally
            {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");
            }

            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            GetLogger.RecordMessage("DeleteVisitor: End ", LogBase.MessageType.Verbose);
        }

        /// <summary>
        /// Returns true when no badge has this number, when STATUS or PERSONID is null, when STATUS
        /// is not "1", or when the badge already belongs to this record. With a badge whose STATUS
        /// is "1" and PERSONID is "57", a record ID of "57" passes, while "60" sets
        /// CardNumberInUse. If several badges match, only the last one returned is checked.
        /// </summary>
        private bool IsLenelCardNumberAvailable(LenelFieldMappings dataToTransfer)
        {
            GetLogger.RecordMessage("IsLenelCardIdAvailable: Start ", LogBase.MessageType.Verbose);

            try
            {
                string cardNumber = dataToTransfer.CardNumber;

                if (string.IsNullOrEmpty(cardNumber))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.CardNumberIsEmpty;
                    return false;
                }

                // A non-integer number is reported as CardNumberIsEmpty, the same code used for an
                // empty one.
                if (!IsWqlInteger(cardNumber))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.CardNumberIsEmpty;
                    return false;
                }

                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_Badge WHERE ID = " + cardNumber);
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(this.GetScope, query);

                ManagementObject managementObject = null;

                foreach (ManagementObject badgeObj in managementObjectSearcher.Get())
                    managementObject = badgeObj;

                if (managementObject == null || managementObject["STATUS"] == null || managementObject["PERSONID"] == null)
                    return true;
                if (managementObject["STATUS"].ToString() != "1")
                    return true;
                if (managementObject["PERSONID"].ToString() == dataToTransfer.LenelRecordId)
                    return true;

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.CardNumberInUse;
                return false;
            }
            catch (Exception ex)
            {
                GetLogger.RecordMessage("IsLenelCardIdAvailable ", LogBase.MessageType.Error);
                GetLogger.RecordMessage(ex, LogBase.MessageType.Error);
            }

            GetLogger.RecordMessage("IsLenelCardIdAvailable: End ", LogBase.MessageType.Verbose);
            // Reached only after an exception, which is likewise reported as CardNumberIsEmpty.
            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.CardNumberIsEmpty;

            return false;
        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign within long range,
        /// so " -12 " passes, while "12a" or a 20-digit value fails.
        /// </summary>
        private static bool IsWqlInteger(string value)
        {
            long number;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
        /// are not doubled again: a'b\c becomes a\'b\\c. Callers check for null or empty first.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Stack frame 1 is the caller, whose method name prefixes the log line. Each call
        /// overwrites ResultCode, so the last call wins.
        /// </summary>
        private static void SetResultException(AcsCommandResultCodes resultCode, Exception exception)
        {
            string name = new StackTrace().GetFrame(1).GetMethod().Name;
            DriverManager.Instance.CommandResult.ResultCode = resultCode;
            GetLogger.RecordMessage(name + " ", LogBase.MessageType.Error);

            if (exception != null)
                GetLogger.RecordMessage(exception, LogBase.MessageType.Error);
        }
    }
}
