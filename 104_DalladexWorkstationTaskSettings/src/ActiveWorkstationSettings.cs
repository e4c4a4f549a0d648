/*
 * Holds one process-wide settings object, created lazily under a lock by Instance and replaced by
 * Reset, which clears the field and builds a new one. Init then stores a DeepClone of the given
 * appearance options on that shared object.
 */
namespace Dalladex.WorkstationTaskSettings
{
    public class ActiveWorkstationSettings
    {
        private static readonly object LockObject = new object();
        private static ActiveWorkstationSettings _instance;

        public WorkstationAppearanceOptions AppearanceOptions { get; internal set; }

        public static ActiveWorkstationSettings Instance()
        {
            CreateInstance();
            return _instance;
        }

        public static ActiveWorkstationSettings Reset()
        {
            _instance = null;
            return Instance();
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new ActiveWorkstationSettings();
                }
            }
        }

        private ActiveWorkstationSettings()
        {
        }

        public void Init(WorkstationAppearanceOptions appearanceOptions)
        {
            if (_instance != null)
            {
                // Writes to the shared _instance rather than to this object, so calling Init on a
                // reference taken before a Reset updates the new instance.
                _instance.AppearanceOptions = appearanceOptions.DeepClone();
            }
        }
    }
}
