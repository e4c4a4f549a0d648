/*
 * Connects to the OnGuard WMI namespace on a configured server and carries out visitor commands
 * there: it creates or deletes person records (Lnl_Visitor or Lnl_Cardholder), issues and removes
 * badges, and reads badge types and access levels. Every operation reports through the shared
 * DriverManager.Instance.CommandResult, setting ResultCode and queuing DbColumnUpdates, and most
 * methods write only there instead of returning a status. ExecuteCommand is the entry point: it
 * clears both mapped columns and then dispatches. AddVisitor checks the card number, creates the
 * person, re-reads its ID and then assigns the badge. If that fails it calls DeleteVisitor to roll
 * the person back. All queries go through GetScope, which logs in again whenever the cached scope
 * is not connected.
 */
using System;
using Dalladex.AccessControl.Base;
using SyneRa.Exceptions;
using SyneRa.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Diagnostics;

namespace Dalladex.AccessControl.Lenel
{
    internal class Driver {
        /// <summary>
        /// Starts as an unconnected scope, so the first GetScope access always goes through Login.
        /// </summary>
        private ManagementScope _scope = new ManagementScope();

        /// <summary>
        /// Reconnects lazily. It returns null when login fails, and every query built on it then
        /// throws, which the callers' catch blocks turn into an UnknownError or empty result.
        /// </summary>
        private ManagementScope GetScope { get {

                // A scope that Connect has already opened is reused, so only the first query or a
                // dropped connection pays for a login.
                if (_scope != null && _scope.IsConnected)
                {
                    return _scope;
                }

                var loginResult = Login();
                if (loginResult != AcsCommandResultCodes.Success)
                {
                    SetResultException(loginResult, null);
                    return null;
                }

                return _scope;
            } }

        /// <summary>
        /// Replaces _scope with a new scope built from the current settings and connects it. When
        /// HandleException does not rethrow, each exception type maps to one result code.
        /// </summary>
        public AcsCommandResultCodes Login()
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var conOptions = new ConnectionOptions();

                    // With current-user credentials chosen, Username and Password stay unset, and
                    // WMI connects as the calling process's identity.
                    if (!DriverManager.Instance.Settings.ConnectionSettings.UseCurrentUsersCredentials)
                    {
                        conOptions.Username = DriverManager.Instance.Settings.ConnectionSettings.Username;
                        conOptions.Password = DriverManager.Instance.Settings.ConnectionSettings.Password;
                    }

                    // For a server named "srv1" the path becomes \\srv1\root\OnGuard.
                    _scope = new ManagementScope("\\\\" + DriverManager.Instance.Settings.ConnectionSettings.ServerName + "\\root\\OnGuard", conOptions);
                    _scope.Connect();
                }
                catch (UnauthorizedAccessException u)
                {
                    if (u.HandleException())
                    {
                        throw;
                    }

                    return AcsCommandResultCodes.Unauthorized;
                }
                catch (System.Runtime.InteropServices.COMException c)
                {
                    if (c.HandleException())
                    {
                        throw;
                    }

                    // A COMException here is reported as ConnectionTimeout, because an unreachable server
                    // typically surfaces as RPC or COM errors.
                    return AcsCommandResultCodes.ConnectionTimeout;
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    return AcsCommandResultCodes.UnknownError;
                }

                return AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// Lists the NAME of every Lnl_AccessLevel entry and skips entries with no name. A
        /// swallowed exception returns whatever the list holds, which is empty if the query failed
        /// before yielding.
        /// </summary>
        public List<string> GetLenelAccessLevels()
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var result = new List<string>();

                try
                {
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_AccessLevel");
                    var searcher = new ManagementObjectSearcher(GetScope, query);
                    result.AddRange(searcher.Get().Cast<ManagementObject>().Where(queryObject => queryObject["NAME"] != null).Select(queryObject => queryObject["NAME"].ToString()));
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Lists badge type names the same way, but also drops names that are empty after ToString.
        /// </summary>
        public List<string> GetLenelCardTypes()
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var result = new List<string>();

                try
                {
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_BadgeType");
                    var searcher = new ManagementObjectSearcher(GetScope, query);
                    result.AddRange(searcher.Get().Cast<ManagementBaseObject>().Where(queryObject => queryObject["Name"] != null).Where(queryObject => !string.IsNullOrEmpty(queryObject["Name"].ToString())).Select(queryObject => queryObject["Name"].ToString()));
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Looks up badge types whose Name equals badgeType exactly (ordinal, case-sensitive) and
        /// reads BadgeTypeClass of the first match. Only the string "2" gives true. No match, or
        /// any swallowed exception such as a null BadgeTypeClass, gives false.
        /// </summary>
        public bool IsVisitorClass(string badgeType)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var result = new List<string>();

                try
                {
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_BadgeType");
                    var searcher = new ManagementObjectSearcher(GetScope, query);
                    result.AddRange(searcher.Get().Cast<ManagementObject>().Where(queryObject => queryObject["Name"] != null && queryObject["Name"].ToString() == badgeType).Select(queryObject => queryObject["BadgeTypeClass"].ToString()));

                    if (result.Count < 1)
                    {
                        return false;
                    }

                    return result[0] == "2" ? true : false;
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    return false;
                }
            }
        }
        
        /// <summary>
        /// A null mapping or an Unknown command returns at once and leaves CommandResult untouched.
        /// A swallowed exception also returns, keeping whatever result code was set before it.
        /// </summary>
        public void ExecuteCommand(LenelFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    if (dataToTransfer == null || command == AcsCommands.Unknown)
                    {
                        return;
                    }

                    DalladexFileLogger.Instance().Write("ExecuteCommand::Command: " + command);

                    // GetBadgeIdColumnName is answered before the blank column entries below are
                    // queued, so this command reports no column updates.
                    if (command == AcsCommands.GetBadgeIdColumnName)
                    {
                        GetBadgeIdColumnName();
                        return;
                    }

                    // Both mapped columns get a blank entry before any visitor command runs;
                    // AddVisitor and AssignCardToVisitor queue their real values after these.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");

                    switch (command)
                    {
                        case AcsCommands.AddVisitor:
                            AddVisitor(dataToTransfer);
                            break;
                        case AcsCommands.DeactivateVisitor:
                        case AcsCommands.DeleteVisitor:
                            DeleteVisitor(dataToTransfer);
                            break;
                        // Modify is a delete followed by a fresh add, so the person and badge get
                        // new server IDs. The final result code is AddVisitor's, because
                        // DeleteVisitor's Success is overwritten.
                        case AcsCommands.ModifyVisitor:
                            DeleteVisitor(dataToTransfer);
                            AddVisitor(dataToTransfer);
                            break;
                        case AcsCommands.GetBadgeIdColumnName:
                            GetBadgeIdColumnName();
                            break;
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Returns the name of the database column that holds the card number, passed in
        /// ResultText, rather than a value from OnGuard.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                var fieldMappings = DriverManager.Instance.Settings.FieldMappings;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.CardNumber;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                {
                    throw;
                }

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        private void AddVisitor(LenelFieldMappings dataToTransfer)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Returning here leaves the result code set by the check, such as
                    // BadgeIdInUse or InvalidBadgeId, and creates no person record.
                    if (!IsLenelCardNumberAvailable(dataToTransfer))
                    {
                        return;
                    }

                    // The visitor or cardholder class chosen here must match the one DeleteVisitor
                    // later picks from the same card type. Otherwise the delete query looks in the
                    // wrong class.
                    // The badge type is the one chosen in the setup window (the settings'
                    // mapping); the record values carry none.
                    var mngClass = IsVisitorClass(DriverManager.Instance.Settings.FieldMappings.LenelCardType) ? new ManagementClass(GetScope, new ManagementPath("Lnl_Visitor"), null) : new ManagementClass(GetScope, new ManagementPath("Lnl_Cardholder"), null);
                    // CreateInstance only builds a local object. Nothing exists on the server
                    // until Put below.
                    var mngObject = mngClass.CreateInstance();

                    if (mngObject == null)
                    {
                        SetResultException(AcsCommandResultCodes.UnknownError, null);
                        return;
                    }

                    mngObject["FIRSTNAME"] = dataToTransfer.FirstName;
                    mngObject["MIDNAME"] = dataToTransfer.MiddleName;
                    mngObject["LASTNAME"] = dataToTransfer.LastName;
                    mngObject["SSNO"] = dataToTransfer.SocialSecurityNumber;

                    // Put returns the path of the stored instance, and re-opening it from that
                    // path lets the server-assigned ID be read back.
                    var mngPath = mngObject.Put();
                    mngObject = new ManagementObject(GetScope, mngPath, null);

                    dataToTransfer.LenelRecordId = mngObject["ID"].ToString();

                    if (string.IsNullOrEmpty(dataToTransfer.LenelRecordId) || string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.LenelRecordId))
                    {
                        SetResultException(AcsCommandResultCodes.UnknownError, null);
                        return;
                    }

                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, dataToTransfer.LenelRecordId);

                    // If the badge cannot be assigned, the new person is rolled back so that no
                    // record without a badge is left behind. DeleteVisitor overrides the result
                    // code, so UnknownError is set again afterwards.
                    if (!AssignCardToVisitor(dataToTransfer))
                    {
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                        DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");

                        DeleteVisitor(dataToTransfer);

                        DriverManager.Instance.CommandResult.ResultCode= AcsCommandResultCodes.UnknownError;
                        return;
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    SetResultException(AcsCommandResultCodes.UnknownError, e);
                    return;
                }

                // Reached only when the badge was assigned, so Success here means both person and
                // badge exist.
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// Issues the badge for dataToTransfer.CardNumber to the person in LenelRecordId, so
        /// AddVisitor must have stored the record ID first. It returns false after setting a result
        /// code on any failure, and true once the badge is stored. The access level assignment is
        /// optional.
        /// </summary>
        private bool AssignCardToVisitor(LenelFieldMappings dataToTransfer)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var cardNumber = dataToTransfer.CardNumber;

                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        SetResultException(AcsCommandResultCodes.InvalidBadgeId, null);
                        return false;
                    }

                    // Any badge already carrying this number is removed first.
                    // IsLenelCardNumberAvailable has let through only badges whose STATUS is not
                    // "1" or that belong to this same record.
                    if (!DeleteCard(cardNumber))
                    {
                        return false;
                    }

                    var cardTypeId = GetLenelCardTypeId();

                    if (string.IsNullOrEmpty(cardTypeId))
                    {
                        SetResultException(AcsCommandResultCodes.UnknownError, null);
                        return false;
                    }

                    // An empty access level ID is not an error; it only skips the
                    // AssignAccessLevel call further down.
                    var accessLevelId = GetLenelAccessLevelId();

                    ManagementClass mngClass = new ManagementClass(GetScope, new ManagementPath("Lnl_Badge"), null);
                    ManagementObject mngObject = mngClass.CreateInstance();

                    if (mngObject == null)
                    {
                        SetResultException(AcsCommandResultCodes.UnknownError, null);
                        return false;
                    }

                    mngObject["ID"] = dataToTransfer.CardNumber;
                    mngObject["PERSONID"] = dataToTransfer.LenelRecordId;
                    mngObject["TYPE"] = cardTypeId;
                    // "1" is the same STATUS value IsLenelCardNumberAvailable treats as taken, so
                    // a badge written here blocks the number for other records.
                    mngObject["STATUS"] = "1";

                    if (!string.IsNullOrEmpty(dataToTransfer.Pin))
                    {
                        mngObject["PIN"] = dataToTransfer.Pin;
                    }

                    if (!string.IsNullOrEmpty(dataToTransfer.EnableDate))
                    {
                        // Convert.ToDateTime parses with the current culture, and ToDmtfDateTime
                        // turns the result into the DMTF string WMI expects for datetime
                        // properties.
                        mngObject["ACTIVATE"] = ManagementDateTimeConverter.ToDmtfDateTime(Convert.ToDateTime(dataToTransfer.EnableDate));
                    }

                    if (!string.IsNullOrEmpty(dataToTransfer.ExpirationDate))
                    {
                        mngObject["DEACTIVATE"] = ManagementDateTimeConverter.ToDmtfDateTime(Convert.ToDateTime(dataToTransfer.ExpirationDate));
                    }

                    var mngPath = mngObject.Put();
                    mngObject = new ManagementObject(GetScope, mngPath, null);

                    // The card number is replaced by the ID read back from the server, and that
                    // stored value is what goes into the card number column.
                    dataToTransfer.CardNumber = mngObject["ID"].ToString();

                    if (string.IsNullOrEmpty(dataToTransfer.CardNumber) || string.IsNullOrEmpty(DriverManager.Instance.Settings.FieldMappings.CardNumber))
                    {
                        SetResultException(AcsCommandResultCodes.UnknownError, null);
                        return false;
                    }
                    
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, dataToTransfer.CardNumber);

                    if (!string.IsNullOrEmpty(accessLevelId))
                    {
                        ManagementBaseObject inParams = mngObject.GetMethodParameters("AssignAccessLevel");
                        // The parameter takes an array, so the single level ID is wrapped. A
                        // non-numeric ID throws here and ends in UnknownError, but the badge is
                        // already stored by then.
                        inParams.Properties["LevelIn"].Value = new[] { Convert.ToInt32(accessLevelId) };
                        mngObject.InvokeMethod("AssignAccessLevel", inParams, null);
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    SetResultException(AcsCommandResultCodes.UnknownError, e);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Resolves the badge type name from settings to its server ID using the first matching
        /// row. It returns an empty string when no name is configured, nothing matches, the ID is
        /// null, or any exception occurs, since the bare catch swallows everything.
        /// </summary>
        private string GetLenelCardTypeId()
        {
            var cardTypeId = string.Empty;

            try
            {
                var badgeTypeName = DriverManager.Instance.Settings.FieldMappings.LenelCardType;
                if (string.IsNullOrEmpty(badgeTypeName))
                {
                    return cardTypeId;
                }

                // The name is escaped before going into the WQL literal, so a name containing a
                // quote does not end the string early.
                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_BadgeType WHERE Name = '" + EscapeWqlString(badgeTypeName) + "'");
                var searcher = new ManagementObjectSearcher(GetScope, query);
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj["ID"] == null)
                    {
                        break;
                    }

                    cardTypeId = queryObj["ID"].ToString();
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
        /// Same lookup as GetLenelCardTypeId, but for the configured access level name against
        /// Lnl_AccessLevel.
        /// </summary>
        private string GetLenelAccessLevelId()
        {
            var accessLevelId = string.Empty;

            try
            {
                var accessLevelName = DriverManager.Instance.Settings.FieldMappings.LenelAccessLevel;
                if (string.IsNullOrEmpty(accessLevelName))
                {
                    return accessLevelId;
                }

                ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_AccessLevel WHERE NAME = '" + EscapeWqlString(accessLevelName) + "'");
                var searcher = new ManagementObjectSearcher(GetScope, query);
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj["ID"] == null)
                    {
                        break;
                    }

                    accessLevelId = queryObj["ID"].ToString();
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
        /// Deletes every badge whose ID equals the number. Finding none still counts as success and
        /// returns true.
        /// </summary>
        private bool DeleteCard(string cardNumber)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        SetResultException(AcsCommandResultCodes.InvalidBadgeId, null);
                        return false;
                    }

                    // Convert.ToInt64 makes sure only a number reaches the query text. Input that
                    // is not numeric throws and is reported as UnknownError.
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_Badge WHERE ID = " + Convert.ToInt64(cardNumber));
                    var searcher = new ManagementObjectSearcher(GetScope, query);
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        queryObj.Delete();
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    SetResultException(AcsCommandResultCodes.UnknownError, e);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Removes the badge first, then the person record when a record ID is known. With an empty
        /// LenelRecordId only the badge is deleted.
        /// </summary>
        private void DeleteVisitor(LenelFieldMappings lenelFieldMappings)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // The return value is ignored. A failure here still sets a result code through
                    // SetResultException, but Success or UnknownError below replaces it.
                    DeleteCard(lenelFieldMappings.CardNumber);

                    if (!string.IsNullOrEmpty(lenelFieldMappings.LenelRecordId))
                    {
                        // The class is chosen again from the configured card type, as in
                        // AddVisitor, so both methods work on the same class while that setting is
                        // unchanged.
                        var enablePullOver = IsVisitorClass(DriverManager.Instance.Settings.FieldMappings.LenelCardType) ? "Lnl_Visitor" : "Lnl_Cardholder";
                        ObjectQuery query = new ObjectQuery("SELECT * FROM " + enablePullOver + " WHERE ID = " + Convert.ToInt64(lenelFieldMappings.LenelRecordId));
                        var searcher = new ManagementObjectSearcher(GetScope, query);
                        foreach (ManagementObject queryObj in searcher.Get())
                        {
                            queryObj.Delete();
                        }
                    }
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }

                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    return;
                }
                finally
                {
                    // Runs on every path, including the early return in the catch, so both columns
                    // are always blanked after a delete.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardNumber, "");
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.LenelRecordId, "");
                }

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// A number counts as available when no badge has it, when the badge's STATUS is not "1",
        /// or when the badge already belongs to this record. Any exception, including a card number
        /// that is not numeric, ends in InvalidBadgeId.
        /// </summary>
        private bool IsLenelCardNumberAvailable(LenelFieldMappings dataToTransfer)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    var cardNumber = dataToTransfer.CardNumber;

                    if (string.IsNullOrEmpty(cardNumber))
                    {
                        SetResultException(AcsCommandResultCodes.InvalidBadgeId, null);
                        return false;
                    }
                    
                    ObjectQuery query = new ObjectQuery("SELECT * FROM Lnl_Badge WHERE ID = " + Convert.ToInt64(cardNumber));
                    var searcher = new ManagementObjectSearcher(GetScope, query);
                    ManagementObject queryObj = null;
                    // Keeps the last badge returned. For a unique ID this is the only one.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        queryObj = obj;
                    }

                    if (queryObj == null || queryObj["STATUS"] == null || queryObj["PERSONID"] == null)
                    {
                        return true;
                    }

                    if (queryObj["STATUS"].ToString() != "1")
                    {
                        return true;
                    }

                    if (queryObj["PERSONID"].ToString() == dataToTransfer.LenelRecordId)
                    {   
                        return true;
                    }

                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.BadgeIdInUse;
                    return false;
                }
                catch (Exception e)
                {
                    if (e.HandleException())
                    {
                        throw;
                    }
                }

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
            }

            return false;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        /// not doubled again. O'Brien becomes O\'Brien.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Sets the result code and logs the caller's name in an error entry.
        /// </summary>
        private static void SetResultException(AcsCommandResultCodes resultCode, Exception exception)
        {
            // Frame 0 is this method and frame 1 its caller, so a call from AddVisitor logs
            // "AddVisitor ".
            var methodName = new StackTrace().GetFrame(1).GetMethod().Name;
            DriverManager.Instance.CommandResult.ResultCode = resultCode;

            DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Error);

            if (exception != null)
            {
                DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Error);
            }
        }
    }
}
