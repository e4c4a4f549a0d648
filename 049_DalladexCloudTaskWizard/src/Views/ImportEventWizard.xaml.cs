using System.Collections.Generic;
using System.Windows.Controls;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// The import steps: sign in, pick one of the organizer's events, import its attendees into a
    /// new table, see the result.
    /// </summary>
    public partial class ImportEventWizard
    {
        public ImportEventWizard()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // The step list has to be set before base.Initialize, which works from WizardSteps.
            WizardSteps = new List<IUiWizardStep>
            {
                signInWizardStep,
                eventListWizardStep,
                eventDetailsWizardStep,
                resultWizardStep
            };

            base.Initialize();
        }

        protected override TabControl GetUiWizardTabControl()
        {
            return tabControl1;
        }
    }
}
