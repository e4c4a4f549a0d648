/*
 * WPF user control with two checkboxes that converts between their states and an
 * AcsAdvancedOptions object. The constructor loads the XAML and localizes it. InitializeControls
 * must then set the translated description and the captions, passing the ACS name to Translate,
 * and fill the boxes from the given options. GetAdvancedOptions builds a new options object from
 * the current checkbox states.
 */
using System.Windows;
using System.Windows.Controls;

using Dalladex.UiLocalization;

namespace Dalladex.AccessControl.Base.Views
	{
	/// <summary>
	/// Interaction logic for AdvancedOptionsControl.xaml
	/// </summary>
	public partial class AdvancedOptionsControl : UserControl
		{
		public AdvancedOptionsControl ()
			{
			InitializeComponent ();
			UiLocalizationUtilities.LocalizeUserControl (this);
			}

		public void InitializeControls (string acsName, AcsAdvancedOptions advancedOptions)
			{
			// Update editable description
			this.TextBlockDesc.Text = UiLocalizationUtilities.Translate (Localization.AdvancedOptionsDescription);

			// Update editable checkbox captions
			this.checkBoxUpdateOnEdit.Content = UiLocalizationUtilities.Translate (Localization.UpdateOnEditCaption, acsName);
			this.checkBoxDeleteOnDeactivate.Content = UiLocalizationUtilities.Translate (Localization.DeleteOnDeactivateCaption, acsName);

			// Populate controls
			this.WriteValuesToUi (advancedOptions);
			}

		public AcsAdvancedOptions GetAdvancedOptions ()
			{
			return this.ReadValuesFromUi ();
			}

		#region Write settings to UI

		private void WriteValuesToUi (AcsAdvancedOptions advancedOptions)
			{
			// With null options the checkboxes keep whatever state they already had.
			if (advancedOptions == null)
				return;

			this.checkBoxUpdateOnEdit.IsChecked = advancedOptions.UpdateUserWhenEditing;
			this.checkBoxDeleteOnDeactivate.IsChecked = advancedOptions.DeleteOnDeactivate;
			}

		private AcsAdvancedOptions ReadValuesFromUi ()
			{
			AcsAdvancedOptions newOptionsData = new AcsAdvancedOptions ();

			// IsChecked is a nullable bool, so an indeterminate or null box reads as false.
			newOptionsData.UpdateUserWhenEditing = this.checkBoxUpdateOnEdit.IsChecked == true;
			newOptionsData.DeleteOnDeactivate = this.checkBoxDeleteOnDeactivate.IsChecked == true;

			return newOptionsData;
			}
		#endregion
		}
	}
