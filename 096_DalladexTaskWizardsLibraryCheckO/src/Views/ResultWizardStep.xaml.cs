/*
 * Shows the outcome of the check-out and then drives the wizard onward. ShowStep first runs the
 * controller's ProcessCheckOut and then passes its LastActionResult to Initialize. That order
 * matters: both the result flag and DueDateDisplayText are read from the controller after
 * processing. Initialize picks the background gradient, the localized title and description, and
 * whether the due-date line shows. It also asks the host to show Back only on failure, and on
 * success starts the auto-transition timer.
 */
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;
using System;
using System.Windows;
using System.Windows.Media;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    /// <summary>
    /// Interaction logic for ResultWizardStep.xaml
    /// </summary>
    public partial class ResultWizardStep
    {
        #region Public Methods

        public ResultWizardStep()
        {
            // TWO LINES BELOW ARE REQUIRED
            InitializeComponent();
            // InitializeComponent creates the named XAML elements, so it has to run before the
            // control is localized.
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #endregion

        #region Private Constants

        private const string GreenStartColor = "#FF50D850"; // more of a mint color
        private const string GreenStopColor = "#FF007C00"; // dark green
        private const string RedStartColor = "#FFD85050"; // more of a salmon color
        private const string RedStopColor = "#FF7C0000"; // dark red

        #endregion

        #region Private Methods

        /// <summary>
        /// Each custom argument overrides its default. A null or empty title or description falls
        /// back to the success or failure caption. Custom text also goes through Translate, so it
        /// is treated as a translation key like the built-in captions.
        /// </summary>
        private void Initialize(bool success, Brush customBackgroundBrush = null, string customTitle = "", string customDescription = "")
        {
            // Set the background color
            if (customBackgroundBrush == null)
            {
                // Success gives the green gradient and failure the red one. If
                // GetLinearGradientBrush hits an exception it returns null, and the background is
                // then set to null.
                Background = success
                    ? GetLinearGradientBrush(GreenStartColor, GreenStopColor)
                    : GetLinearGradientBrush(RedStartColor, RedStopColor);
            }
            else
            {
                Background = customBackgroundBrush;
            }

            // Set the title/description
            titleTextBlock.Text = string.IsNullOrEmpty(customTitle)
                ? UiLocalizationUtilities.Translate(GetTitleCaption(success))
                : UiLocalizationUtilities.Translate(customTitle);

            descriptionTextBlock.Text = string.IsNullOrEmpty(customDescription)
                ? UiLocalizationUtilities.Translate(GetDescriptionCaption(success))
                : UiLocalizationUtilities.Translate(customDescription);

            // Configure the due date textblock
            var loanPeriodEnabled = LibraryCheckOutController.Instance.IsLoanPeriodEnabled();
            // The display text is read here, after ProcessCheckOut has run in ShowStep, so it
            // reflects the check-out just done.
            var durationText = LibraryCheckOutController.Instance.DueDateDisplayText; 

            // On failure, or when there is no due-date text, the block is collapsed rather than
            // hidden so it takes no layout space.
            if (success && durationText != string.Empty)
            {
                dueDateTextBlock.Text = "Due Date: " + durationText;
                dueDateTextBlock.Visibility = Visibility.Visible;
            }
            else
            {
                dueDateTextBlock.Visibility = Visibility.Collapsed;
            }

            // Send the request router to show the 'Back' button if the check out failed
            SendRequestSetBackButton(!success);
            
            // Start the timer to automatically transition to the 'next' step if the check out succeeded.
            if (success)
            {
                // For example, with a loan period enabled the step waits 10 seconds before the
                // timer fires, otherwise 2 seconds. A failed check-out never starts the timer.
                AutoTransitionTimer.Interval = loanPeriodEnabled ? TimeSpan.FromSeconds(10) : TimeSpan.FromSeconds(2);
                AutoTransitionTimer.Start(); 
            }
        }

        /// <summary>
        /// The returned captions are translation keys, not display text; Initialize passes them
        /// through Translate.
        /// </summary>
        private static string GetTitleCaption(bool success)
        {
            if (!success) return "Failed";
            return "Success"; ;
        }

        private static string GetDescriptionCaption(bool success)
        {
            if (!success) return "Click Ok to continue.";
            return "Click Finish to continue.";
        }

        /// <summary>
        /// Builds a vertical gradient running from the top centre (0.5, 0) to the bottom centre
        /// (0.5, 1) with one stop at each end. Each colour stays white if ColorConverter returns
        /// null. A parse exception is handed to HandleException and the method returns null.
        /// </summary>
        private LinearGradientBrush GetLinearGradientBrush(string startColorHex, string stopColorHex)
        {
            try
            {
                var startColor = Colors.White;
                var stopColor = Colors.White;

                //Background gradient
                var backGradient = new LinearGradientBrush { EndPoint = new Point(0.5, 1), StartPoint = new Point(0.5, 0) };

                object convertedColor = ColorConverter.ConvertFromString(startColorHex);
                if (convertedColor != null)
                    startColor = (Color)(convertedColor);

                convertedColor = ColorConverter.ConvertFromString(stopColorHex);
                if (convertedColor != null)
                    stopColor = (Color)(convertedColor);

                backGradient.GradientStops.Add(new GradientStop(startColor, 0.0));
                backGradient.GradientStops.Add(new GradientStop(stopColor, 1.0));
                return backGradient;
            }
            catch (Exception e)
            {
                e.HandleException();
                return null;
            }
        }

        #endregion

        #region Overriden Methods
        /// <summary>
        /// ProcessCheckOut has to come first: Initialize reads its result, and through it the
        /// due-date text.
        /// </summary>
        public override void ShowStep()
        {
            // Do the actual Check Out and Initialize the wizard step.
            LibraryCheckOutController.Instance.ProcessCheckOut();
            Initialize(LibraryCheckOutController.Instance.LastActionResult);
       }

        /// <summary>
        /// Returning false leaves the Back button to the SendRequestSetBackButton call in
        /// Initialize, which shows it only after a failure.
        /// </summary>
        public override bool AutomaticallySetBackButton()
        {
            return false;
        }
        /// <summary>
        /// Both focus checks report true regardless of which control actually holds focus.
        /// </summary>
        public override bool DoesFirstControlHaveFocus()
        {
            return true;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return true;
        }
        #endregion

    }
}
