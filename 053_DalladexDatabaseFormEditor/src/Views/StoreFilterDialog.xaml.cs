namespace Dalladex.Database.FormEditor.Views
{
    using System.Windows;
    using System.Windows.Interop;
    using SyneRa;
    using Dalladex.Database.FormEditor.Models;
    using Dalladex.Database.FormEditor.ViewModels;
    using Dalladex.UiLocalization;

    /// <summary>
    /// Interaction logic for StoreFilterDialog.xaml
    /// </summary>
    public partial class StoreFilterDialog
    {
        /// <summary>
        /// Store filter dialog view model.
        /// </summary>
        private readonly StoreFilterDialogViewModel _storeFilterDialogViewModel;

        /// <summary>
        /// Filter data.
        /// </summary>
        private FilterData _filterData;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreFilterDialog"/> class.
        /// </summary>
        /// <param name="filterData">
        /// The filter data.
        /// </param>
        public StoreFilterDialog( FilterData filterData )
        {
            _filterData = filterData;
            // The view model is built before InitializeComponent and receives both the filter data
            // and this window, so it can act on the dialog, for example to close it.
            _storeFilterDialogViewModel = new StoreFilterDialogViewModel( filterData, this );
            this.InitializeComponent( );
            this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
            this.LocalizeWindow( );
            // DataContext is set last, after localization, so bindings resolve against the
            // finished view model.
            this.DataContext = _storeFilterDialogViewModel;
        }
    }
}
