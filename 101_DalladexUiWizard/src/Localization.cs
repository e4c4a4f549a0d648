/*
 * Holds the untranslated default captions for the navigation buttons. The wizard passes them
 * through UiLocalizationUtilities.Translate before display. GetProjectCaptions returns all three
 * in a new list on each call.
 */
using System.Collections.Generic;

namespace Dalladex.UiWizard
{
    public static class Localization
    {
        public const string DefaultBackButtonText = "<< Back";
        public const string DefaultNextButtonText = "Next >>";
        public const string DefaultFinishButtonText = "Finish";

        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
            {
                DefaultBackButtonText,
                DefaultNextButtonText,
                DefaultFinishButtonText
            };
        }
    }
}
