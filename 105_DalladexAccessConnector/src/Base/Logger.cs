/*
 * Wraps either an event log or a file log behind one object and uses the file log by default.
 * Setting LogType builds a new underlying logger, and both RecordMessage overloads forward to it
 * with the given severity.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.AccessConnector.Base
{
    [ComVisible(false)]
    public class Logger
    {
        public Logger()
        {
            LogType = LogTypes.File;
        }

        private LogBase _logger;
        private LogTypes _logType;

        public LogTypes LogType
        {
            get
            {
                return _logType;
            }
            set
            {
                // Any value other than Event, including undefined enum values, falls back to the
                // file log.
                switch (value)
                {
                    case LogTypes.Event:
                        _logger = new EventLog();
                        break;
                    default:
                        _logger = new FileLog();
                        break;
                }
                _logType = value;
            }
        }

        public LogBase GetLogger()
        {
            return _logger;
        }

        public enum LogTypes
        {
            Event = 1,
            File = 2
        }

        public void RecordMessage(Exception message, LogBase.MessageType severity)
        {
            // Only the exception's Message is logged, and its type and stack trace are dropped.
            _logger.RecordMessage(message.Message, severity);
        }

        public void RecordMessage(string message, LogBase.MessageType severity)
        {
            _logger.RecordMessage(message, severity);
        }
    }
}
