/*
 * Maps each message type to an event log entry type and writes the message under one fixed source
 * name. Error and Failure become Error, Warning stays Warning, and every other type becomes
 * Information. An exception is logged by its Message text only.
 */
using System;
using System.Diagnostics;

namespace Dalladex.AccessConnector.Base
{
  /// <summary>
  /// Writes each message to the Windows event log (Logger with LogTypes.Event).
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class EventLog : LogBase
  {
    private const string Source = "telnerenAccessConnector";

    public override void RecordMessage(Exception message, MessageType severity)
    {
      RecordMessage(message.Message, severity);
    }

    public override void RecordMessage(string message, MessageType severity)
    {
      var entryType = EventLogEntryType.Information;
      if (severity == MessageType.Error || severity == MessageType.Failure)
        entryType = EventLogEntryType.Error;
      else if (severity == MessageType.Warning)
        entryType = EventLogEntryType.Warning;

      try
      {
        System.Diagnostics.EventLog.WriteEntry(Source, message, entryType);
      }
      catch (Exception ex)
      {
        // A failed write goes only to the debug output, so logging never throws to the caller.
        Debug.WriteLine("An error has occured when attempting to write to the event log: " + ex.Message);
      }
    }
  }
}
