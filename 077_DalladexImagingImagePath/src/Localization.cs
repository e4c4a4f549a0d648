using System.Collections.Generic;
using Dalladex.Imaging.ImagePath.Views;

namespace Dalladex.Imaging.ImagePath
{
    public static class Localization
    {
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>();
        }

        // UI controls and components that need to translate text
        public static void LoadObjects()
        {
            // The instances are discarded, because constructing each control already runs its
            // localization.
            new ImagePathSelector();
            new SaveAsImagePathCtl();
        }
    }
}
