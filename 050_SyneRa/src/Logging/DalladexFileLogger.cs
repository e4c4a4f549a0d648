using System;
using System.IO;

namespace SyneRa.Logging
{
    /// <summary>
    /// The program's log: one line per message, appended to Dalladex.log in the temp folder.
    /// </summary>
    public class DalladexFileLogger
    {
        private static readonly object LockObject = new object();
        private static DalladexFileLogger _instance;

        public static DalladexFileLogger Instance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new DalladexFileLogger();
                }
                return _instance;
            }
        }

        private DalladexFileLogger()
        {
            FileName = Path.Combine(Path.GetTempPath(), "Dalladex.log");
        }

        public string FileName { get; set; }

        public void Write(string message, MessageType messageType = MessageType.Info)
        {
            lock (LockObject)
            {
                try
                {
                    File.AppendAllText(FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|" + messageType + "|" + message + Environment.NewLine);
                }
                catch (IOException)
                {
                    // A log that cannot be written must not break the caller.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
