/*
 * Turns a LoggerType into a new logger instance, either an event log logger or a file logger.
 */
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.ObjectBroker
{
  public static class ObjectBroker
  {
    public static ILogger CreateLogger(LoggerType loggerType)
    {
      switch (loggerType)
      {
        case LoggerType.EventLog:
          return new EventLogger();
        case LoggerType.TextFile:
        // Any LoggerType value not listed above falls through to the file logger.
        default:
          return new FileLogger();
      }
    }
  }
}
