namespace Dalladex.Database.FormEditor.Views
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using SyneRa;
    using Dalladex.Database.FormEditor.ViewModels;
    using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
    using Dalladex.UiLocalization;
    using Microsoft.Windows.Controls;
    using DataGridColumn = System.Windows.Controls.DataGridColumn;

    /// <summary>
	/// Interaction logic for TextFileFormatDialog.xaml
	/// </summary>
    public partial class TextFileFormatDialog
    {
        /// <summary>
        /// Gets or sets the text FileFormatData data.
        /// </summary>
        /// <value>
        /// The text FileFormatData data.
        /// </value>
        public TextFileFormatData TextFileFormatData { get; set; }

        /// <summary>
        /// Gets or sets the file location.
        /// </summary>
        /// <value>
        /// The file location.
        /// </value>
        public string FileLocation { get; set; }

        private readonly TextFileFormatViewModel _textFileFormatViewModel;

        /// <summary>
		/// Initializes a new instance of the <see cref="TextFileFormatDialog"/> class.
		/// </summary>
        /// <param name="textFileFormatData">The text file FileFormatData data.</param>
		/// <param name="fileLocation">The file location.</param>
        public TextFileFormatDialog( TextFileFormatData textFileFormatData, string fileLocation )
        {
            // FileLocation and TextFileFormatData are set before the view model is created because
            // it receives this dialog and reads both from it.
            this.FileLocation = fileLocation;
            this.TextFileFormatData = textFileFormatData;
            this._textFileFormatViewModel = new TextFileFormatViewModel( this );
            this.InitializeComponent( );
            this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
            this.LocalizeWindow( );
            this.DataContext = this._textFileFormatViewModel;
        }

		/// <summary>
		/// Handles the MouseMove event of the PreviewRecordsTabItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		[ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "There is no reason to check the validity of the source." ),
		  SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "There is no reason to check the validity of the args." ) ]
		private void PreviewRecordsTabItem_OnMouseMove( object sender, MouseEventArgs e )
		{
			// Runs on each mouse move over the preview tab, but the null check means the widths
			// are captured only once, the first time the tab is selected; setting ColumnWidthList
			// back to null allows a fresh capture.
			if ( this.PreviewRecordsTabItem.IsSelected && (this._textFileFormatViewModel.ColumnWidthList == null))
			{
				this._textFileFormatViewModel.ColumnWidthList = new List<double>( );
				foreach ( DataGridColumn column in this.RecordsDataGrid.Columns )
				{
					// ActualWidth is the rendered width, so it is saved before the column is
					// narrowed, letting the view model keep the original widths in column order.
					this._textFileFormatViewModel.ColumnWidthList.Add( column.ActualWidth );
					// Every column is then shrunk to a fixed width of 20 device-independent
					// pixels.
					column.Width = 20.0;
				}
			}
		}
    }
}
