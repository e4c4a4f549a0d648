/*
 * Exposes the special character dialog to COM callers: it shows the dialog modally, then returns
 * the chosen character if the user confirmed with OK, and an empty string otherwise.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalladex.Barcode.InsertSpecialCharacter.Views;

namespace Dalladex.Barcode.InsertSpecialCharacter
{
    [
      ClassInterface(ClassInterfaceType.None),
      Guid("1F387872-3A34-4747-8BDB-561818C82BFD"),
      ComVisible(true)
    ]
    public class Vb6SpecialCharacterConnector : ISpecialCharaterConnector
    {
        public string ShowSpecialCharacterDialog()
        {
            var dialog = new InsertSpecialCharDialog();
            dialog.ShowDialog();

            var isOk = dialog.DialogResult == DialogResult.OK;

            var selectedChar = string.Empty;
            if (isOk)
            {
                selectedChar = dialog.GetSelectedChar();
            }

            // Disposal comes after the selection is read, because GetSelectedChar reads the
            // dialog's grid.
            dialog.Dispose();
            return selectedChar;
        }
    }
}
