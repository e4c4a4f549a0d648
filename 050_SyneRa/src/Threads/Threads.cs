/*
 * Runs a delegate on a new thread with the args array as its one argument, blocking the caller
 * until it ends.
 */
using System.Threading;

namespace SyneRa.Threads
{
    public static class Threads
    {
        public static void ProcessOnAnotherThread(ParameterizedThreadStart threadStart, params object[] args)
        {
            var processingThread = new Thread(threadStart);
            processingThread.Start(args);
            processingThread.Join();
        }
    }
}
