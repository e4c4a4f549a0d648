/*
 * Exposes the shared active settings to COM callers. Initialize binds to the single
 * ActiveWorkstationSettings instance and hands it the wrapped appearance options, after which
 * IsBackgroundImageAvailable asks those options. Failures in either method go to HandleException.
 */
using System;
using System.Runtime.InteropServices;

using SyneRa.Exceptions;

namespace Dalladex.WorkstationTaskSettings
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3F9530EC-20ED-4970-914B-7112ABB28E61")]
    [ComVisible(true)]
    public class VbActiveWorkstationSettings : IVbActiveWorkstationSettings
    {
        private ActiveWorkstationSettings _workstationSettings;

        public void Initialize(VbWorkstationAppearanceOptions appearanceOptions)
        {
            try
            {
                _workstationSettings = ActiveWorkstationSettings.Instance();
                _workstationSettings.Init(appearanceOptions.GetWorkstationAppearanceOptions());
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public bool IsBackgroundImageAvailable()
        {
            try
            {
                // Before Initialize, _workstationSettings is null, so this throws, is handled, and
                // false is returned.
                return _workstationSettings.AppearanceOptions.IsBackgroundImageAvailable();
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }
    }
}
