/*
 * Constructs one capture control and one capture window and discards both, then returns a caption
 * list that is always empty.
 */
using System.Collections.Generic;
using Dalladex.Imaging.PhotoCapture.Views;

namespace Dalladex.Imaging.PhotoCapture
{
    public static class Localization
    {
        public static void LoadObjects()
        {
           new DirectShowCaptureControl();

           new DirectShowCaptureWindow();
       }

        public static List<string> GetProjectCaptions()
        {
            var captionList = new List<string>();

            return captionList;
        }
    }
}
