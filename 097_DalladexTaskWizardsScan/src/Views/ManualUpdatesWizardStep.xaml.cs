namespace Dalladex.TaskWizards.Scan.Views
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using Dalladex.TaskWizards.Scan.Controllers;
    using Dalladex.UiLocalization;
    using Dalladex.UiWizard;

    #endregion Using Directives

    public partial class ManualUpdatesWizardStep : UiWizardStepControl
    {
        #region Constructors

        /// <summary>
        /// This is the constructor for the ManualUpdatesWizardStep.
        /// </summary>
        public ManualUpdatesWizardStep()
            : base()
        {
            this.InitializeComponent();
            this.LocalizeUserControl();
        }
        #endregion Constructors

        #region Private Functions

        /// <summary>
        /// An empty or null column name hides both the label and its text box, so unused field
        /// slots take no space in the grid.
        /// </summary>
        private void SetColumnInfo(TextBlock fieldNameTextBlock, TextBox fieldValueTextBox, string columnName, string columnValue)
        {
            bool columnIsHidden = string.IsNullOrEmpty(columnName);
            fieldNameTextBlock.Visibility = columnIsHidden ? Visibility.Collapsed : Visibility.Visible;
            fieldValueTextBox.Visibility = columnIsHidden ? Visibility.Collapsed : Visibility.Visible;
            fieldNameTextBlock.Text = columnName;
            fieldValueTextBox.Text = columnValue;
            // Preselects the value so typing replaces it rather than appending.
            fieldValueTextBox.SelectAll();
            fieldNameTextBlock.Focus();
        }
        #endregion Private Functions

        #region Base Class Overrides

        /// <summary>
        /// Called after 'Next' or 'Finish' button is clicked. This method should call the appropriate controller
        /// to process any necessary database updates.
        /// </summary>
        /// <returns>False, if any necessary updates fail.</returns>
        public override bool ProcessData()
        {
            // Hidden boxes still pass their text, which ShowStep set to the value of an unnamed
            // column.
            ScanWizardController.Instance().SetManualUpdateFields(FieldValue1TextBox.Text, FieldValue2TextBox.Text, FieldValue3TextBox.Text, FieldValue4TextBox.Text);
            return true;
        }

        /// <summary>
        /// Called after 'Next' action causes this step to become the active visible step.
        /// </summary>
        public override void ShowStep()
        {
            // Indexes 0 to 3 are read directly, so the controller must return at least four
            // entries, with empty keys for unused fields.
            var columns = ScanWizardController.Instance().GetManualUpdateColumnNamesAndValues();
            // Filled from last to first so that field 1 is handled last.
            this.SetColumnInfo(FieldName4TextBlock, FieldValue4TextBox, columns[3].Key, columns[3].Value);
            this.SetColumnInfo(FieldName3TextBlock, FieldValue3TextBox, columns[2].Key, columns[2].Value);
            this.SetColumnInfo(FieldName2TextBlock, FieldValue2TextBox, columns[1].Key, columns[1].Value);
            this.SetColumnInfo(FieldName1TextBlock, FieldValue1TextBox, columns[0].Key, columns[0].Value);
        }

        /// <summary>
        /// Update the controls on the step to have focus.. or simply select this.
        /// </summary>
        public override void SetFocus()
        {
            // Focuses the first visible value box in top to bottom order; if all four are hidden
            // nothing receives focus.
            TextBox focusControl = null;
            if (FieldValue1TextBox.Visibility == Visibility.Visible)
            {
                focusControl = FieldValue1TextBox;
            }
            else if (FieldValue2TextBox.Visibility == Visibility.Visible)
            {
                focusControl = FieldValue2TextBox;
            }
            else if (FieldValue3TextBox.Visibility == Visibility.Visible)
            {
                focusControl = FieldValue3TextBox;
            }
            else if (FieldValue4TextBox.Visibility == Visibility.Visible)
            {
                focusControl = FieldValue4TextBox;
            }

            if (focusControl != null)
            {
                focusControl.SelectAll();
                focusControl.Focus();
            }
        }

        /// <summary>
        /// Does the first control on a step have focus?
        /// </summary>
        /// <returns>True, if the first control has focus.</returns>
        public override bool DoesFirstControlHaveFocus()
        {
            // The first visible box counts as the first control; with every box hidden this
            // returns true.
            if (FieldValue1TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue1TextBox.IsFocused;
            }
            if (FieldValue2TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue2TextBox.IsFocused;
            }
            if (FieldValue3TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue3TextBox.IsFocused;
            }
            return (FieldValue4TextBox.Visibility != Visibility.Visible) || FieldValue4TextBox.IsFocused;
        }

        /// <summary>
        /// Does the last control on a step have focus?
        /// </summary>
        /// <returns>True, if the last control has focus.</returns>
        public override bool DoesLastControlHaveFocus()
        {
            // Mirrors DoesFirstControlHaveFocus from the bottom up; with every box hidden this
            // also returns true.
            if (FieldValue4TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue4TextBox.IsFocused;
            }
            if (FieldValue3TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue3TextBox.IsFocused;
            }
            if (FieldValue2TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue2TextBox.IsFocused;
            }
            return (FieldValue1TextBox.Visibility != Visibility.Visible) || FieldValue1TextBox.IsFocused;
        }

        #endregion Base Class Overrides

        #region Event Handlers
        /// <summary>
        /// Runs after layout so focus lands on a box whose visibility ShowStep has already set.
        /// </summary>
        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            this.SetFocus();
        }
        #endregion Event Handlers
    } // End of Class
}
