/*
 * Exposes an empty caption list and builds then discards a RecordSelectMethodControl, running its
 * constructor's initialization and localization.
 */
using System.Collections.Generic;
using Dalladex.TaskWizards.Print.Ui.Views;

namespace Dalladex.TaskWizards.Print.Ui
{
    public static class Localization
    {
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>();
        }

        public static void LoadObjects()
        {
            _ = new RecordSelectMethodControl();
        }
    }
}
