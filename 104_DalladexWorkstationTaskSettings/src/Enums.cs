using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// These enums are visible to COM. Clients exchange their members as integers, so existing
    /// numbers must not be changed or reused.
    /// </summary>
    public static class Enums
    {
        [ComVisible(true)]
        public enum AutoSignOutOptions
        {
            /// <summary>
            /// The chosen option decides which of AutoSignOutTime and AutoSignOutHours applies.
            /// </summary>
            NoAutoSignOut = 0, //just leave sign in as such
            AutoSignOutAtSpecificTime = 1, //set a time and date for auto sign out at specific time
            AutoSignOutAfterXHours = 2 //set a duration in hours; auto sign out after duration
        }

        [ComVisible(true)]
        public enum OutsideActionInitiation
        {
            /// <summary>
            /// Used for the print NDA, start activation and print badge methods.
            /// </summary>
            Automatic = 0, //action starts automatically 
            ShowButton = 1, //action starts manually when the button is pressed
            Both = 2
        }
        
        [ComVisible(true)]
        public enum ImagePosition
        {
            /// <summary>
            /// Values from 0 to 10. Add new positions at the end only.
            /// </summary>
            Stretch = 0,
            Tile = 1,
            TopLeft = 2,
            Middle = 3,
            TopRight = 4,
            MiddleLeft = 5,
            MiddleMiddle = 6,
            MiddleRight = 7,
            BottomLeft = 8,
            BottomMiddle = 9,
            BottomRight = 10
        }
    }
}
