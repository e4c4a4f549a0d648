/*
 * Keeps the English captions for the resource-lock dialog and its message boxes, which are handed
 * to UiLocalizationUtilities.Translate as source text. GetProjectCaptions gathers them, and
 * LoadObjects builds the lock window once.
 */
using Dalladex.UiLocalization;
using System.Collections.Generic;

namespace Dalladex.VeldaVio.Ui
{
	public static class Localization
	{
		/// <summary>
		/// The three &lt;ST&gt; markers are matched, in order, by the user, workstation and
		/// hardware id that the window's constructor passes with this caption.
		/// </summary>
		internal const string ResourceLockedByString = "Locked By: <ST>@<ST> [ HWID: <ST> ]";
		internal const string InvalidAdminPasswordTitle = "Invalid Administrator Password";
		internal const string InvalidAdminPasswordMessage = "Invalid password. Please try again or contact your administrator.";

		internal const string ResourceLockBrokenTitle = "Resource Lock Broken";
		internal const string ResourceLockBrokenMessage = "Sorry, your changes cannot be saved. While you were editing the resource, someone else chose to override your changes. The latest version of the resource has been retrieved. Please try your changes again.";

		internal const string ResourceMissingTitle = "Resource Not Available";
		internal const string ResourceMissingMessage = "The resource you selected is no longer available. It may have been deleted by another user.";
		
		/// <summary>
		/// Returns a new list of all seven captions, in declaration order, on each call.
		/// </summary>
		public static List<string> GetProjectCaptions()
		{
			return new List<string>()
			{
				ResourceLockedByString,
				InvalidAdminPasswordTitle,
				InvalidAdminPasswordMessage,
				ResourceLockBrokenTitle,
				ResourceLockBrokenMessage,
				ResourceMissingTitle,
				ResourceMissingMessage
			};
		}

		public static void LoadObjects()
		{
			ServerResourceLockedWindow window = new ServerResourceLockedWindow();
		}
	}
}
