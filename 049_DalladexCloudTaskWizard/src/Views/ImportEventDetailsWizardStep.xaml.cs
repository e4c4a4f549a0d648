/*
 * Shows the details of the event currently selected on the shared ImportEventController and runs
 * the attendee import when the user moves on. ShowStep reads that event model and fills read-only
 * text blocks and the registration field list. ProcessData asks the same controller to import
 * attendee records, passing the owning window, and returns the controller's success flag to the
 * wizard.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dalladex.Cloud.TaskWizard.Controllers;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// Interaction logic for ImportEventDetailsWizardStep.xaml
    /// </summary>
    public partial class ImportEventDetailsWizardStep : UiWizardStepControl
    {
        #region Public Properties

        public bool ImportCancelled { get; private set; }

        public int ImportedRecordCount { get; private set; }

        #endregion

        #region Constructors

        public ImportEventDetailsWizardStep()
        {
            InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        #endregion

        #region Public Methods

        public override bool DoesFirstControlHaveFocus()
        {
            return true;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return true;
        }

        public override void ShowStep()
        {
            try
            {
                // If no event is selected, the null dereference on the next line is caught below
                // and passed to HandleException, so every text block keeps its earlier text.
                var currentEvent = ImportEventController.Instance.SelectedEventModel;

                eventNameTextBlock.Text = currentEvent.EventName;
                
                // Dates arrive as strings and are parsed with en-US rules, so numeric text is read
                // month before day. Unparsable or null text leaves the field blank instead of
                // throwing.
                var cultureInfo = new System.Globalization.CultureInfo("en-US");
                DateTime startDate;
                if (DateTime.TryParse(currentEvent.StartDate, cultureInfo, System.Globalization.DateTimeStyles.AssumeLocal, out startDate))
                    startDateTextBlock.Text = System.Convert.ToDateTime(startDate).ToString("MMM dd, yyyy h:mm tt");
                else
                    startDateTextBlock.Text = string.Empty;

                DateTime endDate;
                if (DateTime.TryParse(currentEvent.EndDate, cultureInfo, System.Globalization.DateTimeStyles.AssumeLocal, out endDate))
                    endDateTextBlock.Text = System.Convert.ToDateTime(endDate).ToString("MMM dd, yyyy h:mm tt");
                else
                    endDateTextBlock.Text = string.Empty;

                locationTextBlock.Text = currentEvent.Location;
                // The invariant culture makes the attendee count look the same on every machine,
                // whatever the user's locale is.
                attendeesTextBlock.Text = currentEvent.NumAttendees.ToString(System.Globalization.CultureInfo.InvariantCulture);

                registrationFieldsListBox.ItemsSource = ImportEventController.SanitizeColumnNames(currentEvent.RegistrationFields);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public override bool ProcessData()
        {
            // set mouse cursor to hour-glass (so user knows something is happening)
            Mouse.OverrideCursor = Cursors.Wait;

            // import the schedule data into the database
            var success = ImportEventController.Instance.ImportAttendeeRecords(Window.GetWindow(this));
            // These are reset after every import, whatever the outcome. ImportResultWizardStep
            // reads its cancelled flag and record count from the controller, not from these
            // properties.
            ImportCancelled = false;
            ImportedRecordCount = 0;

            // set mouse cursor back to default
            Mouse.OverrideCursor = null;

            // The import runs synchronously on the UI thread, so the wait cursor stays until
            // ImportAttendeeRecords returns.
            return success;
        }

        #endregion
    }
}
