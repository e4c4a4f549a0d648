/*
 * Delegate type for handlers told that a step hid itself, and in which direction.
 */
namespace Dalladex.UiWizard
{
    public delegate void UiWizardHideMeEventHandler(object sender, UiWizardHideMeEventArgs e);
}
