/*
 * Opens the two drop-down list dialogs modally, giving each the DropDownLists object and the
 * database details, and returns the dialog result.
 */
using Dalladex.Database.DropDownList.Views;
using System.Windows.Forms;

namespace Dalladex.Database.DropDownList
{
    public static class ShowDialogs
    {
        /// <summary>
        /// The ref parameter is never reassigned here, so edits reach the caller only through the
        /// object the dialog receives. Its parameters take primaryField before selectedTable, which
        /// is the reverse of the setup dialog.
        /// </summary>
        internal static DialogResult ShowDropDownListPropertiesDialog(ref DropDownLists tmpDropDownLists,
            string dropDownListName, DatabaseType dbType, string connectionString, string primaryField,
            string selectedTable)
        {
            var form = new DropDownListPropertiesDialog(tmpDropDownLists, dropDownListName, dbType, connectionString, primaryField, selectedTable);
            return form.ShowDialog();
        }

        internal static DialogResult ShowDropDownListSetupDialog(ref DropDownLists tmpDropDownLists, DatabaseType dbType,
            string connectionString, string selectedTable, string primaryField)
        {
            var form = new ManageDropDownListsDialog(tmpDropDownLists, dbType, connectionString, selectedTable, primaryField);
            return form.ShowDialog();
        }
    }
}
