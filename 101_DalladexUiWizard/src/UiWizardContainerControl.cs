/*
 * Drives a multi-page wizard hosted in a TabControl whose tab headers are hidden, and can itself
 * act as a step inside another container. Subclasses fill WizardSteps in display order and supply
 * the TabControl. Initialize wires each step's request events; Restart or ShowWizard then displays
 * the first allowed step. A stack of visited steps records the path, with forward moves pushing
 * and backward moves popping, and the top of the stack is the current step that every query and
 * request is routed through. Requests from a step are re-raised with the container as sender so an
 * enclosing container can filter them the same way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.UiWizard
{
    public class UiWizardContainerControl : UserControl, IUiWizardStep
    {
        /// <summary>
        /// Candidate steps in order. A step's index here is also the tab index selected for it, so
        /// this list and the TabControl's tabs must line up.
        /// </summary>
        protected List<IUiWizardStep> WizardSteps;
        
        /// <summary>
        /// Steps actually shown, with the current one on top. Skipped steps never appear, so Back
        /// returns to the last shown step rather than the previous list entry.
        /// </summary>
        private Stack<IUiWizardStep> _stepHistory;

        /// <summary>
        /// Set by an enclosing container while it delegates a move into this one. When true, the
        /// enclosing container's TransitionStep stops delegating and moves its own step instead,
        /// which lets a nested wizard hand control back without recursing forever.
        /// </summary>
        public bool IsTransitioning { get; set; }

        protected UiWizardContainerControl()
            : base()
        {
            _stepHistory = new Stack<IUiWizardStep>();
            WizardSteps = new List<IUiWizardStep>();
        }

        /// <summary>
        /// Subclasses must override this. Initialize and TransitionStep both call it, and the base
        /// version throws.
        /// </summary>
        protected virtual TabControl GetUiWizardTabControl()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears history and moves forward from nothing. With an empty stack ProcessData is
        /// skipped and GetNextStep scans from index 0, so the first allowed step is pushed and
        /// shown; if no step is allowed, Hide(true) runs.
        /// </summary>
        public virtual void Restart()
        {
            _stepHistory = new Stack<IUiWizardStep>();
            IsTransitioning = false;
            TransitionStep(true);

        }

        /// <summary>
        /// Removes each handler before adding it, so calling Initialize again leaves exactly one
        /// handler per event instead of stacking duplicates; removing an absent handler is a no-op.
        /// </summary>
        public virtual void Initialize()
        {
            _stepHistory = new Stack<IUiWizardStep>();
            IsTransitioning = false;

            foreach (IUiWizardStep step in WizardSteps)
            {
                step.RequestEnableNextButton -= WizardStepRequestEnableNextButtonHandler;
                step.RequestEnableNextButton += WizardStepRequestEnableNextButtonHandler;
                step.RequestSetNextButton -= WizardStepRequestSetNextButtonHandler;
                step.RequestSetNextButton += WizardStepRequestSetNextButtonHandler;

                step.RequestEnableBackButton -= WizardStepRequestEnableBackButtonHandler;
                step.RequestEnableBackButton += WizardStepRequestEnableBackButtonHandler;
                step.RequestSetBackButton -= WizardStepRequestSetBackButtonHandler;
                step.RequestSetBackButton += WizardStepRequestSetBackButtonHandler;
                
                step.RequestMoveForward -= WizardStepRequestMoveForwardHandler;
                step.RequestMoveForward += WizardStepRequestMoveForwardHandler;

                step.RequestMoveBackward -= WizardStepRequestMoveBackwardHandler;
                step.RequestMoveBackward += WizardStepRequestMoveBackwardHandler;
                
                // Nested containers are initialized recursively, and their configure-task button
                // requests pass through this container's current-step filter.
                var innerContainer = step as UiWizardContainerControl;
                if (innerContainer != null)
                {
                    innerContainer.Initialize();
                    innerContainer.RequestShowConfigureTaskButton -= WizardStepRequestShowConfigureTaskButtonHandler;
                    innerContainer.RequestShowConfigureTaskButton += WizardStepRequestShowConfigureTaskButtonHandler;
                }
            }

            // Collapsing every tab item container hides the tab headers, so users can only move
            // through the wizard's own navigation.
            var newStyle = new Style();
            newStyle.Setters.Add(new Setter(VisibilityProperty, Visibility.Collapsed));
            GetUiWizardTabControl().ItemContainerStyle = newStyle;
        }

        /// <summary>
        /// True when at most one step has been visited. In that case, if the step is a nested
        /// container, the answer comes from that container; for example, one entry here whose
        /// container has two entries gives false.
        /// </summary>
        public bool IsFirstStepActive()
        {
            if (_stepHistory.Count <= 1)
            {
                var container = GetCurrentStep() as UiWizardContainerControl;
                if (container != null)
                {
                    return container.IsFirstStepActive();
                }
            }

            return _stepHistory.Count <= 1;
        }

        /// <summary>
        /// Re-displays the current step with fresh button states. With nothing visited yet it falls
        /// back to Restart, which shows the first step itself.
        /// </summary>
        public void ShowWizard()
        {
            IUiWizardStep current = GetCurrentStep();
            if (current == null)
            {
                Restart();
                return;    
            }

            SetNavigationButtons(current, WizardSteps.IndexOf(current));
            // The first argument asks listeners to show the configure-task button only while the
            // first step is active.
            WizardStepRequestShowConfigureTaskButtonHandler(current, new UiWizardButtonEventArgs(IsFirstStepActive(), true, string.Empty));

            current.ShowStep();
            current.SetFocus();
        }

        /// <summary>
        /// Top of the history stack, or null before any step has been pushed.
        /// </summary>
        protected IUiWizardStep GetCurrentStep()
        {
            IUiWizardStep step = null;
            if (_stepHistory.Count > 0)
            {
                step = _stepHistory.Peek();
            }
            return step;
        }

        /// <summary>
        /// Scans from the entry after the current one, or from 0 when there is no current step or
        /// it is not in the list. Each candidate is initialized before IsStepAllowed is asked, so
        /// skipped steps get initialized too; null means the end of the list was passed.
        /// </summary>
        protected virtual IUiWizardStep GetNextStep()
        {
            IUiWizardStep current = GetCurrentStep();
            var currentIndex = current != null ? WizardSteps.IndexOf(current) : -1;
            for (var i = currentIndex + 1; i < WizardSteps.Count; i++)
            {
                var step = WizardSteps[i];
                step.Initialize();
                if (step.IsStepAllowed())
                {
                    return step;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when this container itself changed the displayed step. False covers a
        /// delegated move, rejected data, or running off either end.
        /// </summary>
        public bool TransitionStep(bool moveForward, bool isInitializing = false)
        {
            IUiWizardStep currentStep = GetCurrentStep();
            var currentContainer = currentStep as UiWizardContainerControl;
            // A nested current container handles the move first. Its flag means that if it runs
            // off its own end and asks this container to move, the next call here skips this
            // branch and advances past it.
            if (currentContainer != null && !currentContainer.IsTransitioning)
            {
                currentContainer.IsTransitioning = true;
                currentContainer.TransitionStep(moveForward);
                currentContainer.IsTransitioning = false;
                return false;
            }

            // Forward moves happen only after the current step accepts its data; backward moves
            // never validate.
            if (moveForward && currentStep != null && !currentStep.ProcessData())
            {
                return false;
            }

            IUiWizardStep nextStep = moveForward ? GetNextStep() : GetPreviousStep();

            // Past either end, Hide hands the decision to whoever owns this container.
            if (nextStep == null)
            {
                Hide(moveForward);
                return false;
            }

            int stepIndex = WizardSteps.IndexOf(nextStep);
            if (moveForward)
            {
                // A nested container is restarted on entry so it begins at its own first allowed
                // step. Its button requests during Restart are dropped by this container's
                // handlers because it is not yet on the stack; the buttons are set below once it
                // is.
                var container = nextStep as UiWizardContainerControl;
                if (container != null)
                {
                    container.Restart();    
                }
                _stepHistory.Push(nextStep);
            }
            else
            {
                // GetPreviousStep returned the entry under the top, so popping makes it current.
                _stepHistory.Pop();
            }

            GetUiWizardTabControl().SelectedIndex = stepIndex;
            nextStep.ShowStep();
            // When initializing, button and configure-task notifications are skipped. The push or
            // pop above must come first either way, because the handlers ignore any sender that is
            // not the top of the stack.
            if (!isInitializing)
            {
                SetNavigationButtons(nextStep, stepIndex);
                WizardStepRequestShowConfigureTaskButtonHandler(nextStep, new UiWizardButtonEventArgs(IsFirstStepActive(), true, string.Empty));  
            }

            nextStep.SetFocus();
            return true;
        }

        /// <summary>
        /// The caption is Next unless the step is the last entry in WizardSteps; for example, index
        /// 2 of three steps gets Finish. The Back button is set only when the step returns true
        /// from AutomaticallySetBackButton.
        /// </summary>
        protected virtual void SetNavigationButtons(IUiWizardStep nextStep, int wizardStepIndex)
        {
            string nextButtonText = wizardStepIndex < WizardSteps.Count - 1 ? UiLocalizationUtilities.Translate(Localization.DefaultNextButtonText) : UiLocalizationUtilities.Translate(Localization.DefaultFinishButtonText);
            WizardStepRequestSetNextButtonHandler(nextStep, new UiWizardButtonEventArgs(nextStep.IsNextButtonAllowed(), nextStep.IsNextButtonEnabled(), nextButtonText));

            if (nextStep.AutomaticallySetBackButton())
            {
                WizardStepRequestSetBackButtonHandler(nextStep, new UiWizardButtonEventArgs(nextStep.IsBackButtonAllowed(), nextStep.IsBackButtonEnabled(), UiLocalizationUtilities.Translate(Localization.DefaultBackButtonText)));
            }
        }

        /// <summary>
        /// Stack.ToArray lists the top first, so element 1 is the step shown before the current
        /// one. With fewer than two entries there is nothing to go back to.
        /// </summary>
        private IUiWizardStep GetPreviousStep()
        {
            if (_stepHistory.Count <= 1)
            {
                return null;
            }
            return _stepHistory.ToArray()[1];
        }

        /// <summary>
        /// This and the other button handlers forward only requests from the current step, so a
        /// step that is not displayed cannot alter the buttons. They re-raise with this container
        /// as sender so an enclosing container's identical check matches.
        /// </summary>
        protected void WizardStepRequestEnableNextButtonHandler(object sender, UiWizardEnableButtonEventArgs args)
        {
            if (RequestEnableNextButton != null)
            {
                if (sender != GetCurrentStep())
                {
                    return;
                }
                RequestEnableNextButton(this, args);
            }
        }

        protected void WizardStepRequestSetBackButtonHandler(object sender, UiWizardButtonEventArgs args)
        {
            if (RequestSetBackButton != null)
            {
                if (sender != GetCurrentStep())
                {
                    return;
                }
                RequestSetBackButton(this, args);
            }
        }

        protected void WizardStepRequestEnableBackButtonHandler(object sender, UiWizardEnableButtonEventArgs args)
        {
            if (RequestEnableBackButton != null)
            {
                if (sender != GetCurrentStep())
                {
                    return;
                }
                RequestEnableBackButton(this, args);
            }
        }

        protected virtual void WizardStepRequestSetNextButtonHandler(object sender, UiWizardButtonEventArgs args)
        {
            if (RequestSetNextButton != null)
            {
                if (sender != GetCurrentStep())
                {
                    return;
                }
                RequestSetNextButton(this, args);
            }
        }

        /// <summary>
        /// If the owner subscribes to this container's RequestMoveForward, it decides when to move;
        /// otherwise the container advances itself.
        /// </summary>
        private void WizardStepRequestMoveForwardHandler(object sender, EventArgs args)
        {
            if (sender != GetCurrentStep())
            {
                return;
            }

            if (RequestMoveForward != null)
            {
                RequestMoveForward(this, new EventArgs());
            }
            else
            {
                TransitionStep(true);    
            }
        }

        /// <summary>
        /// Always moves locally. At the first step this ends in Hide(false), which passes the
        /// request outward.
        /// </summary>
        private void WizardStepRequestMoveBackwardHandler(object sender, EventArgs args)
        {
            if (sender != GetCurrentStep())
            {
                return;
            }

            TransitionStep(false);
        }

        /// <summary>
        /// Handlers share one ref flag, so each sees the value left by the previous handler; with
        /// no subscriber the response is left unchanged.
        /// </summary>
        public delegate void RequestRecordCheckHandler(bool isAdding, ref bool response);
        public event RequestRecordCheckHandler RequestRecordCheck;
        protected void WizardStepRequestRecordCheck(bool isAdding, ref bool response)
        {
            if (RequestRecordCheck != null)
            {
                RequestRecordCheck(isAdding, ref response);
            }
        }

        /// <summary>
        /// Applies the same current-step filter as the button handlers, here for the configure-task
        /// button.
        /// </summary>
        private void WizardStepRequestShowConfigureTaskButtonHandler(object sender, UiWizardButtonEventArgs e)
        {
            if (RequestShowConfigureTaskButton != null)
            {
                if (sender != GetCurrentStep())
                {
                    return;
                }
                RequestShowConfigureTaskButton(this, e);
            }
        }

        public event EventHandler<UiWizardButtonEventArgs> RequestShowConfigureTaskButton;

        #region IUiWizardStep Members

        public event EventHandler<UiWizardHideMeEventArgs> HideMe;

        /// <summary>
        /// Prefers the direction events, which an enclosing container subscribes to in its
        /// Initialize. HideMe is raised only when no handler exists for that direction.
        /// </summary>
        protected virtual void Hide(bool moveForward)
        {
            if (moveForward && RequestMoveForward != null)
            {
                RequestMoveForward(this, EventArgs.Empty);
            }
            else if (!moveForward && RequestMoveBackward != null)
            {
                RequestMoveBackward(this, EventArgs.Empty);
            }
            else if (HideMe != null)
            {
                HideMe(this, new UiWizardHideMeEventArgs(moveForward));
            }
        }

        /// <summary>
        /// This and the query members below delegate to the current step and answer true when
        /// nothing has been visited.
        /// </summary>
        public virtual bool ProcessData()
        {
            IUiWizardStep current = GetCurrentStep();
            return current == null || current.ProcessData();
        }

        public virtual void ShowStep()
        {
            IUiWizardStep current = GetCurrentStep();
            if (current != null)
            {
                current.ShowStep();
            }
        }

        public virtual void SetFocus()
        {
            IUiWizardStep current = GetCurrentStep();
            if (current != null)
            {
                current.SetFocus();
            }
        }

        public virtual bool IsStepAllowed()
        {
            return true;
        }

        public bool AutomaticallySetBackButton()
        {
            return true;
        }

        public virtual bool IsBackButtonAllowed()
        {
            IUiWizardStep current = GetCurrentStep();
            return current == null || current.IsBackButtonAllowed();
        }

        public bool IsBackButtonEnabled()
        {
            IUiWizardStep current = GetCurrentStep();
            return current == null || current.IsBackButtonEnabled();
        }

        public virtual bool IsNextButtonAllowed()
        {
            IUiWizardStep current = GetCurrentStep();
            return current == null || current.IsNextButtonAllowed();
        }

        public bool IsNextButtonEnabled()
        {
            IUiWizardStep current = GetCurrentStep();
            return current == null || current.IsNextButtonEnabled();
        }

        /// <summary>
        /// The focus checks instead return false when there is no current step.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            IUiWizardStep current = GetCurrentStep();
            return current != null && current.DoesFirstControlHaveFocus();
        }

        public bool DoesLastControlHaveFocus()
        {
            IUiWizardStep current = GetCurrentStep();
            return current != null && current.DoesLastControlHaveFocus();
        }

        #endregion

        #region IUiWizardStep event Members

        public event EventHandler RequestMoveBackward;
        public event EventHandler RequestMoveForward;
        public event EventHandler<UiWizardButtonEventArgs> RequestSetNextButton;
        public event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableNextButton;
        public event EventHandler<UiWizardButtonEventArgs> RequestSetBackButton;
        public event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableBackButton;

        #endregion
    }
}
