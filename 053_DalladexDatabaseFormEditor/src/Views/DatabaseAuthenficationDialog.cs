/*
 * Builds the login window in code: a login text box bound to Login, a password box filled from the
 * DatabaseSource, and OK and Cancel buttons. The DatabaseSource and the password box are public
 * properties of this window, which the view model is given.
 */
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Asks for the login of a database source; see <see cref="DatabaseAuthenticationViewModel"/>.
    /// </summary>
    public class DatabaseAuthenficationDialog : Window
    {
        public DatabaseSource DatabaseSource { get; private set; }

        public PasswordBox PasswordBox { get; private set; }

        public DatabaseAuthenficationDialog(DatabaseSource databaseSource)
        {
            DatabaseSource = databaseSource;
            Title = "Database Authentication";
            SizeToContent = SizeToContent.WidthAndHeight;
            var login = new TextBox { MinWidth = 150 };
            // The path resolves against the DataContext, which is the
            // DatabaseAuthenticationViewModel, not the DatabaseSource.
            login.SetBinding(TextBox.TextProperty, "Login");
            // PasswordBox.Password cannot be data-bound, so the box is filled here and read back
            // through the public property; a null stored password shows as an empty box.
            PasswordBox = new PasswordBox { MinWidth = 150, Password = databaseSource.Password ?? string.Empty };
            Content = new StackPanel { Children = { login, PasswordBox, DialogButtons.Create("OK", "OKCommand", "Cancel", "CancelCommand") } };
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DALLADEX_YELLOW_ICON);
            this.LocalizeWindow();
            DataContext = new DatabaseAuthenticationViewModel(this);
        }
    }
}
