/*
 * Code-behind for a panel of two checkboxes that edits an AcsAdvancedOptions object.
 * InitializeControls sets localized captions naming the access system and then shows the current
 * values. GetAdvancedOptions builds a new options object from the checkbox states.
 */
using Dalladex.UiLocalization;

namespace Dalladex.AccessConnector.Base.Views
{
    /// <summary>
    /// Interaction logic for AdvancedOptionsControl.xaml
    /// </summary>
    public partial class AdvancedOptionsControl
    {
        public AdvancedOptionsControl()
        {
            // Localization runs right after the XAML is built, so the named controls already
            // exist.
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        public void InitializeControls(string acsName, AcsAdvancedOptions advancedOptions)
        {
            TextBlockDesc.Text         = Localization.AdvancedOptionsDescription.Translate();
            checkBoxUpdateOnEdit.Content     = Localization.UpdateOnEditCaption.Translate(acsName);
            checkBoxDeleteOnDeactivate.Content = Localization.DeleteOnDeactivateCaption.Translate(acsName);

            WriteValuesToUi(advancedOptions);
        }

        public AcsAdvancedOptions GetAdvancedOptions()
        {
            return ReadValuesFromUi();
        }

        private void WriteValuesToUi(AcsAdvancedOptions advancedOptions)
        {
            // When no options are given, the checkboxes keep whatever state they already have.
            if (advancedOptions == null)
                return;

            checkBoxUpdateOnEdit.IsChecked = advancedOptions.UpdateUserWhenEditing;
            checkBoxDeleteOnDeactivate.IsChecked = advancedOptions.DeleteOnDeactivate;
        }

        private AcsAdvancedOptions ReadValuesFromUi()
        {
            // An indeterminate checkbox has no value and reads as false through GetValueOrDefault.
            return new AcsAdvancedOptions
            {
                UpdateUserWhenEditing = checkBoxUpdateOnEdit.IsChecked.GetValueOrDefault(),
                DeleteOnDeactivate = checkBoxDeleteOnDeactivate.IsChecked.GetValueOrDefault()
            };
        }
    }
}
