// Stands in for the OLE DB Data Link dialog (MSDASC.DataLinks, a Windows COM library): a plain dialog showing the connection string it is given; OK returns it, Cancel is the user's cancel.
using System.Drawing;
using System.Windows.Forms;

namespace MSDASC
{
    public class DataLinks
    {
        /// <summary>A new ADO connection (an empty string) on OK, null on Cancel.</summary>
        public object PromptNew()
        {
            return Prompt(string.Empty) ? new ADODB.Connection { ConnectionString = string.Empty } : null;
        }

        /// <summary>True on OK, the connection left as given; false on Cancel.</summary>
        public bool PromptEdit(ref object ppADOConnection)
        {
            var connection = ppADOConnection as ADODB.Connection;
            return Prompt(connection == null ? string.Empty : connection.ConnectionString);
        }

        private static bool Prompt(string connectionString)
        {
            using (var form = new Form())
            {
                var text = new TextBox { Text = connectionString ?? string.Empty, ReadOnly = true, Multiline = true, Dock = DockStyle.Top, Height = 60 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 70) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 70) };
                form.Text = "Data Link Properties";
                form.ClientSize = new Size(320, 105);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.AddRange(new Control[] { text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
