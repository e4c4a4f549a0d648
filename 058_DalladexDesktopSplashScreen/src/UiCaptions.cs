/*
 * Holds the splash screen's English captions, translates some of them when used, and lists the
 * translatable ones through GetProjectCaptions.
 */
using System;
using System.Collections.Generic;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.SplashScreen
{
	public static class UiCaptions
	{
		internal const string TrialDaysRemainingCaption = "Trial Days Remaining";

		private const string CopyrightInfoCompanyNameCaption = "© 2018 Dalladex Technologies Inc. All rights reserved";

		private const string EditionCaption = "Edition";
		private const string TrialCaption = "Trial";

		internal const string InternationalCopyrightDisclaimerCaption = "This program is protected by international copyright law";

		internal static string GetCopyrightString()
		{
			// Returned untranslated, and left out of the GetProjectCaptions list.
			return CopyrightInfoCompanyNameCaption;
		}

		internal static string GetEditionString(bool isTrial)
		{
			var editionName = SyneRa.Features.Instance().GetEditionTitle();

			if (isTrial)
			{
				// Appends the translated "Trial" to the edition title, so "Pro" becomes "Pro
				// Trial"; a non-trial edition gets the translated "Edition" appended instead.
				editionName = editionName + " " + TrialCaption.Translate();
				return editionName;
			}

			editionName = editionName + " " + EditionCaption.Translate();
			return editionName;
		}

		public static IEnumerable<String> GetProjectCaptions()
		{
			return new List<String>
			{
				TrialDaysRemainingCaption,
				EditionCaption,
				TrialCaption,
				InternationalCopyrightDisclaimerCaption
			};
		}
	}
}
