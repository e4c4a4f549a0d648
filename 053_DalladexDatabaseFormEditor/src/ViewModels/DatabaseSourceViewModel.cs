using System.Collections.ObjectModel;
using System.Windows;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the database source dialog: the settings rows it shows follow the chosen
    /// database type (a file location, a login, a table).
    /// </summary>
    public class DatabaseSourceViewModel : ViewModelBase
    {
        private readonly DatabaseSourceDialog _databaseSourceDialog;

        public ObservableCollection<string> DatabaseTypes { get; set; }

        public string SelectedDatabaseType { get; set; }

        public DatabaseSourceViewModel(DatabaseSourceDialog databaseSourceDialog)
        {
            _databaseSourceDialog = databaseSourceDialog;
            DatabaseTypes = new ObservableCollection<string> { "Internal", "Microsoft Access", "Microsoft Excel", "Text File", "ODBC Data Source Name", "OLE DB Connection String" };
            SelectedDatabaseType = databaseSourceDialog.DatabaseSource.DatabaseType;
        }

        /// <summary>
        /// Shows the settings rows the chosen database type needs; the internal database needs
        /// none of them.
        /// </summary>
        public void DatabaseTypeChangedExecute(object obj)
        {
            bool isInternal = SelectedDatabaseType == "Internal";
            bool isFile = SelectedDatabaseType == "Microsoft Access" || SelectedDatabaseType == "Microsoft Excel" || SelectedDatabaseType == "Text File";
            _databaseSourceDialog.LocationGrid.Visibility = isFile ? Visibility.Visible : Visibility.Collapsed;
            _databaseSourceDialog.LoginGrid.Visibility = isInternal || SelectedDatabaseType == "Text File" ? Visibility.Collapsed : Visibility.Visible;
            _databaseSourceDialog.TableCategoryGrid.Visibility = isInternal ? Visibility.Visible : Visibility.Collapsed;
            _databaseSourceDialog.SourceTableGrid.Visibility = SelectedDatabaseType == "Text File" ? Visibility.Collapsed : Visibility.Visible;
            _databaseSourceDialog.TablePrimaryKeyGrid.Visibility = isInternal ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
