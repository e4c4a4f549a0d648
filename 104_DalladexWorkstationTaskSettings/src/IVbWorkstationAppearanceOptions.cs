/*
 * COM-visible contract for workstation appearance: background image position, background colour as
 * an integer, whether the background covers all screens, and on-screen keyboard permissions, plus
 * copy, string load and save, comparison, and separate checks for background image support and
 * availability.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("AD8B6325-7E6E-4992-9019-F37B10508F11")]
    [ComVisible(true)]
    public interface IVbWorkstationAppearanceOptions
    {
        Enums.ImagePosition BackgroundImagePosition { get; set; }
        int BackgroundColor { get; set; }
        bool ApplyBackgroundToAllScreens { get; set; }
        bool AllowOnscreenKeyboard { get; set; }
        bool AllowHideOnscreenKeyboard { get; set; }
        void AssignObject(IVbWorkstationAppearanceOptions appearanceSettings);
        void ReadObject(string buffer);
        string WriteObject();
        bool IsBackgroundImageSupported();
        bool IsBackgroundImageAvailable();
        bool IsSameAs(IVbWorkstationAppearanceOptions appearanceSettings);
    }
}
