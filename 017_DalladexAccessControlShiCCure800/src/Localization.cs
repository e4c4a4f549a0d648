/*
 * Holds the English captions and messages used by the settings dialog and lists them through
 * GetProjectCaptions; LoadObjects builds the dialog with its parameterless constructor, which
 * localizes the window without reading any settings file.
 */
using System.Collections.Generic;
using Dalladex.AccessControl.ShiCCure800.Views;

namespace Dalladex.AccessControl.ShiCCure800
{
    public static class Localization
    {
        internal const string ImportPathCaption = "Invalid Import Path";
        internal const string ImportPathMessage = "The location where the import files are to be written to must be set and must exist.";

        internal const string RequiredFieldsMissingTitle = "Required Fields(s) Missing";
        internal const string RequiredFieldsMissingMessage = "All fields must be set.  Please specify these unset fields: ";

        internal const string DescriptionLabelCaption = "Map the CCURE fields to <ST> record fields.  When a record is saved in <ST>, the mapped values will be sent to the CCURE system.";

        public static IEnumerable<string> GetProjectCaptions()
        {
            // Returns exactly the five constants above, in declaration order.
            var list = new List<string> { ImportPathCaption
				, ImportPathMessage
				, RequiredFieldsMissingTitle
				, RequiredFieldsMissingMessage
				, DescriptionLabelCaption
			};
            return list;
        }

        public static void LoadObjects()
        {
            // The window is created and discarded without being shown.
            _ = new AccessManagerUi();
        }
    }
}
