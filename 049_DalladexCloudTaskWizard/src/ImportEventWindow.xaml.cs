using System.Windows;
using System.Windows.Controls;
using Dalladex.Cloud.TaskWizard.Controllers;
using Dalladex.Cloud.TaskWizard.Views;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard
{
    /// <summary>
    /// The window of the event import wizard, with its Back, Next and Cancel buttons. Each window
    /// starts a new run of the shared controller, which the caller then seeds before
    /// WriteValuesToUi; Finish closes it with DialogResult true, Cancel with false.
    /// </summary>
    public partial class ImportEventWindow
    {
        private readonly UiWizardContainerControl _wizard;

        public ImportEventWindow()
            : this(new ImportEventWizard())
        {
        }

        protected ImportEventWindow(UiWizardContainerControl wizard)
        {
            InitializeComponent();
            ImportEventController.Instance.Reset();

            _wizard = wizard;
            wizardContentControl.Content = wizard;
            _wizard.RequestSetNextButton += (sender, e) => SetButton(nextButton, e);
            _wizard.RequestEnableNextButton += (sender, e) => nextButton.IsEnabled = e.EnableButton;
            _wizard.RequestSetBackButton += (sender, e) => SetButton(backButton, e);
            _wizard.RequestEnableBackButton += (sender, e) => backButton.IsEnabled = e.EnableButton;
            _wizard.HideMe += (sender, e) => DialogResult = e.MoveForward;
        }

        /// <summary>
        /// Shows the first step with the values the controller holds.
        /// </summary>
        public void WriteValuesToUi()
        {
            _wizard.Initialize();
            _wizard.Restart();
        }

        private static void SetButton(Button button, UiWizardButtonEventArgs e)
        {
            button.Visibility = e.ShowButton ? Visibility.Visible : Visibility.Hidden;
            button.IsEnabled = e.EnableButton;
            button.Content = e.ButtonText;
        }

        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            _wizard.TransitionStep(false);
        }

        private void NextButtonClick(object sender, RoutedEventArgs e)
        {
            _wizard.TransitionStep(true);
        }
    }
}
