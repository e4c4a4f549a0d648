/*
 * Runs access-control commands against an external system through its database. Each call loads
 * the settings XML into shared mapping and option objects. For visitor commands it then builds a
 * row of field values, inserts it into an input table, and polls an output table for the row with
 * the same request id. The single shared instance keeps the settings, options and CommandResult
 * between calls and overwrites them on each call, so calls are serialized under a lock. Each
 * call's outcome is left in CommandResult and returned through the out parameter and as a success
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.JohnsonControls
{
  public sealed class DriverManager
  {
    public static DriverManager Instance { get { return Singleton<DriverManager>.Instance; } }

    /// <summary>
    /// Replaced at the start of every ExecuteCommand call, so it only reflects the latest command.
    /// </summary>
    public CommandResult CommandResult;

    readonly object _transferLock = new object();

    readonly SettingsMapping _settingsMapping;
    readonly AcsAdvancedOptions _advancedOptions;

    readonly JohnsonControlsUtil _johnsonUtil;

    DriverManager()
    {
      if (CommandResult != null) return;

      CommandResult = new CommandResult();
      _settingsMapping = new SettingsMapping();
      _advancedOptions = new AcsAdvancedOptions();
      _johnsonUtil = new JohnsonControlsUtil();
    }

    /// <summary>
    /// Starts every command as Success and lets the switch or ChangeUser lower it. An exception
    /// that HandleException reports as handled becomes UnknownError with its message; otherwise it
    /// is rethrown. Commands not named in the switch load the settings and report Success.
    /// </summary>
    public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
    {
      using (new DalladexTracer(this, MethodInfo.GetCurrentMethod().Name))
      lock (_transferLock)
      {
        try
        {
          lock (_transferLock)
          {
            DalladexFileLogger.Instance().Write(@"ExecuteCommand Command: " + command, MessageType.Info);
            CommandResult = new CommandResult
            {
              Command = command,
              ResultCode = AcsCommandResultCodes.Success,
            };

            // Standardize command and record values to XmlDocuments.
            var settingsDocument = XmlUtilities.LoadXml(settingsXml);
            // Accepts settings both wrapped in an accessmanager element and without it.
            var rootNode = settingsDocument.SelectSingleNode("accessmanager") ?? settingsDocument;
            var node = rootNode.SelectSingleNode(@"settings/data");
            _settingsMapping.LoadSettings(node);

            // Options are read only when their tag is present; otherwise the values from an
            // earlier call stay in the shared instance.
            node = rootNode.SelectSingleNode(@"settings/data/" + _advancedOptions.XmlTag);
            if (node != null)
              _advancedOptions.ReadXml(node.OuterXml);

            switch (command)
            {
              case AcsCommands.Unknown:
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                break;
              case AcsCommands.AddVisitor:
              case AcsCommands.ModifyVisitor:
              case AcsCommands.DeactivateVisitor:
              case AcsCommands.DeleteVisitor:
                // Record values are loaded only for visitor commands, because only ChangeUser
                // reads them.
                _settingsMapping.LoadRecordValues(recordValuesXml, @"/recordvalues");
                ChangeUser(command);
                break;
              case AcsCommands.GetBadgeIdColumnName:
                // Returns the record field name mapped to Badge, not a badge value.
                CommandResult.ResultText = _settingsMapping.GetRecordField("Badge");
                break;
            }
          }
        }
        catch (Exception ex)
        {
          if (ex.HandleException())
            throw;
          CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
          CommandResult.ErrorMessage = ex.Message;
        }

        commandResult = CommandResult;
        return CommandResult.ResultCode == AcsCommandResultCodes.Success;
      }
    }

    public const string P2000Database = "pegasys";
    public const string P2000InputTable = "Super_User_Input";
    public const string P2000OutputTable = "Super_User_Output";

    /// <summary>
    /// Reports its outcome only through CommandResult. It returns early, without polling, when the
    /// connection fails or the insert does not add exactly one row.
    /// </summary>
    void ChangeUser(AcsCommands command)
    {
      var newUser = new Dictionary<string, object>();

      // The system's command code is the enum value plus one; for example, an enum value of 2 is
      // sent as 3.
      newUser["Command"] = 1 + (int)command;

      var id = _johnsonUtil.NextRequestId();
      newUser["RequestID"] = id;

      newUser["LoginName"] = _settingsMapping.GetRecordValue("LoginName");
      newUser["Password"] = _settingsMapping.GetRecordValue("Password");
      newUser["ID"] = _settingsMapping.GetRecordValue("ID");
      // A delete sends only the login, password and ID, and the remaining fields are left out of
      // the row.
      if (command != AcsCommands.DeleteVisitor)
      {
        newUser["FirstName"] = _settingsMapping.GetRecordValue("FirstName");
        var middleName = _settingsMapping.GetRecordValue("MiddleName");
        // Empty optional values are left out of the dictionary, so those columns are not part of
        // the insert at all.
        if (!string.IsNullOrEmpty(middleName))
          newUser["MiddleName"] = middleName;

        newUser["LastName"] = _settingsMapping.GetRecordValue("LastName");
        newUser["Badge"] = _settingsMapping.GetRecordValue("Badge");

        var pin = _settingsMapping.GetRecordValue("PinCode");
        if (!string.IsNullOrEmpty(pin))
          newUser["PinCode"] = pin;

        var startDate = _settingsMapping.GetRecordValue("StartDate");
        if (!string.IsNullOrEmpty(startDate))
          newUser["StartDate"] = startDate;

        var endDate = _settingsMapping.GetRecordValue("EndDate");
        if (!string.IsNullOrEmpty(endDate))
          newUser["EndDate"] = endDate;

        newUser["AccessGrp"] = _settingsMapping.GetRecordValue("AccessGrp");

        newUser["Timezone"] = _settingsMapping.GetRecordValue("Timezone");

        newUser["FacilityCode"] = _settingsMapping.GetRecordValue("FacilityCode");
      }

      // The server and credentials come from the record values, while the database name is fixed.
      var connector = DatabaseAccess.GetConnectString
      (
        _settingsMapping.GetRecordValue("DBServerName"),
        P2000Database,
        _settingsMapping.GetRecordValue("DBUsername"),
        _settingsMapping.GetRecordValue("DBPassword")
      );

      using (var source = new DatabaseAccess(CommandResult))
      {
        if (!source.Open(connector))
          return;

        var rows = source.AddRow(P2000InputTable, newUser);
        if (rows != 1)
          return;
      }

      // Check the Super_User_Output table for a row with the given request id.
      var query = string.Format(@"SELECT Result FROM {0} WHERE RequestID = {1}", P2000OutputTable, id);
      var result = -1;
      // 120 tries, each after a 100 ms sleep, give the system about 12 seconds to write a result
      // before the call times out.
      var loopCount = 120;
      DatabaseAccess target;

      while (loopCount-- > 0)
      {
        Thread.Sleep(100);
        // Opens a new connection each time; a failed open or an empty result simply waits for the
        // next try, and leaves CommandResult alone so a later Result decides.
        using (target = new DatabaseAccess())
        {
          if (!target.Open(connector))
            continue;

          var rows = target.GetRows(query);
          if (rows.Length == 0)
            continue;

          result = System.Convert.ToInt32(rows[0]["Result"]);
        }

        // The loop ends only after a row has been read; every `continue` above skips this break.
        break;
      }

      // -1 means no result row was seen within the retry window, which is reported as a connection
      // timeout.
      if (result == -1)
      {
        var unableMessage = UiLocalizationUtilities.Translate(Localization.NoResultError, id.ToString());
        DalladexFileLogger.Instance().Write(unableMessage, MessageType.Critical);
        CommandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
        CommandResult.ErrorMessage = unableMessage;
        return;
      }

      // 1 is the success code; any other code is turned into text and reported as UnknownError.
      if (result != 1)
      {
        var errorText = _johnsonUtil.GetErrorText(result);
        DalladexFileLogger.Instance().Write(errorText, MessageType.Critical);
        CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
        CommandResult.ErrorMessage = errorText;
      }
    }
  }
}
