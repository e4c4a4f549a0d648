/*
 * Exposes the splash screen to COM clients as three calls that forward to the shared
 * SplashScreenController.Instance: show with a trial flag and version, update the notice text,
 * then hide. Each call catches any exception and passes it to HandleException.
 */
using System;
using SyneRa.Exceptions;

namespace Dalladex.Desktop.SplashScreen
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach these methods only through
	/// IVbSplashScreenController.
	/// </summary>
	[System.Runtime.InteropServices.Guid("FCED416A-A1E6-4490-863E-18916E002E9D")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class VbSplashScreenController : IVbSplashScreenController
	{
		public void ShowSplashScreen(bool isTrial, string version)
		{
			try
			{
				SplashScreenController.Instance.ShowSplashScreen(isTrial, version);
			}
			catch (Exception ex)
			{
				ex.HandleException();
			}
		}

		public void UpdateNotice(string notice)
		{
			try
			{
				SplashScreenController.Instance.UpdateSplashScreenNotice(notice);
			}
			catch (Exception ex)
			{
				ex.HandleException();
			}
		}

		public void HideSplashScreen()
		{
			try
			{
				SplashScreenController.Instance.HideSplashScreen();
			}
			catch (Exception ex)
			{
				ex.HandleException();
			}
		}
	}
}
