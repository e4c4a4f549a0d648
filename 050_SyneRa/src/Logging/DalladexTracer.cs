using System;

namespace SyneRa.Logging
{
    /// <summary>
    /// Writes a debug line when a method is entered and another when the using block around it ends.
    /// </summary>
    public class DalladexTracer : IDisposable
    {
        private readonly string _name;

        public DalladexTracer(object owner, string methodName)
        {
            var ownerName = owner as string ?? (owner == null ? string.Empty : owner.GetType().FullName);
            _name = ownerName + "::" + methodName;
            DalladexFileLogger.Instance().Write("Enter " + _name, MessageType.Debug);
        }

        public void Dispose()
        {
            DalladexFileLogger.Instance().Write("Exit " + _name, MessageType.Debug);
        }
    }
}
