/*
 * A WPF user control edits one report field filter with a check box labelled with the field name,
 * a combo box of comparison methods and a match text box. WriteValuesToUi loads a FilterCriteria
 * into the controls, and ReadValuesFromUi copies the user's choices back into a criteria object
 * supplied by the caller. IsInputValid and SetErrorState let the owner validate the input and mark
 * the field. ToggleUi keeps the combo and text box enabled only while the check box is checked.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database;
using Dalladex.Database.FilterUi;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.VeldaVio.Reports.Views
{
    using Localization = Dalladex.Database.FilterUi.Localization;

    public partial class ReportFieldFilterControl
    {
        /// <summary>
        /// The combo is filled right after InitializeComponent because the named controls exist
        /// only from then on. WriteValuesToUi selects items by tag, so the items must be present
        /// before it is called.
        /// </summary>
        public ReportFieldFilterControl()
        {
            InitializeComponent();
            this.LocalizeUserControl();
            FillComboWithCompareMethods();
        }

        public void WriteValuesToUi(string reportFieldName, string columnName, FilterCriteria filterCriteria)
        {
            checkBoxUseFieldFilter.Content = reportFieldName;

            if (filterCriteria == null)
            {
                checkBoxUseFieldFilter.IsChecked = false;
                ComboBoxCompareMethod.SelectedIndex = 0;
                TextBoxMatchString.Text = "";
            }
            else
            {
                // The box is checked only when the criteria's left value names this control's
                // column, compared case-insensitively, so "Name" matches "NAME". Criteria for
                // another column leave it unchecked but still load their compare method and match
                // text.
                checkBoxUseFieldFilter.IsChecked = string.Equals(columnName, filterCriteria.LeftValue.Value.ToString(), System.StringComparison.InvariantCultureIgnoreCase);
                // Each item's tag holds the enum's integer value, so the selection is matched on
                // that integer's invariant string, for example "0" rather than the enum name.
                ComboBoxCompareMethod.SelectIndexByItemTag(((int)filterCriteria.CompareMethod).ToString(System.Globalization.CultureInfo.InvariantCulture));
                TextBoxMatchString.Text = filterCriteria.RightValue.Value.ToString();
            }
            // Setting IsChecked in code does not raise Click, so the enabled state is synced here
            // by hand.
            ToggleUi();
        }

        /// <summary>
        /// The caller's criteria object is changed in place and must not be null. The values are
        /// written even when the box is unchecked, and useReportFilter reports the check box alone.
        /// </summary>
        public void ReadValuesFromUi(out bool useReportFilter, ref FilterCriteria filterCriteria)
        {
            useReportFilter = checkBoxUseFieldFilter.IsChecked == true;

            var integerForCompareMethodEnum = 0;
            // If nothing is selected or the tag does not parse as an integer, the existing compare
            // method is kept.
            if (int.TryParse(ComboBoxCompareMethod.GetTagFromSelectedItem(), out integerForCompareMethodEnum))
            {
                filterCriteria.CompareMethod = (DalladexCompareMethod)integerForCompareMethodEnum;
            }

            // The match text is always stored as a string value, untrimmed, whatever type the
            // right value had before.
            filterCriteria.RightValue.ColumnValueType = JdoColumnValueType.String;
            filterCriteria.RightValue.Value = TextBoxMatchString.Text;
        }

        public bool IsInputValid()
        {
            if (checkBoxUseFieldFilter.IsChecked != true)
            {
                return true;
            }
            // An unchecked filter is always valid. A checked one needs at least one non-space
            // character, so "  " fails.
            return !string.IsNullOrEmpty(TextBoxMatchString.Text.Trim());
        }

        public void SetErrorState(bool isErrorPresent)
        {
            checkBoxUseFieldFilter.Foreground = isErrorPresent ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// Up to eight methods are added in a fixed order, and any method whose translated text is
        /// empty is skipped. Index 0 therefore means Equal only when Equal's text is non-empty. The
        /// items are cleared first so that a repeat call does not duplicate them.
        /// </summary>
        private void FillComboWithCompareMethods()
        {
            ComboBoxCompareMethod.Items.Clear();
            var comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.Equal).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.Equal)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.Matches).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.Matches)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.NotEqual).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.NotEqual)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.NotMatches).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.NotMatches)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.Like).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.Like)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.Contains).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.Contains)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.NotLike).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.NotLike)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
            comparisonText = Localization.GetDisplayTextForComparisonMethod(DalladexCompareMethod.NotContains).Translate();
            if (false == string.IsNullOrEmpty(comparisonText))
            {
                var comboBoxItem = new ComboBoxItem
                {
                    Content = comparisonText,
                    Tag = ((int)DalladexCompareMethod.NotContains)
                };
                ComboBoxCompareMethod.Items.Add(comboBoxItem);
            }
        }

        private void ToggleUi()
        {
            // IsChecked is nullable, and an indeterminate state counts as unchecked here.
            ComboBoxCompareMethod.IsEnabled = checkBoxUseFieldFilter.IsChecked == true;
            TextBoxMatchString.IsEnabled = ComboBoxCompareMethod.IsEnabled;
        }

        /// <summary>
        /// Re-syncs the enabled state each time the user clicks the check box.
        /// </summary>
        private void CheckBoxUseFieldFilterClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ToggleUi();
        }
    }
}
