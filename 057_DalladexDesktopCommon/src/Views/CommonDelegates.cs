/*
 * Holds two delegate types, each taking a sender object and a string.
 */
namespace Dalladex.Desktop.Common.Views
{
    public static class CommonDelegates
    {
        public delegate void ExitApplication(object sender, string exitInfo);

        public delegate void ShowAboutWindow(object sender, string aboutInfo);
    }
}
