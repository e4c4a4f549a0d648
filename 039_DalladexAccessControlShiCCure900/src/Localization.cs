/*
 * Holds the English captions and messages used by the configuration window and exposes them as a
 * list for the localization process. LoadObjects creates the window once so its WPF objects are
 * loaded from this assembly.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.ShiCCure9000.Views;

namespace Dalladex.AccessControl.ShiCCure9000
{
    public static class Localization
    {
        internal const string InvalidImportPathTitle = @"Invalid Import Path";
        internal const string InvalidImportPathMessage = @"The location where the import files are to be written to must be set and must exist.";
        internal const string RequiredFieldsMissingTitle = @"Required Fields(s) Missing";
        internal const string RequiredFieldsMissingMessage = @"All fields must be set.  Please specify these unset fields: ";
        /// <summary>
        /// AccessManagerUi passes the parent program name twice when translating this caption, once
        /// for each &lt;ST&gt; marker.
        /// </summary>
        internal const string DescriptionLabelCaption = "Map the CCURE fields to <ST> record fields. When a record is saved in <ST>, the mapped values will be sent to the CCURE system.";

        /// <summary>
        /// This method is only needed for the localization process.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
            {
                InvalidImportPathTitle,
                InvalidImportPathMessage,
                RequiredFieldsMissingTitle,
                RequiredFieldsMissingMessage,
                DescriptionLabelCaption,
            };
        }

        /// <summary>
        /// Instantiate dynamic WPF objects to ensure they are loaded in this assembly.
        /// </summary>
        public static void LoadObjects()
        {
            // Uses the parameterless constructor, which only builds and localizes the window and
            // loads no settings file.
            new AccessManagerUi();
        }
    }
}
