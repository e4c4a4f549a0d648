namespace Dalladex.Database.FormEditor.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interop;
    using SyneRa;
    using Dalladex.UiLocalization;

    /// <summary>
    /// Interaction logic for RenameFilterDialog.xaml
    /// </summary>
    public partial class RenameFilterDialog
    {
        /// <summary>
        /// Gets or sets the new name.
        /// </summary>
        /// <value>
        /// The new name.
        /// </value>
        public string NewName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameFilterDialog"/> class.
        /// </summary>
        /// <param name="filterName">
        /// Name of the filter.
        /// </param>
        public RenameFilterDialog( string filterName )
        {
            // The title text and the text box are filled in from filterName only after
            // InitializeComponent, because the named elements exist only once the XAML has loaded.
            this.InitializeComponent( );
            this.TitleTextBlock.Text = "Enter a new name for " + filterName;
            this.EditTextBox.Text = filterName;
            // NewName starts as the old name, so closing by Cancel, Escape or the title bar leaves
            // it unchanged and callers cannot tell a cancel from an unchanged OK by this value
            // alone.
            this.NewName = filterName;
            this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
            this.LocalizeWindow( );
        }

        /// <summary>
        /// Handles the Click event of the ButtonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
          SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
        private void ButtonOK_OnClick( object sender, RoutedEventArgs e )
        {
            // Only OK copies the edited text; the text is taken as typed, so an empty or duplicate
            // name reaches the caller unchecked.
            this.NewName = this.EditTextBox.Text;
            this.Close( );
        }

        /// <summary>
        /// Handles the Click event of the ButtonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
          SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
        private void ButtonCancel_OnClick( object sender, RoutedEventArgs e )
        {
            // Cancel leaves NewName at the original filter name set in the constructor.
            this.Close( );
        }
    }
}
