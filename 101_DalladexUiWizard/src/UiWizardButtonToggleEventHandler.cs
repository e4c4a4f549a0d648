/*
 * Delegate type for handlers receiving only a button's requested enabled state.
 */
namespace Dalladex.UiWizard
{
    public delegate void UiWizardButtonToggleEventHandler (object sender, UiWizardEnableButtonEventArgs e);
}
