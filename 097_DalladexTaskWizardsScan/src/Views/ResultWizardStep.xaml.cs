/*
 * Displays the outcome of the last scan wizard action as a coloured result step. When the step is
 * shown, ShowStep reads the controller's LastActionResult and passes it to Initialize. Initialize
 * paints a vertical green or red gradient unless a brush is supplied, and sets the translated
 * title and description text. On success it also starts AutoTransitionTimer with a two second
 * interval. Both focus queries always report true.
 */
namespace Dalladex.TaskWizards.Scan.Views
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using SyneRa.Exceptions;
    using Dalladex.TaskWizards.Scan.Controllers;
    using Dalladex.UiLocalization;
    using Dalladex.UiWizard;
    using Localization = Dalladex.TaskWizards.Scan.Localization;

    #endregion Using Directives

    public partial class ResultWizardStep : UiWizardStepControl
    {
        #region Private Constants
        /// <summary>
        /// These are #AARRGGBB strings parsed by ColorConverter. The start colour is drawn at the
        /// top of the gradient and the stop colour at the bottom.
        /// </summary>
        private const string GreenStartColor = "#FF50D850";
        private const string GreenStopColor = "#FF007C00";
        private const string RedStartColor = "#FFD85050";
        private const string RedStopColor = "#FF7C0000";
        #endregion Private Constants

        #region Constructors

        /// <summary>
        /// This is the constructor for the ResultWizardStep.
        /// </summary>
        public ResultWizardStep()
            : base()
        {
            this.InitializeComponent();
            this.LocalizeUserControl();
        }
        #endregion Constructors

        #region Private Methods
        /// <summary>
        /// A null brush selects the green or red gradient according to success. A null or empty
        /// title or description falls back to the default caption for that outcome. Custom text is
        /// also passed through Translate.
        /// </summary>
        private void Initialize(bool success, System.Windows.Media.Brush customBackgroundBrush = null, string customTitle = "", string customDescription = "")
        {
            if (customBackgroundBrush == null)
            {
                // If GetLinearGradientBrush handles an exception and returns null, the background
                // is set to null.
                this.Background = success ? this.GetLinearGradientBrush(ResultWizardStep.GreenStartColor, ResultWizardStep.GreenStopColor) : this.GetLinearGradientBrush(ResultWizardStep.RedStartColor, ResultWizardStep.RedStopColor);
            }
            else
            {
                this.Background = customBackgroundBrush;
            }
            // For example, success false with customTitle "" becomes Translate("Failed"), while
            // customTitle "Done" becomes Translate("Done").
            this.titleTextBlock.Text = String.IsNullOrEmpty(customTitle) ? UiLocalizationUtilities.Translate(GetTitleCaption(success)) : UiLocalizationUtilities.Translate(customTitle);
            this.descriptionTextBlock.Text = String.IsNullOrEmpty(customDescription) ? UiLocalizationUtilities.Translate(GetDescriptionCaption(success)) : UiLocalizationUtilities.Translate(customDescription);

            // If success then automatically move to the next step.
            if (success)
            {
                // TimeSpan(0, 0, 2) is two seconds. The timer is started only when success is
                // true.
                this.AutoTransitionTimer.Interval = new TimeSpan(0, 0, 2);
                this.AutoTransitionTimer.Start();
            }
        }

        /// <summary>
        /// This returns the untranslated English key. Initialize does the translation.
        /// </summary>
        private static string GetTitleCaption(bool success)
        {
            return success ? Localization.ResultWizardTitleSuccess : Localization.ResultWizardTitleFailed;
        }

        private static string GetDescriptionCaption(bool success)
        {
            return success ? Localization.ResultWizardDescriptionSuccess : Localization.ResultWizardDescriptionFailed;
        }

        /// <summary>
        /// StartPoint (0.5, 0) and EndPoint (0.5, 1) run the gradient from top centre to bottom
        /// centre. Each colour stays white if conversion returns null. If parsing throws, the
        /// exception goes to HandleException and the method returns null.
        /// </summary>
        private LinearGradientBrush GetLinearGradientBrush(string startColorHex, string stopColorHex)
        {
            try
            {
                Color startColor = Colors.White;
                Color stopColor = Colors.White;

                var brush = new LinearGradientBrush() { EndPoint = new System.Windows.Point(0.5, 1), StartPoint = new System.Windows.Point(0.5, 0) };

                object objStartColor = ColorConverter.ConvertFromString(startColorHex);
                if (null != objStartColor)
                {
                    startColor = (Color)objStartColor;
                }

                object objStopColor = ColorConverter.ConvertFromString(stopColorHex);
                if (null != objStopColor)
                {
                    stopColor = (Color)objStopColor;
                }

                // Offsets 0.0 and 1.0 stretch the two colours across the full height of the brush.
                brush.GradientStops.Add(new GradientStop(startColor, 0.0));
                brush.GradientStops.Add(new GradientStop(stopColor, 1.0));

                return brush;
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }

            return null;
        }
        #endregion Private Methods

        #region Overridden Functions

        /// <summary>
        /// Called after 'Next' action causes this step to become the active visible step.
        /// </summary>
        public override void ShowStep()
        {
            ScanWizardController controller = ScanWizardController.Instance();
            // The null brush means the built-in green or red gradient is used. The omitted title
            // and description arguments default to empty strings, so the default captions are
            // used.
            this.Initialize(controller.LastActionResult,null);
        }

        /// <summary>
        /// Do the first control(s) on a step have focus?
        /// </summary>
        /// <returns>True, if the first control has focus.</returns>
        public override bool DoesFirstControlHaveFocus()
        {
            // This returns true whatever control actually has focus, so the step always reports
            // focus on its first control.
            return true;
        }

        /// <summary>
        /// Do the last control(s) on a step have focus?
        /// </summary>
        /// <returns>True, if the last control has focus.</returns>
        public override bool DoesLastControlHaveFocus()
        {
            // As with the first-control check, this always returns true.
            return true;
        }

        #endregion Overridden Functions
    } // End of Class
}
