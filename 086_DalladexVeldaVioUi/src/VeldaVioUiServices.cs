using Dalladex.VeldaVio.Models;
using Dalladex.UiLocalization;
using System.Windows;

namespace Dalladex.VeldaVio.Ui
{
	/// <summary>
	/// Services pertaining to the user interface
	/// </summary>
	public static class VeldaVioUiServices
	{
		/// <summary>
		/// Presents a modal dialog asking the user for an admin password in an effort to override a resource lock on the current server resource.
		/// </summary>
		public static bool ShowServerResourcesLockDialog(string userName, string workstationName, string hardwareId)
		{
			// The window is modal, so this call blocks until the user unlocks or closes it.
			Window window = new ServerResourceLockedWindow(userName, workstationName, hardwareId);
			window.ShowDialog();
			// DialogResult is nullable; only a successful unlock sets it to true, so closing
			// without a valid password yields false.
			return window.DialogResult == true;
		}

		/// <summary>
		/// Presents a modal dialog asking the user for an admin password in an effort to override a resource lock on the current server resource.  This overload
		/// will attempt to retrieve the userName from the VeldaVioDataManager
		/// </summary>
		public static bool ShowServerResourcesLockDialog(int userId, string workstationName, string hardwareId)
		{
			return ShowServerResourcesLockDialog(VeldaVioDataManager.Instance().GetUserAccount(userId).UserName, workstationName, hardwareId);
		}

		/// <summary>
		/// Presents a modal dialog asking the user for an admin password in an effort to override a resource lock on the current server resource.  This overload
		/// will attempt to retrieve the userName from the VeldaVioDataManager
		/// </summary>
		public static bool ShowServerResourcesLockDialog(IDataLock datalock)
		{
			// The account is looked up by the lock holder's UserId, and the workstation and hardware id
			// are taken from the same lock.
			return ShowServerResourcesLockDialog(VeldaVioDataManager.Instance().GetUserAccount(datalock.UserId).UserName, datalock.WorkstationName, datalock.HardwareId);
		}

		/// <summary>
		/// Presents a standardized dialog showing that the lock was broken.
		/// </summary>
		public static void ShowDataLockBrokenMessage()
		{
            // The literal text must match Localization.ResourceLockBrokenMessage exactly, or
            // Translate will not find the translated caption.
            MessageBox.Show(UiLocalizationUtilities.Translate("Sorry, your changes cannot be saved. While you were editing the resource, someone else chose to override your changes. The latest version of the resource has been retrieved. Please try your changes again."),
                UiLocalizationUtilities.Translate("Resource Lock Broken"), MessageBoxButton.OK);
		}

		/// <summary>
		/// Presents a standardized dialog showing that the ServerResource referenced is missing
		/// </summary>
		public static void ShowServerResourceMissingMessage()
		{
            // These strings must stay identical to ResourceMissingMessage and ResourceMissingTitle
            // in Localization.
            MessageBox.Show(UiLocalizationUtilities.Translate("The resource you selected is no longer available. It may have been deleted by another user."),
                UiLocalizationUtilities.Translate("Resource Not Available"), MessageBoxButton.OK);
		}
	}
}
