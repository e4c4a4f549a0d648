using SyneRa;
using Dalladex.Imaging.DirectX;

namespace Dalladex.Imaging.PhotoCapture
{
    public static class DirectShowUtilities
    {
        /// <summary>
        /// Return a list of the available camera devices for exposure to VB6
        /// </summary>
        public static VbStringList GetCameraListForVb6()
        {
            var vbStringList = new VbStringList();

            foreach (var cameraName in GetCameraList())
                vbStringList.Add(cameraName);

            return vbStringList;
        }

        /// <summary>
        /// Retrieve the available camera devices, build a list of string names and send it back
        /// </summary>
        public static System.Collections.Generic.List<string> GetCameraList()
        {
            var cameraList = new System.Collections.Generic.List<string>();
            var filters = new Filters();

            // Names follow device order. The control maps a name back to an index in another
            // enumeration, so both enumerations must list devices in the same order.
            for (int deviceIndex = 0; deviceIndex < filters.VideoInputDevices.Count; deviceIndex++)
                cameraList.Add(filters.VideoInputDevices[deviceIndex].Name);

            return cameraList;
        }
    }
}
