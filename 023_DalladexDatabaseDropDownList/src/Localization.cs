/*
 * Holds the English texts for drop-down list confirmation and warning messages. Each Show method
 * passes one of them to MessageServices together with the value for its <ST> marker.
 * GetProjectCaptions hands the texts out as a list, and LoadObjects creates both dialogs once.
 */
using SyneRa;
using Dalladex.Database.DropDownList.Views;
using Dalladex.UiLocalization;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.Database.DropDownList
{
    public static class Localization
    {
        internal const string ConfirmationTitle = "Confirmation";
        /// <summary>
        /// &lt;ST&gt; is the marker for the argument passed along with the message to
        /// MessageServices.
        /// </summary>
        internal const string DeleteEntryMessage = "Are you sure you want to delete the drop-down list '<ST>' ?";
        internal const string EntryPresentMessage = "The value '<ST>' is already present in the list. Please enter a different value";
        internal const string ListNameExistsMessage = "There is already a drop-down list named '<ST>'. Please enter a different name.";
        internal const string BlankListNameMessage = "Please enter a name for the drop-down list";

        /// <summary>
        /// Asks a Yes/No question and returns the DialogResult, which the caller uses to decide
        /// whether to delete.
        /// </summary>
        internal static DialogResult ShowDropDownListDeleteConfirmationMsg(string key)
        {
            return MessageServices.ShowMessages(Localization.DeleteEntryMessage, Localization.ConfirmationTitle,
                MessageBoxButtons.YesNo, true, key);
        }

        internal static void ShowDropDownListDuplicateEntryMsg(string value)
        {
            MessageServices.ShowMessages(Localization.EntryPresentMessage, value);
        }

        internal static void ShowDropDownListNameExistsMsg(string listName)
        {
            MessageServices.ShowMessages(ListNameExistsMessage, listName);
        }

        internal static void ShowDropDownListBlankNameMsg()
        {
            MessageServices.ShowMessages(BlankListNameMessage);
        }

        /// <summary>
        /// Returns all five message constants in declaration order.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            return new List<string>
            {
                // DropDownLists
                ConfirmationTitle,
                DeleteEntryMessage,
                EntryPresentMessage,
                ListNameExistsMessage,
                BlankListNameMessage
            };
        }

        /// <summary>
        /// Constructs each dialog with its parameterless constructor and discards it; nothing is
        /// shown.
        /// </summary>
        public static void LoadObjects()
        {
            new DropDownListPropertiesDialog();
            new ManageDropDownListsDialog();
        }
    }
}
