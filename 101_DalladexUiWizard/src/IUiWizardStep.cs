/*
 * Contract for a wizard page or nested wizard container. The host calls Initialize, IsStepAllowed,
 * ProcessData, ShowStep and SetFocus while moving between pages and queries the button rules. It
 * also listens to the Request events, through which a step asks for button changes or a move
 * forward or back.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Dalladex.Desktop.Common;

namespace Dalladex.UiWizard
{
    [ComVisible(false)]
    public interface IUiWizardStep : IVb6CompatWpfControl
    {
        event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableNextButton;
        event EventHandler<UiWizardButtonEventArgs> RequestSetNextButton;
        event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableBackButton;
        event EventHandler<UiWizardButtonEventArgs> RequestSetBackButton;
        event EventHandler RequestMoveForward;
        event EventHandler RequestMoveBackward;
        void Initialize();
        bool ProcessData();
        void ShowStep();
        void SetFocus();
        bool IsStepAllowed();
        bool AutomaticallySetBackButton();
        bool IsBackButtonAllowed();
        bool IsBackButtonEnabled();
        bool IsNextButtonAllowed();
        bool IsNextButtonEnabled();
    }
}
