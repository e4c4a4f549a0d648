/*
 * COM contract: callers pass appearance options to Initialize, then ask whether a background image
 * is available.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("D395818B-5536-4BC9-A171-934D153CB1A1")]
    [ComVisible(true)]
    public interface IVbActiveWorkstationSettings
    {
        void Initialize(VbWorkstationAppearanceOptions appearanceOptions);

        bool IsBackgroundImageAvailable();
    }
}
