using System.Collections.Generic;
using System.Windows.Controls;
using Dalladex.Cloud.TaskWizard.Controllers;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// The sync steps: sign in, see the imported event, add its new attendees to the table, see the
    /// result.
    /// </summary>
    public partial class SyncAttendeesWizard
    {
        public SyncAttendeesWizard()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            WizardSteps = new List<IUiWizardStep>
            {
                signInWizardStep,
                eventDetailsWizardStep,
                resultWizardStep
            };

            base.Initialize();
        }

        protected override TabControl GetUiWizardTabControl()
        {
            return tabControl1;
        }

        /// <summary>
        /// Once signed in, the event being synced is loaded for the details step.
        /// </summary>
        protected override IUiWizardStep GetNextStep()
        {
            if (GetCurrentStep() == signInWizardStep)
            {
                ImportEventController.Instance.LoadEvent();
            }

            return base.GetNextStep();
        }
    }
}
