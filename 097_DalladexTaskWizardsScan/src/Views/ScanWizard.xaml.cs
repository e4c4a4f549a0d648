using System.Collections.Generic;
using System.Windows.Controls;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// The scan steps in one WPF wizard, in the order the host shows them.
    /// </summary>
    public partial class ScanWizard : UiWizardContainerControl
    {
        public ScanWizard()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        protected override TabControl GetUiWizardTabControl()
        {
            return tabControl1;
        }

        public override void Initialize()
        {
            WizardSteps = new List<IUiWizardStep> { selectSessionWizardStep1, sessionPropertiesWizardStep1, scanItemsWizardStep1, manualUpdatesWizardStep1, resultWizardStep1 };
            base.Initialize();
        }
    }
}
