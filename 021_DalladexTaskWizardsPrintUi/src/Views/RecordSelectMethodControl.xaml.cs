/*
 * WPF control offering two radio buttons and reporting the choice as a RecordSelectionMethods
 * value. Double-clicking either button raises NextButtonClicked. Two focus queries tell a host
 * whether focus sits on the first or last visible button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.TaskWizards.Print.Ui.Views
{
	/// <summary>
	///     Interaction logic for RecordSelectMethodControl.xaml
	/// </summary>
	public partial class RecordSelectMethodControl : IVb6CompatWpfControl
	{
		public delegate void NextButtonClickedHandler();

		public event NextButtonClickedHandler NextButtonClicked;

		public RecordSelectMethodControl()
		{
			InitializeComponent();
			this.LocalizeUserControl();
		}

		public RecordSelectionMethods GetSelectionMethod()
		{
			// IsChecked is a nullable bool, and Convert.ToBoolean turns null into false, so an
			// unchecked or indeterminate single-record button selects the list method.
			return Convert.ToBoolean(SingleRecordRadioButton.IsChecked) 
				? RecordSelectionMethods.SearchForSingleRecord 
				: RecordSelectionMethods.SelectRecordFromList;
		}

		private void SingleRecordRadioButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			RaiseNextClicked();
		}

		private void RecordListOptionButtonDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			RaiseNextClicked();
		}

		private void RaiseNextClicked()
		{
			NextButtonClicked?.Invoke();
		}

		private void SingleRecordRadioButton_Unchecked(object sender, RoutedEventArgs e)
		{
		}

		public bool DoesFirstControlHaveFocus()
		{
			// If the single-record button is hidden, the list button counts as first: it must have
			// focus unless it is hidden too.
			return SingleRecordRadioButton.Visibility == Visibility.Visible ? SingleRecordRadioButton.IsFocused : RecordListOptionButton.Visibility != Visibility.Visible || RecordListOptionButton.IsFocused;
		}

		public bool DoesLastControlHaveFocus()
		{
			return RecordListOptionButton.Visibility == Visibility.Visible ? RecordListOptionButton.IsFocused : SingleRecordRadioButton.Visibility != Visibility.Visible || SingleRecordRadioButton.IsFocused;
		}
	}
}
