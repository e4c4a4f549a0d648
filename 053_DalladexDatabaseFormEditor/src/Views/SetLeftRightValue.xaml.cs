namespace Dalladex.Database.FormEditor.Views
{
    using System.Windows;
    using SyneRa;
    using Dalladex.Database.FormEditor.ViewModels;
    using System.Windows.Interop;
    using Dalladex.UiLocalization;

	/// <summary>
	/// Interaction logic for SetLeftRightValue.xaml
	/// </summary>
    public partial class SetLeftRightValue
    {
		/// <summary>
		/// The view model is handed this window, so it reads Value and IsLeftValue from the dialog
		/// rather than holding its own copies.
		/// </summary>
		public SetLeftRightValueViewModel SetLeftRightValueViewModel { get; set; }

		public bool IsLeftValue { get; set; }

		public string Value { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SetLeftRightValue"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="isLeftValue">
		/// if set to <c>true</c> [is left value].
		/// </param>
		public SetLeftRightValue( string value, bool isLeftValue )
		{
			this.Value = value;
			this.IsLeftValue = isLeftValue;
			// Value and IsLeftValue are set before the view model is created, so it can read them
			// while it is being built.
			this.SetLeftRightValueViewModel = new SetLeftRightValueViewModel( this );

			this.InitializeComponent( );
			this.Icon = DalladexResources.GetWpfIcon( DalladexResources.Icons.dalladex );
			this.LocalizeWindow( );
			// Bindings resolve against the view model only once DataContext is assigned here.
			this.DataContext = this.SetLeftRightValueViewModel;
		}
    }
}
