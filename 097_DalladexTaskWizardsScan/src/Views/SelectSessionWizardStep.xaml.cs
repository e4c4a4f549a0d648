/*
 * A wizard step that lets the user either reuse an existing session name or start a new one.
 * ShowStep loads the names from the shared ScanWizardController and preselects one. It then calls
 * ToggleView to sync the radio buttons, the list's enabled state and the Next button. ProcessData
 * writes the choice back to the controller: either the selected name, or an empty name plus the
 * AddSession event when a new session is chosen. The radio-button and selection handlers re-run
 * ToggleView or re-request Next, so the button tracks the current choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.TaskWizards.Scan.Controllers;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.TaskWizards.Scan.Views
{
    public partial class SelectSessionWizardStep
    {
        /// <summary>
        /// A null IsChecked counts as false here, so only an explicit check reports true.
        /// </summary>
        public bool IsCreateNewActivitySession => newSessionRadioButton.IsChecked == true;

        public event EventHandler AddSession;

        #region Public Methods

        public SelectSessionWizardStep()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns early while noDataTextBlock is not set. With zero names the no-data text is
        /// shown; with any names it is hidden and the list shows them.
        /// </summary>
        private void LoadDataGrid()
        {
            if (noDataTextBlock == null)
            {
                return;
            }

            List<string> names = ScanWizardController.Instance().GetSessionNames();

            noDataTextBlock.Visibility = (names.Count > 0) ? Visibility.Hidden : Visibility.Visible;

            sessionsListBox.ItemsSource = names;
        }

        /// <summary>
        /// The controller's stored SessionName wins when it is non-empty and present in the list,
        /// and it also checks the select-existing button. Otherwise the first item is chosen if
        /// nothing is selected yet. An empty list leaves everything unchanged.
        /// </summary>
        private void SelectRecord()
        {
            if (sessionsListBox.Items.Count < 1)
            {
                return;
            }

            string sessionName = ScanWizardController.Instance().SessionName;

            if (!string.IsNullOrEmpty(sessionName) && sessionsListBox.Items.Contains(sessionName))
            {
                selectSessionRadioButton.IsChecked = true;
                sessionsListBox.SelectedItem = sessionName;
            }

            if (sessionsListBox.SelectedItem == null)
            {
                sessionsListBox.SelectedItem = sessionsListBox.Items[0];
            }
        }

        /// <summary>
        /// An empty list forces new-session on. Next is enabled when new-session is checked or a
        /// list item is selected. The list is disabled while new-session is checked and takes focus
        /// otherwise.
        /// </summary>
        private void ToggleView()
        {
            if (sessionsListBox.Items.Count < 1)
            {
                newSessionRadioButton.IsChecked = true;
            }

            SendRequestEnableNextButton(
                (newSessionRadioButton.IsChecked == true) || (sessionsListBox != null && sessionsListBox.SelectedItem != null));

            sessionsListBox.IsEnabled = newSessionRadioButton.IsChecked != true;

            if (sessionsListBox.IsEnabled)
            {
                sessionsListBox.Focus();
            }
        }

        #endregion Private Methods

        #region Public Overrides

        /// <summary>
        /// Always returns true. For an existing session the selected name is stored in the
        /// controller. For a new session the stored name is cleared and AddSession is raised so a
        /// subscriber can handle creation.
        /// </summary>
        public override bool ProcessData()
        {


            ScanWizardController controller = ScanWizardController.Instance();


            if (selectSessionRadioButton.IsChecked == true)
            {
                controller.SessionName = sessionsListBox.SelectedValue.ToString();
            }
            else
            {
                controller.SessionName = string.Empty;
                OnAddSession(this, new EventArgs());
            }

            return true;
        }

        /// <summary>
        /// Order matters: SelectRecord reads the items LoadDataGrid just bound, and ToggleView
        /// depends on both the item count and the selection.
        /// </summary>
        public override void ShowStep()
        {
            LoadDataGrid();
            SelectRecord();
            ToggleView();
        }

        public override bool DoesFirstControlHaveFocus()
        {
            return selectSessionRadioButton.IsFocused || newSessionRadioButton.IsFocused;
        }

        public override bool DoesLastControlHaveFocus()
        {
            // The new-session button counts as both first and last focused control.
            return sessionsListBox.IsFocused || newSessionRadioButton.IsFocused;
        }

        #endregion Public Overrides

        #region Private Event Handlers

        private void OnAddSession(object sender, EventArgs e)
        {
            if (AddSession != null)
            {
                AddSession(sender, e);
            }
        }

        #endregion Private Event Handlers

        #region Control Event Handlers

        private void SessionsListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SendRequestEnableNextButton(sessionsListBox.SelectedItem != null);
        }

        private void NewSessionRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            ToggleView();
        }

        /// <summary>
        /// Returns early while sessionsListBox is not yet set. With an empty list, selecting an
        /// existing session is impossible, so new-session is checked instead.
        /// </summary>
        private void SelectSessionRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            if (sessionsListBox == null)
            {
                return;
            }

            if (sessionsListBox.Items.Count > 0)
            {
                ToggleView();
                return;
            }

            // if there are no items then force this checkbox to be unchecked and use the new session checkbox
            newSessionRadioButton.IsChecked = true;
        }

        /// <summary>
        /// Double-clicking a session or the new-session button accepts the choice and advances the
        /// wizard.
        /// </summary>
        private void SessionDataGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SendRequestMoveForward();
        }

        private void NewSessionRadioButtonMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SendRequestMoveForward();
        }

        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            ToggleView();
        }

        #endregion Control Event Handlers
    }
}
