using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{		
	public partial class SettingsWindow : DalladexWindow
	{			
			#region "Member Fields"

			/// <summary>
			/// Member field to store the loan period settings.
			/// </summary>
			private LibraryCheckOutSettings _libraryCheckOutSettings;

			#endregion

			#region "Constructors"
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SettingsWindow()
		{
			InitializeComponent();
			UiLocalizationUtilities.LocalizeWindow(this);
			// Both combo boxes are filled before WriteValuesToUi can set their SelectedValue.
			LoadLoanPeriodUnitsComboBox();
            LoadTimeOptionsComboBox();
		}

			#endregion

			#region "Public Methods"

			/// <summary>
			/// Called to populate the UI with values from an instance of a loan period settings object.
			/// </summary>
			/// <param name="originalLibraryCheckOutSettings">The checkout settings object to load from.</param>
			public void WriteValuesToUi(LibraryCheckOutSettings originalLibraryCheckOutSettings)
			{
				// ReadValuesFromUi writes into this field and returns it. The object passed in is
				// only read, to fill the controls.
				_libraryCheckOutSettings = originalLibraryCheckOutSettings.DeepClone();
				LoanPeriodIntegerUpDown.Value = originalLibraryCheckOutSettings.LoanPeriod;
				LoanPeriodUnitsComboBox.SelectedValue = originalLibraryCheckOutSettings.LoanPeriodUnit;
                LoanPeriodTimeComboBox.SelectedValue = originalLibraryCheckOutSettings.LoanPeriodTime;
                LoanPeriodFixedTimePicker.Value = originalLibraryCheckOutSettings.LoanPeriodFixedTime;
                ShowTimeCheckBox.IsChecked = originalLibraryCheckOutSettings.ShowTime;
                // Called once every value is in place. Setting the unit above raises
                // SelectionChanged while the time combo may still be empty, and ToggleTimeUi
                // returns early in that case.
                ToggleTimeUi();
            }

			/// <summary>
			/// Called to retrieve the values in the UI to an instance of a loan period settings object that is ready
			/// to be persisted to the Workstation Settings file.
			/// </summary>
			/// <returns>Loan period settings object to be persisted to the Workstation Settings file.</returns>
			public LibraryCheckOutSettings ReadValuesFromUi()
			{
				// An empty up-down converts to a loan period of 0.
				_libraryCheckOutSettings.LoanPeriod = Convert.ToInt32(LoanPeriodIntegerUpDown.Value);
				// Unboxing a null SelectedValue to the enum throws, so both combo boxes need a
				// selection here.
				_libraryCheckOutSettings.LoanPeriodUnit = (LibraryCheckOutSettings.LoanPeriodUnitOptions)LoanPeriodUnitsComboBox.SelectedValue;
                _libraryCheckOutSettings.LoanPeriodTime = (LibraryCheckOutSettings.LoanPeriodTimeOptions)LoanPeriodTimeComboBox.SelectedValue;
                _libraryCheckOutSettings.LoanPeriodFixedTime = LoanPeriodFixedTimePicker.Value;
                // An indeterminate check state is saved as false.
                _libraryCheckOutSettings.ShowTime = ShowTimeCheckBox.IsChecked == true;
				return _libraryCheckOutSettings;
			}

			#endregion

			#region "Private Methods"

			/// <summary>
			/// Called to populate the units ComboBox.
			/// </summary>
			private void LoadLoanPeriodUnitsComboBox()
			{
				// Value as the path makes SelectedValue the enum itself, as assigned and cast back
				// above.
				LoanPeriodUnitsComboBox.SelectedValuePath = @"Value";
				LoanPeriodUnitsComboBox.DisplayMemberPath = @"Description";
				LoanPeriodUnitsComboBox.ItemsSource = Localization.GetValueDescriptionsForTimePeriodUnits();
        }

      private void LoadTimeOptionsComboBox()
      {
        LoanPeriodTimeComboBox.SelectedValuePath = @"Value";
        LoanPeriodTimeComboBox.DisplayMemberPath = @"Description";
        LoanPeriodTimeComboBox.ItemsSource = Localization.GetValueDescriptsionForTimeOptions();
      }

      /// <summary>
      /// Called to determine if the proposed settings are valid.
      /// </summary>
      /// <returns>True if the settings are valid; False otherwise.</returns>
      private bool AreSettingsValid()
			{
				return true;
			}

            private void ToggleTimeUi()
            {
                // Both SelectionChanged handlers call this, including during load before both
                // selections exist.
                if (LoanPeriodUnitsComboBox.SelectedValue == null || LoanPeriodTimeComboBox.SelectedValue == null)
                {
                    return;
                }

                var selectedUnitsValue = (LibraryCheckOutSettings.LoanPeriodUnitOptions)LoanPeriodUnitsComboBox.SelectedValue;
                // An Hours period disables the time choice, as the due date calculation applies no
                // fixed time to it. The fixed-time picker shows only for another unit with
                // SpecificTime, for example Days with SpecificTime.
                var hideTimeSettings = selectedUnitsValue == LibraryCheckOutSettings.LoanPeriodUnitOptions.Hours;

                var enableTimeUi = !hideTimeSettings;
                var hideFixedTimeUi = !(enableTimeUi && (LibraryCheckOutSettings.LoanPeriodTimeOptions)LoanPeriodTimeComboBox.SelectedValue == LibraryCheckOutSettings.LoanPeriodTimeOptions.SpecificTime);

                TimeTextBlock.IsEnabled = enableTimeUi;
                LoanPeriodTimeComboBox.IsEnabled = enableTimeUi;                
                // Hidden, not Collapsed, keeps the column's size, so the SizeToContent window does
                // not resize.
                LoanPeriodFixedTimePicker.Visibility = hideFixedTimeUi ? Visibility.Hidden : Visibility.Visible;
            }

			#endregion

			#region "UI Event Handlers"

			/// <summary>
			/// Called when the 'OK' button is clicked.
			/// </summary>
			/// <param name="sender">The object that sent the event.</param>
			/// <param name="e">Information generated by this event.</param>
			private void ButtonOkClick(object sender, RoutedEventArgs e)
			{
				ReadValuesFromUi();
				if (!AreSettingsValid())
				{
					return;
				}
				DialogResult = true;
				Hide();
			}

			/// <summary>
			/// Called when the help button is pressed.
			/// </summary>
			/// <param name="sender">The object that sent the event.</param>
			/// <param name="e">Information generated by this event.</param>
			private void ButtonHelpClick(object sender, RoutedEventArgs e)
			{
				DalladexHelp.OpenHelp(HelpContextId.LoanPeriod);
			}

            /// <summary>
            /// Called when the window is displayed
            /// </summary>
            /// <param name="sender">The object that sent the event.</param>
            /// <param name="e">Information generated by this event.</param>
            private void DalladexWindowContentRendered(object sender, EventArgs e)
            {
                LoanPeriodIntegerUpDown.Focus();
            }

            private void LoanPeriodUnitsComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                ToggleTimeUi();
            }

            private void LoanPeriodTimeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                ToggleTimeUi();
            }

            #endregion
        }
}
