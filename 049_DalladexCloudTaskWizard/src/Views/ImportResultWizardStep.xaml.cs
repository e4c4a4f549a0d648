using System.Windows.Controls;
using Dalladex.Cloud.TaskWizard.Controllers;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// Interaction logic for ImportResultWizardStep.xaml
    /// </summary>
    public partial class ImportResultWizardStep : UiWizardStepControl
    {
        #region Constructors

        /// <summary>
        /// Final summary step after an import; back navigation is disabled so the import cannot be
        /// re-entered from here.
        /// </summary>
        public ImportResultWizardStep()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #endregion

        #region Public Methods

        public override bool IsBackButtonAllowed()
        {
            return false;
        }

        /// <summary>
        /// The first control on this control should give focus to this control
        /// to enable the previous form button (<shift>Tab is pressed)
        /// </summary>
        /// <remarks>Forcing focus doesn't seem to be necessary for this control.</remarks>
        /// <returns>Indicator whether first control has focus</returns>
        public override bool DoesFirstControlHaveFocus()
        {
            return true;
        }

        /// <summary>
        /// The focus for this control should move to the first control on this component
        /// to enable the next form button (Tab is pressed)
        /// </summary>
        /// <remarks>Forcing focus doesn't seem to be necessary for this control.</remarks>
        /// <returns>Indicator whether last control has focus</returns>
        public override bool DoesLastControlHaveFocus()
        {
            return true;
        }

        /// <summary>
        /// Title and description depend on the cancel flag, but the count line is always shown, so
        /// a cancelled import reports how many records were written before it stopped.
        /// </summary>
        public override void ShowStep()
        {
            if (ImportEventController.Instance.ImportCancelled)
            {
                titleTextBlock.Text = UiLocalizationUtilities.Translate("Import Canceled");
                descriptionTextBlock.Text = UiLocalizationUtilities.Translate("The import process was canceled");
            }
            else
            {
                titleTextBlock.Text = UiLocalizationUtilities.Translate("Import Complete");
                descriptionTextBlock.Text = UiLocalizationUtilities.Translate("The event records have been imported successfully.");
            }

            // The count is inserted into the translated text at the <ST> marker.
            resultTextBlock.Text = UiLocalizationUtilities.Translate("Total records imported: <ST>", ImportEventController.Instance.ImportedRecordsCount.ToString());
        }

        public override bool ProcessData()
        {
            return true;
        }

        #endregion
    }
}
