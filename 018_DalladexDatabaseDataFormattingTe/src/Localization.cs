/*
 * Hands the localization layer an empty caption list, and builds the setup form once without
 * showing it, so that its constructor localizes it.
 */
using System.Collections.Generic;
using Dalladex.Database.DataFormattingTextFieldFormatting.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.DataFormattingTextFieldFormatting
{
    public static class Localization
    {
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>();
        }

        public static void LoadObjects()
        {
            new ImagePathFormatSetupForm();
        }

    }
}
