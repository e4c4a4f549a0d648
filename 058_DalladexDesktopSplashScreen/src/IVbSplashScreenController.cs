/*
 * COM-visible contract, under a fixed GUID, to show a splash screen, update its notice and hide
 * it.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.SplashScreen
{
	[Guid("8AFAB3D2-A0C5-41F1-95D5-2E415E0E429A")]
	[ComVisible(true)]
	public interface IVbSplashScreenController
	{
		void ShowSplashScreen(bool isTrial, string version);
		void UpdateNotice(string notice);
		void HideSplashScreen();
	}
}
