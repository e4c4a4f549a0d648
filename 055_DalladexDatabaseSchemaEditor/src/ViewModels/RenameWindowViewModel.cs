/*
 * Holds the name dialog's title, prompt and name, and reports OK or Cancel through DialogResult
 * and RequestClose, which the window listens to so that it can close.
 */
using System;

namespace Dalladex.Database.SchemaEditor.ViewModels
{
    /// <summary>
    /// Asks for a name (a new table's, or a table's new name). OK closes only with a name.
    /// </summary>
    public class RenameWindowViewModel
    {
        public event EventHandler RequestClose;

        public RenameWindowViewModel(string title, string information, string name)
        {
            Title = title;
            Information = information;
            Name = name;
        }

        public string Title { get; private set; }
        public string Information { get; private set; }
        public string Name { get; set; }
        public bool? DialogResult { get; private set; }

        public void OkCommandExecute()
        {
            // A blank or whitespace-only name keeps the dialog open; an accepted name is trimmed,
            // so "  Orders " comes back as "Orders".
            if (string.IsNullOrWhiteSpace(Name))
            {
                return;
            }
            Name = Name.Trim();
            DialogResult = true;
            OnRequestClose();
        }

        public void CancelCommandExecute()
        {
            DialogResult = false;
            OnRequestClose();
        }

        private void OnRequestClose()
        {
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }
    }
}
