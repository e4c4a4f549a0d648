namespace Dalladex.Database.FormEditor.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Interop;
    using SyneRa;
    using Dalladex.UiLocalization;

    /// <summary>
	/// Interaction logic for ViewTextFileDialog.xaml
	/// </summary>
    public partial class ViewTextFileDialog
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewTextFileDialog"/> class.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="filePath">The file path.</param>
		public ViewTextFileDialog( string content, string filePath )
		{
			this.InitializeComponent( );
			// AppendText adds to the existing document rather than replacing it, so the content
			// follows whatever empty paragraph the RichTextBox starts with.
			this.RichTextBox.AppendText( content );
			// This title is built in code and LocalizeWindow is not called, so the text stays
			// unlocalized; a null filePath gives empty brackets.
			this.Title = "Contents of [" + filePath + "]";
		}

		/// <summary>
		/// Handles the Click event of the ButtonClose control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		[ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
		  SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
		private void ButtonClose_OnClick( object sender, RoutedEventArgs e )
		{
			this.Close( );
		}
    }
}
