namespace Dalladex.Database.FormEditor.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using SyneRa;
    using Dalladex.Database.FormEditor.ViewModels;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Interop;
    using Dalladex.UiLocalization;
	using System.Data;

	/// <summary>
	/// Interaction logic for TabOrderDialog.xaml
	/// </summary>
    public partial class TabOrderDialog
    {
        /// <summary>
        /// Tab order dialog view model.
        /// </summary>
        private readonly TabOrderViewModel _tabOrderViewModel;

		/// <summary>
		/// Gets or sets the columns data.
		/// </summary>
		/// <value>
		/// The columns data.
		/// </value>
		public DataTable ColumnsData { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TabOrderDialog"/> class.
		/// </summary>
		/// <param name="columnsData">
		/// The columns data.
		/// </param>
		public TabOrderDialog( DataTable columnsData )
		{
			this.ColumnsData = columnsData;
		    // ColumnsData is assigned before the view model is created because the view model is
		    // passed this dialog and reads its columns from it.
		    this._tabOrderViewModel = new TabOrderViewModel( this );

			this.InitializeComponent( );
			this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
			this.LocalizeWindow( );
			// The DataContext is set after the XAML has loaded, so the grid binds to the view
			// model's data.
			this.DataContext = this._tabOrderViewModel;
		}

		/// <summary>
		/// Handles the LoadingRow event of the DataGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DataGridRowEventArgs"/> instance containing the event data.</param>
		private void DataGrid_OnLoadingRow( object sender, DataGridRowEventArgs e )
		{
			// Row headers show one-based positions, so the first row reads 1; the header is set as
			// each row loads, and rows that have been virtualized get renumbered when they load
			// again.
			e.Row.Header = ( e.Row.GetIndex( ) + 1 ).ToString( );
		}

		/// <summary>
		/// Handles the SelectionChanged event of the Selector control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
		[ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
		  SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
		private void Selector_OnSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
		}
    }
}
