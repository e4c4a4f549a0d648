/*
 * Shows up to eight editable values for manual updates during check-out, driven by
 * LibraryCheckOutController. ShowStep fetches eight column name/value pairs and collapses each
 * label and text box whose column name is empty. ProcessData hands the eight texts back to the
 * controller in slot order. The focus helpers only consider visible text boxes, so the first and
 * last focusable boxes depend on which columns are configured. The step is offered only when the
 * controller reports that manual updates are enabled.
 */
using System.Windows;
using System.Windows.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    /// <summary>
    /// Interaction logic for ManualUpdatesWizardStep.xaml
    /// </summary>
    public partial class ManualUpdatesWizardStep
    {
        // Constructor
        public ManualUpdatesWizardStep()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

         // Helper to setup an asset value pair
        private void SetColumnInfo(TextBlock fieldNameTextBlock, TextBox fieldValueTextBox, string columnName, string columnValue)
        {
            // Are we using this field
            var isUsingField = string.IsNullOrEmpty(columnName);
            // isUsingField is true when columnName is null or empty, and in that case both
            // controls are collapsed; a named column makes them visible.
            fieldNameTextBlock.Visibility = isUsingField ? Visibility.Collapsed : Visibility.Visible;
            fieldValueTextBox.Visibility = isUsingField ? Visibility.Collapsed : Visibility.Visible;

            // Text is written even for collapsed controls, so a hidden slot still carries its
            // columnValue into ProcessData.
            fieldNameTextBlock.Text = columnName;
            fieldValueTextBox.Text = columnValue;
        }

        // Verify the requirements of this step have been met before allowing the Next button to be pushed
        public override bool ProcessData()
        {
            // All eight boxes are passed in order 1 to 8, hidden ones included. Returning true
            // means this step never blocks the Next button.
            LibraryCheckOutController.Instance.SetManualUpdateFields(FieldValue1TextBox.Text, FieldValue2TextBox.Text, FieldValue3TextBox.Text, FieldValue4TextBox.Text, FieldValue5TextBox.Text, FieldValue6TextBox.Text, FieldValue7TextBox.Text, FieldValue8TextBox.Text);
            return true;
        }

        // Checks to see if this step is allowed
        public override bool IsStepAllowed()
        {
            // The wizard's last-step check also consults this. When it returns false and the
            // return date step is also disallowed, the scan step becomes the final step.
            return LibraryCheckOutController.Instance.IsManualUpdateEnabled();
        }

        // Indicates the wizard has selected this step
        public override void ShowStep()
        {
            // The result is indexed 0 to 7, so the controller must supply at least eight pairs;
            // pair i fills FieldName(i+1) and FieldValue(i+1).
            var columnNameAndValues = LibraryCheckOutController.Instance.GetManualUpdateColumnNamesAndValues();

            // Set input field names
            SetColumnInfo(FieldName8TextBlock, FieldValue8TextBox, columnNameAndValues[7].Key, columnNameAndValues[7].Value);
            SetColumnInfo(FieldName7TextBlock, FieldValue7TextBox, columnNameAndValues[6].Key, columnNameAndValues[6].Value);
            SetColumnInfo(FieldName6TextBlock, FieldValue6TextBox, columnNameAndValues[5].Key, columnNameAndValues[5].Value);
            SetColumnInfo(FieldName5TextBlock, FieldValue5TextBox, columnNameAndValues[4].Key, columnNameAndValues[4].Value);
            SetColumnInfo(FieldName4TextBlock, FieldValue4TextBox, columnNameAndValues[3].Key, columnNameAndValues[3].Value);
            SetColumnInfo(FieldName3TextBlock, FieldValue3TextBox, columnNameAndValues[2].Key, columnNameAndValues[2].Value);
            SetColumnInfo(FieldName2TextBlock, FieldValue2TextBox, columnNameAndValues[1].Key, columnNameAndValues[1].Value);
            SetColumnInfo(FieldName1TextBlock, FieldValue1TextBox, columnNameAndValues[0].Key, columnNameAndValues[0].Value);
        }

        // Set the focus to the step
        public override void SetFocus()
        {
            // The first visible text box, in order 1 to 8, gets focus with its text selected so
            // that typing replaces it. If every slot is collapsed, nothing is focused.
            TextBox textBox = null;

            if (FieldValue1TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue1TextBox;
            }
            else if (FieldValue2TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue2TextBox;
            }
            else if (FieldValue3TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue3TextBox;
            }
            else if (FieldValue4TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue4TextBox;
            }
            else if (FieldValue5TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue5TextBox;
            }
            else if (FieldValue6TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue6TextBox;
            }
            else if (FieldValue7TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue7TextBox;
            }
            else if (FieldValue8TextBox.Visibility == Visibility.Visible)
            {
                textBox = FieldValue8TextBox;
            }

            if (textBox == null)
            {
                return;
            }

            textBox.SelectAll();
            textBox.Focus();
        }

        // Conveys to the wizard if the first Ui control on this step has focus
        public override bool DoesFirstControlHaveFocus()
        {
            // Only the first visible box counts. For example, with only columns 3 and 5 named,
            // this returns whether FieldValue3TextBox is focused. With no visible boxes it returns
            // true.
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
            if (FieldValue4TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue4TextBox.IsFocused;
            }
            if (FieldValue5TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue5TextBox.IsFocused;
            }
            if (FieldValue6TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue6TextBox.IsFocused;
            }
            if (FieldValue7TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue7TextBox.IsFocused;
            }
            if (FieldValue8TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue8TextBox.IsFocused;
            }

            return true;
        }

        // Conveys to the wizard if the last Ui control on this step has focus
        public override bool DoesLastControlHaveFocus()
        {
            // Mirrors the first-control check, scanning from box 8 downward. In the same example
            // the answer comes from FieldValue5TextBox, and no visible boxes again gives true.
            if (FieldValue8TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue8TextBox.IsFocused;
            }
            if (FieldValue7TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue7TextBox.IsFocused;
            }
            if (FieldValue6TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue6TextBox.IsFocused;
            }
            if (FieldValue5TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue5TextBox.IsFocused;
            }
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
            if (FieldValue1TextBox.Visibility == Visibility.Visible)
            {
                return FieldValue1TextBox.IsFocused;
            }

            return true;
        }

        // Loaded event
        private void UiWizardStepControlLoaded(object sender, RoutedEventArgs e)
        {
            // Which box gets focus here depends on the visibility set by the most recent ShowStep.
            // Before any ShowStep call, it depends on the controls' initial state.
            SetFocus();
        }
    }
}
