/*
 * Delegate type for handlers receiving a button's visibility, enabled state and caption.
 */
namespace Dalladex.UiWizard
{
    public delegate void UiWizardButtonEventHandler(object sender, UiWizardButtonEventArgs e);
}
