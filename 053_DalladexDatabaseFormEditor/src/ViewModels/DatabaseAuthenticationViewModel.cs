/*
 * View model for a login dialog: it copies Login and Password from the dialog's DatabaseSource
 * into bindable properties, OK writes them back and closes, and Cancel closes without writing.
 */
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class DatabaseAuthenticationViewModel : ViewModelBase
    {
        private string _login;
        private string _password;
        /// <summary>
        /// Supplies both the DatabaseSource being edited and the PasswordBox read when OK runs.
        /// </summary>
        private readonly DatabaseAuthenficationDialog _databaseAuthenficationDialog;
        #region Data Context

        public string Login
        {
            get { return _login; }
            set
            {
                // Equal values return early, so PropertyChanged is raised only on a real change.
                if (_login == value)
                    return;

                _login = value;
                OnPropertyChanged(() => Login);
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password == value)
                    return;

                _password = value;
                OnPropertyChanged(() => Password);
            }
        }
        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        #endregion //Data Context

        public DatabaseAuthenticationViewModel(DatabaseAuthenficationDialog databaseAuthenficationDialog)
        {
            _databaseAuthenficationDialog = databaseAuthenficationDialog;
            // Reads the current credentials at construction, so the dialog opens showing the
            // stored values.
            Password = databaseAuthenficationDialog.DatabaseSource.Password;
            Login = databaseAuthenficationDialog.DatabaseSource.Login;
            OKCommand = new RelayCommand(OKCommandExeute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        private void OKCommandExeute(object obj)
        {
            // The saved password comes from the dialog's PasswordBox, not from the Password
            // property.
            _databaseAuthenficationDialog.DatabaseSource.Password = _databaseAuthenficationDialog.PasswordBox.Password;
            _databaseAuthenficationDialog.DatabaseSource.Login = Login;
            _databaseAuthenficationDialog.Close();
        }
        private void CancelCommandExecute(object obj)
        {
            // Closes without touching DatabaseSource, so its earlier credentials stay as they
            // were.
            _databaseAuthenficationDialog.Close();
        }
    }
}
