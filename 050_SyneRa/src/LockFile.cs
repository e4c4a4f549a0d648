/*
 * Shared constant file names for an application lock and a sync lock.
 */
namespace SyneRa
{
    public class LockFile
    {
        public const string AppLockFileName = @"app.lock";
        public const string SyncLockFileName = @"sync.lock";
    }
}
