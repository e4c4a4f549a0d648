using System.Windows;

using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Dialog to select a database (type/login settings/table)
    /// See view model <see cref="DatabaseSourceViewModel"/>
    /// </summary>
    public partial class DatabaseSourceDialog
    {
        /// <summary>
        /// The view model is handed this dialog and reads the source from it, so set this before
        /// constructing the view model.
        /// </summary>
        public DatabaseSource DatabaseSource { get; set; }

        /// <summary>
        /// The view model is created before InitializeComponent but only prepared after it, because
        /// preparation fills the named grids.
        /// </summary>
        public DatabaseSourceDialog(DatabaseSource databaseSource)
        {
            DatabaseSource = databaseSource;

            // View Model
            var databaseSourceViewModel = new DatabaseSourceViewModel(this);

            // this will firstly initialize the grids
            InitializeComponent();

            // this will prepare all, following the grids initialization
            databaseSourceViewModel.DatabaseTypeChangedExecute(new object());

            // Icon and localization run before DataContext is set, after all grids exist.
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DALLADEX_YELLOW_ICON);

            // Localize the window
            UiLocalizationUtilities.LocalizeWindow(this);

            DataContext = databaseSourceViewModel;
        }
    }
}
