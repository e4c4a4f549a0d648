namespace Dalladex.Database.FormEditor.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interop;
    using SyneRa;
    using Dalladex.Database.FormEditor.ViewModels;
    using Dalladex.UiLocalization;

    /// <summary>
    /// Interaction logic for SelectDatabaseField.xaml
    /// </summary>
    public partial class SelectDatabaseField
    {
        /// <summary>
        /// Gets or sets a value indicating whether [save data].
        /// </summary>
        /// <value>
        /// true if [save data]; otherwise, false.
        /// </value>
        public bool SaveData { get; set; }

        /// <summary>
        /// Select Database Field ViewModel.
        /// </summary>
        private readonly SelectDatabaseFieldViewModel _selectDatabaseFieldViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDatabaseField"/> class.
        /// </summary>
        public SelectDatabaseField( )
        {
            // The view model is created before InitializeComponent so it exists before any binding
            // is set up.
            _selectDatabaseFieldViewModel = new SelectDatabaseFieldViewModel( );
            this.InitializeComponent( );
            this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
            this.LocalizeWindow( );
            // Assigning DataContext after InitializeComponent makes the XAML bindings pick up this
            // view model.
            this.DataContext = _selectDatabaseFieldViewModel;
        }

        /// <summary>
        /// Handles the Click event of the OKButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
          SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
        private void OKButton_Click( object sender, RoutedEventArgs e )
        {
            // SaveData is the only result the caller gets; it is true only when OK was clicked.
            this.SaveData = true;
            this.Close( );
        }

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
          SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
        private void CancelButton_Click( object sender, RoutedEventArgs e )
        {
            // SaveData defaults to false, so closing through the title bar or Escape reads the
            // same as Cancel; setting it here keeps a reused instance from reporting an earlier
            // OK.
            this.SaveData = false;
            this.Close( );
        }
    }
}
