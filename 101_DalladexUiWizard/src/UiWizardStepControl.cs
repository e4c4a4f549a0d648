/*
 * Base class for a single wizard page. Every allowed and enabled query answers true by default,
 * Initialize localizes the control, and protected Send helpers raise the IUiWizardStep request
 * events a container listens to. A lazily created DispatcherTimer lets a page advance by itself: a
 * subclass starts AutoTransitionTimer, and on the first tick the timer stops and a forward request
 * is sent. ProcessData stops the timer, so a page left before the tick does not send a second
 * move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalladex.Desktop.Common;
using System.Windows.Threading;
using Dalladex.UiLocalization;

namespace Dalladex.UiWizard
{
    public class UiWizardStepControl : UserControl, IUiWizardStep
    {
        private const int DefaultAutoTransitionTimerIntervalSeconds = 3;

        /// <summary>
        /// Created only through AutoTransitionTimer. The field stays null for pages that never use
        /// auto-advance, and ProcessData relies on that to skip stopping it.
        /// </summary>
        private DispatcherTimer _autoTransitionTimer;
        /// <summary>
        /// First access builds a three-second timer and hooks its tick. Later accesses return the
        /// same instance, so Start and Stop always act on one timer.
        /// </summary>
        protected DispatcherTimer AutoTransitionTimer
        {
            get
            {
                if (_autoTransitionTimer == null)
                {
                    _autoTransitionTimer = new DispatcherTimer
                    {
                        Interval = new TimeSpan(0, 0, DefaultAutoTransitionTimerIntervalSeconds)
                    };
                    _autoTransitionTimer.Tick += AutoTransitionTimerTick;
                }
                return _autoTransitionTimer;
            }
        }

        #region IUiWizardStep Members

        public virtual bool IsStepAllowed()
        {
            return true;
        }

        public virtual bool AutomaticallySetBackButton()
        {
            return true;
        }

        public virtual bool IsBackButtonAllowed()
        {
            return true;
        }

        public virtual bool IsBackButtonEnabled()
        {
            return true;
        }

        public virtual bool IsNextButtonAllowed()
        {
            return true;
        }

        public virtual bool IsNextButtonEnabled()
        {
            return true;
        }

        public virtual void Initialize()
        {
            this.LocalizeUserControl();
        }

        /// <summary>
        /// Stops any pending auto-advance before the page is left; returning true lets the
        /// container move on.
        /// </summary>
        public virtual bool ProcessData()
        {
            if (_autoTransitionTimer != null)
            {
                _autoTransitionTimer.Stop();
            }
            return true;
        }

        public virtual void ShowStep()
        {
        }

        public virtual void SetFocus()
        {
        }

        /// <summary>
        /// Throws unless overridden. A container calls both focus checks on its current step, so
        /// pages whose focus is queried through a container must override them.
        /// </summary>
        public virtual bool DoesFirstControlHaveFocus()
        {
            throw new NotImplementedException();
        }

        public virtual bool DoesLastControlHaveFocus()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IUiWizardStep event Members

        public event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableNextButton;
        protected void SendRequestEnableNextButton(bool enableButton)
        {
            if (RequestEnableNextButton != null)
            {
                RequestEnableNextButton(this, new UiWizardEnableButtonEventArgs(enableButton));
            }
        }

        public event EventHandler<UiWizardButtonEventArgs> RequestSetNextButton;
        /// <summary>
        /// Null or empty text is replaced by the translated default caption. The parameter's
        /// default value is the untranslated constant, and it is sent as is.
        /// </summary>
        protected void SendRequestSetNextButton(bool showButton, bool enableButton = true, string buttonText = Localization.DefaultNextButtonText)
        {
            if (string.IsNullOrEmpty(buttonText))
            {
                buttonText = UiLocalizationUtilities.Translate(Localization.DefaultNextButtonText);
            }
            if (RequestSetNextButton != null)
            {
                RequestSetNextButton(this, new UiWizardButtonEventArgs(showButton, enableButton, buttonText));
            }
        }

        public event EventHandler<UiWizardEnableButtonEventArgs> RequestEnableBackButton;
        protected void SendRequestEnableBackButton(bool enableButton)
        {
            if (RequestEnableBackButton != null)
            {
                RequestEnableBackButton(this, new UiWizardEnableButtonEventArgs(enableButton));
            }
        }

        public event EventHandler<UiWizardButtonEventArgs> RequestSetBackButton;
        protected void SendRequestSetBackButton(bool showButton, bool enableButton = true, string buttonText = Localization.DefaultBackButtonText)
        {
            if (string.IsNullOrEmpty(buttonText))
            {
                buttonText = UiLocalizationUtilities.Translate(Localization.DefaultBackButtonText);
            }
            if (RequestSetBackButton != null)
            {
                RequestSetBackButton(this, new UiWizardButtonEventArgs(showButton, enableButton, buttonText));
            }
        }

        public event EventHandler RequestMoveForward;
        protected void SendRequestMoveForward()
        {
            if (RequestMoveForward != null)
            {
                RequestMoveForward(this, new EventArgs());
            }
        }

        public event EventHandler RequestMoveBackward;
        protected void SendRequestMoveBackward()
        {
            if (RequestMoveBackward != null)
            {
                RequestMoveBackward(this, new EventArgs());
            }
        }

        public delegate void RequestRecordCheckEventHandler(bool isAdding, ref bool response);
        public event RequestRecordCheckEventHandler RequestRecordCheck;
        /// <summary>
        /// Starts as valid, and any RequestRecordCheck handler can clear the shared ref flag; with
        /// no subscriber the result is true.
        /// </summary>
        protected bool SendRequestRecordCheck(bool isadding)
        {
            var isValid = true;
            if (RequestRecordCheck != null)
            {
                RequestRecordCheck(isadding, ref isValid);   
            }
            
            return isValid;
        }


        #endregion


        #region Timer code

        /// <summary>
        /// Stops first so each Start yields a single move, then asks the container to advance.
        /// </summary>
        private void AutoTransitionTimerTick(object sender, EventArgs e)
        {
            AutoTransitionTimer.Stop();
            SendRequestMoveForward();
        }

        #endregion
    }
}
