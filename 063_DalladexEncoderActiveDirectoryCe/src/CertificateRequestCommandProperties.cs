using System;
using System.Collections.Generic;
using System.Windows;
using Dalladex.Desktop.Wpf.Controls.Extensions;

// dalladex-encoders-ui imports
using Dalladex.Encoder.ActiveDirectoryCertificateServices;

// core imports
using SyneRa;

// UI framework imports
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.ActiveDirectoryCertificateServices.Ui {
	/// <summary>
	/// Interaction logic for CertificateRequestCommandProperties.xaml
    /// 
    /// This class allows administrators to configure a command 
    /// object that issues Active Directory Certificate Services
    /// certificate requests.
	/// </summary>
	public partial class CertificateRequestCommandProperties : Window {

		#region Constructors

		/// <summary>
        /// Constructs the form.
		/// </summary>
		public CertificateRequestCommandProperties() {
			InitializeComponent();
			// Localization runs after InitializeComponent so the named elements already exist.
			Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexEncoders);
            UiLocalizationUtilities.LocalizeWindow(this);
		}

		/// <summary>
		/// Constructs the form and performs initial data bindings.
		/// </summary>
		/// <param name="command">
		/// <para>
		/// The Active Directory Certificate Services certificate request command to
		/// initially bind to the form.
		/// </para>
		/// </param>
		/// <param name="columnNames">
		/// <para>
		/// The list of column names to be used for populating Active Directory username 
		/// field mapper. 
		/// </para>
		/// </param>
		public CertificateRequestCommandProperties(
			CertificateRequestCommand command,
			IEnumerable<string> columnNames
		) : this() {
			// abort if no command specified
			if (command == null) {
				// With a null command the combo box stays unfilled and both fields stay empty, so
				// OK will refuse to close until values are entered.
				return;
			}

			// bind data
			FillUserNameFieldComboBox(columnNames);
			TemplateNameTextBox.Text = command.TemplateName;
			// The selection is set after ItemsSource is filled, so the stored column can match an
			// item in the list.
			usernameFieldComboBox.SetSelectedValue(command.ActiveDirectoryUserNameColumn);
		}

		#endregion

		#region Instance Method

		/// <summary>
		/// Returns the command based on what's been entered in this form.
		/// 
		/// Always check DialogResult before applying the command.
		/// </summary>
		/// <returns>
		/// <para>
		/// The command based on what's been entered in this form.
		/// </para>
		/// </returns>
		public CertificateRequestCommand ReadUi() {
			// The template name is trimmed here just as OK validates it, so surrounding spaces
			// never reach the command.
			CertificateRequestCommand command = new CertificateRequestCommand() {
				ActiveDirectoryUserNameColumn = usernameFieldComboBox.GetSelectedValueString(),
				TemplateName = TemplateNameTextBox.Text.Trim()
			};
			return command;
		}

		#endregion

		#region UI Initialization Methods/Events

		/// <summary>
		/// Populates the UserName ComboBox using the passed record field names.
		/// </summary>
		/// <param name="recordFieldNames">
		/// <para>
		/// The record field names used to create binding for the UserName ComboBox.
		/// </para>
		/// </param>
		private void FillUserNameFieldComboBox(IEnumerable<string> recordFieldNames) {
			usernameFieldComboBox.ItemsSource = recordFieldNames;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Validates the form values and closes the form.
		/// </summary>
		/// <param name="sender">
		/// <para>
		/// The sender of this event.
		/// </para>
		/// </param>
		/// <param name="e">
		/// <para>
		/// The event arguments.
		/// </para>
		/// </param>
		private void ButtonOkClick(object sender, RoutedEventArgs e) {
			// ensure that the template name is not empty
			if (String.IsNullOrEmpty(TemplateNameTextBox.Text.Trim())) {
                // handle failed validation
                MessageBox.Show(
					UiLocalizationUtilities.Translate("Please enter the name of the template to be used during enrollment."),
                    UiLocalizationUtilities.Translate("Error")
				);
                // Returning leaves the dialog open so the entry can be corrected.
                return;
            }

			// ensure that the user name field is not empty
			if (String.IsNullOrEmpty(usernameFieldComboBox.Text.Trim())) {
                // handle failed validation
                MessageBox.Show(
					UiLocalizationUtilities.Translate("Please select the record field that contains the user's Active Directory username."),
                    UiLocalizationUtilities.Translate("Error")
				);
                return;
            }

			// close the window
			DialogResult = true;
			Close();
		}

		/// <summary>
		/// Focuses the template name field.
		/// </summary>
		/// <param name="sender">
		/// <para>
		/// The sender of this event.
		/// </para>
		/// </param>
		/// <param name="e">
		/// <para>
		/// The event arguments.
		/// </para>
		/// </param>
		private void WindowActivated(object sender, EventArgs e) {
			// This runs on every activation, so focus returns to the template name whenever the
			// window regains focus.
			TemplateNameTextBox.Focus();
		}

		#endregion
	}
}
