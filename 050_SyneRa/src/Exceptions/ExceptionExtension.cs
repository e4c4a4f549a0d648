using System;
using System.Collections;
using System.Text;
using System.Threading;
using SyneRa.Logging;

namespace SyneRa.Exceptions
{
    /// <summary>
    /// The shared exception policy: every handled exception is written to the program's log with
    /// its extended properties, and only a fatal one (the process cannot go on) is handed back for
    /// a rethrow.
    /// </summary>
    public static class ExceptionExtension
    {
        private const string ExtendedPropertyPrefix = "ExtendedProperty::";

        /// <summary>
        /// Logs the exception. Returns true when the caller must rethrow it.
        /// </summary>
        public static bool HandleException(this Exception exception)
        {
            if (exception == null)
            {
                return false;
            }

            bool isFatal = IsFatal(exception);
            DalladexFileLogger.Instance().Write(FormatException(exception), isFatal ? MessageType.Critical : MessageType.Error);
            return isFatal;
        }

        /// <summary>
        /// Attaches a named value that is written to the log with the exception.
        /// </summary>
        public static void AddExtendedProperty(this Exception exception, string key, string value)
        {
            if (exception == null || key == null)
            {
                return;
            }

            exception.Data[ExtendedPropertyPrefix + key] = value;
        }

        /// <summary>
        /// The messages of the exception and of all its inner exceptions, one per line.
        /// </summary>
        public static string GetAllExceptionMessages(this Exception exception)
        {
            var messages = new StringBuilder();
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (messages.Length > 0)
                {
                    messages.AppendLine();
                }
                messages.Append(current.Message);
            }
            return messages.ToString();
        }

        private static bool IsFatal(Exception exception)
        {
            return exception is OutOfMemoryException || exception is StackOverflowException ||
                   exception is ThreadAbortException || exception is AccessViolationException;
        }

        private static string FormatException(Exception exception)
        {
            var text = new StringBuilder(exception.ToString());
            foreach (DictionaryEntry entry in exception.Data)
            {
                var key = entry.Key as string;
                if (key != null && key.StartsWith(ExtendedPropertyPrefix))
                {
                    text.AppendLine().Append(key.Substring(ExtendedPropertyPrefix.Length)).Append(" = ").Append(entry.Value);
                }
            }
            return text.ToString();
        }
    }
}
