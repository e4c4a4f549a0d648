namespace Dalladex.TaskWizards.LibraryCheckOut
{
    using System;
    using System.Runtime.InteropServices;
    using SyneRa;
    using SyneRa.Exceptions;
    using Dalladex.RecordLookup;
    using Dalladex.RecordLookup.Controllers;
    using Dalladex.RecordLookup.Settings;
    using Dalladex.RecordLookup.Vb6Connectors;
    using Dalladex.TaskWizards.LibraryCheckOut.Views;

    /// <summary>
    /// Connector inorder to handle communication between the vb6 and .net components.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E96BC41A-7371-48D8-85BE-7A2E066DDE66")]
    [ComVisible(true)]
    public class LibraryCheckOutVb6Connector : ILibraryCheckOutVb6Connector
    {
        /// <summary>
        /// The Library Check Out Settings Vb6 Object.
        /// </summary>
        private LibraryCheckOutSettings _settings;

        /// <summary>
        /// Instantiates a new instance of the LibraryCheckOutVb6Connector class.
        /// </summary>
        public LibraryCheckOutVb6Connector()
        {
            // Exceptions must not cross the COM boundary to the calling code. Every member here
            // catches them, passes them to HandleException, and then returns a neutral value.
            try
            {
                // If this constructor fails, _settings stays null. Every other member then throws
                // inside its own try and returns its fallback.
                this._settings = new LibraryCheckOutSettings();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Gets the Xml config tag associated with this object.
        /// </summary>
        public string SaveTag()
        {
            try
            {
                // This is the tag under which the calling code stores the XML that WriteXml
                // returns.
                return this._settings.XmlTag;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // An empty string means the call failed. The real error has already gone through
                // HandleException.
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads an xml element and assigns the value to this object's member.
        /// </summary>
        /// <param name="xml">The xml string which contains an element.</param>
        public void ReadXml(string xml)
        {
            try
            {
                // Loads into the existing settings object, so values not present in the XML keep
                // their current values.
                this._settings.ReadXml(xml);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Builds an xml string for this object
        /// </summary>
        /// <returns>An xml string containing this object and it's properites</returns>
        public string WriteXml()
        {
            try
            {
                return this._settings.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Assigns values from another instance of this class object to this instance.
        /// </summary>
        /// <param name="libraryCheckOutVb6Connector">The instance of the class object.</param>
        public void Clone(LibraryCheckOutVb6Connector libraryCheckOutVb6Connector)
        {
            try
            {
                // A null source, or a source whose own settings failed to build, leaves this
                // instance unchanged instead of clearing it.
                if (libraryCheckOutVb6Connector is null || libraryCheckOutVb6Connector._settings is null)
                {
                    return;
                }

                // Deep copy so that a clone doesn't honor any reference causing cross contamination.
                this._settings = libraryCheckOutVb6Connector._settings.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Shows the borrower lookup settings window.
        /// </summary>
        public bool ShowBorrowerLookupSettingsWindow()
        {
            try
            {
                // The form takes the base RecordLookupSettings type by ref, so the value goes
                // through a local variable. It is cast back to BorrowerLookupSettings only when
                // the user confirms.
                RecordLookupSettings settings = this._settings.BorrowerLookupSettings;
                bool ok = Controller.ShowRecordLookupSettingsForm(ref settings, RecordLookupSettings.UsageOptions.BorrowerLookup);
                if (ok)
                {
                    // The cast assumes the form hands back a BorrowerLookupSettings when called
                    // with the Borrower usage. Any other type throws here and ends up in the
                    // catch, so the method returns false.
                    this._settings.BorrowerLookupSettings = (BorrowerLookupSettings)settings;
                }

                return ok;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Shows the manual updates settings window.
        /// </summary>
        /// <param name="columns">An array of string columns to display.</param>
        public bool ShowManualUpdatesSettingsWindow(VbStringList columns)
        {
            try
            {
                var settingsForm = new ManualUpdatesSettingsWindow();
                // Passes the live array to the window. The settings take a new array only when the
                // dialog is confirmed.
                settingsForm.WriteValuesToUi(columns.StringList, this._settings.ManualUpdateFields);
                
                // ShowDialog returns bool?, so a null result counts as cancel in the same way that
                // false does.
                if (settingsForm.ShowDialog() is true)
                {
                    // Replaces the whole array with the one built by the window. WriteXml and
                    // DeepClone expect this array to have at least eight entries.
                    this._settings.ManualUpdateFields = settingsForm.ReadValuesFromUi();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Shows the settings window.
        /// </summary>
        /// <returns>True if OK was clicked.</returns>
        public bool ShowSettingsWindow()
        {
            try
            {
                var settingsForm = new SettingsWindow();
                settingsForm.WriteValuesToUi(this._settings);

                // On cancel, the current _settings object is kept untouched.
                if (settingsForm.ShowDialog() is true)
                {
                    // The window returns a new settings object. Any reference held elsewhere to
                    // the old _settings object no longer reflects this connector's state.
                    this._settings = settingsForm.ReadValuesFromUi();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether the borrower lookup is enabled.
        /// </summary>
        public bool EnableBorrowerLookup
        {
            get
            {
                try
                {
                    return this._settings.EnableBorrowerLookup;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // False is returned both when the flag is off and when reading it failed.
                    return false;
                }
            }

            set
            {
                try
                {
                    this._settings.EnableBorrowerLookup = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether manual updates are enabled.
        /// </summary>
        public bool EnableManualUpdates
        {
            get
            {
                try
                {
                    return this._settings.EnableManualUpdates;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }

            set
            {
                try
                {
                    this._settings.EnableManualUpdates = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the loan period is enabled.
        /// </summary>
        public bool EnableLoanPeriod
        {
            get
            {
                try
                {
                    return this._settings.EnableLoanPeriod;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }

            set
            {
                try
                {
                    this._settings.EnableLoanPeriod = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets the borrower lookup's log fields.
        /// </summary>
        public VbRecordLookupLogFields GetBorrowerLookupLogFields()
        {
            try
            {
                return new VbRecordLookupLogFields(this._settings.BorrowerLookupSettings.SearchFields,
                                                   this._settings.BorrowerLookupSettings.LogFields);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Null tells the calling code that the call failed.
                return null;
            }
        }

        /// <summary>
        /// Checks if the borrower lookup settings are configures.
        /// </summary>
        /// <returns><c>True</c> if any search fields are enabled.</returns>
        public bool IsBorrowerLookupConfigured()
        {
            try
            {
                // What counts as configured is decided by BorrowerLookupSettings.IsConfigured.
                return this._settings.BorrowerLookupSettings.IsConfigured();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Checks if the manual updates settings are configures.
        /// </summary>
        /// <returns><c>True</c> at least one field is mapped.</returns>
        public bool IsManualUpdatesConfigured()
        {
            try
            {
                return this._settings.AreManualUpdateFieldsMapped();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Checks if the loan period settings are configures.
        /// </summary>
        /// <returns><c>True</c> if the loan period is enabled.</returns>
        public bool IsLoanPeriodConfigured()
        {
            try
            {
                return this._settings.IsLoanPeriodConfigured();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets the borrower lookup settings.
        /// </summary>
        public BorrowerLookupVb6Connector GetBorrowerLookupSettings()
        {
            try
            {
                // Wraps the live BorrowerLookupSettings instance, not a copy.
                return new BorrowerLookupVb6Connector(this._settings.BorrowerLookupSettings);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }
    }
}
