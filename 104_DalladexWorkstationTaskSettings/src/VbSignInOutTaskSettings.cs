using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// COM wrapper around SignInOutTaskSettings for older clients. With ClassInterfaceType.None,
    /// COM sees only the members of IVbSignInOutTaskSettings. Registered clients locate the class
    /// by this GUID, so it must stay fixed.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0BDB56D4-AF04-487F-BAEB-E292B1A110C5")]
    [ComVisible(true)]
    public class VbSignInOutTaskSettings : IVbSignInOutTaskSettings
    {
        /// <summary>
        /// AssignObject replaces this reference with a new object. A SignInOutTaskSettings taken
        /// earlier from GetSettings then no longer tracks this wrapper.
        /// </summary>
        private SignInOutTaskSettings _settings;

        public VbSignInOutTaskSettings()
        {
            this._settings = new SignInOutTaskSettings();
        }

        /// <summary>
        /// Returns the live inner object, not a copy, so changes made through it show up in this
        /// wrapper.
        /// </summary>
        public SignInOutTaskSettings GetSettings()
        {
            return this._settings;
        }

        /// <summary>
        /// Assigns the passed in setting object to this settings object.
        /// </summary>
        /// <param name="settings">The task settings to be assigned.</param>
        public void AssignObject(IVbSignInOutTaskSettings settings)
        {
            try
            {
                // The cast works only when the argument is this concrete class. Any other
                // implementation of the interface throws InvalidCastException, and a null argument
                // fails on the next line. In both cases HandleException runs and the current
                // settings stay as they were.
                var copy = (VbSignInOutTaskSettings) settings;
                // The deep clone keeps later edits to the source wrapper from leaking into this
                // one.
                this._settings = copy._settings.DeepClone();
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        /// <summary>
        /// Recalls data from an external data location.
        /// </summary>
        /// <param name="buffer">The data from the external location.</param>
        public void ReadObject(string buffer)
        {
            try
            {
                // The XML is read into the existing object, not into a new instance.
                this._settings.ReadXml(buffer);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        /// <summary>
        /// Writes data to an external location.
        /// </summary>
        /// <returns>The data to be written to the external location.</returns>
        public string WriteObject()
        {
            try
            {
                // The text written here is what ReadObject later takes back in, under the tag from
                // GetSaveTag.
                return this._settings.WriteXml();
            }
            catch (Exception e)
            {
                // handle the error
                e.HandleException();
                // A failed write returns an empty string rather than throwing across the COM
                // boundary.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the class' save tag.
        /// </summary>
        /// <returns>The save tag.</returns>
        public string GetSaveTag()
        {
            // The save tag comes straight from the inner object.
            return this._settings.XmlTag;
        }

        /// <summary>
        /// Determines if the passed in settings object is the same as the current object.
        /// </summary>
        /// <param name="settings">The settings object to compare to.</param>
        /// <returns>True if they are the same; otherwiwse false.</returns>
        public bool IsSameAs(IVbSignInOutTaskSettings settings)
        {
            try
            {
                // A null argument or a foreign interface implementation throws here, so the result
                // is false rather than an error.
                var compare = (VbSignInOutTaskSettings) settings;
                return this._settings.IsSameAs(compare._settings);
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether the Sign In task is enabled.
        /// </summary>
        public bool EnableTaskSignIn
        {
            // Every accessor below keeps the same pattern. Exceptions never cross to the COM
            // caller: the getter returns a fixed fallback and the setter drops the value.
            get
            {
                try
                {
                    return this._settings.EnableTaskSignIn;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // The fallback false is returned only when reading throws. It cannot be told
                    // apart from a stored false.
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableTaskSignIn = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether the Sign Out task is enabled.
        /// </summary>
        public bool EnableTaskSignOut
        {
            get
            {
                try
                {
                    return this._settings.EnableTaskSignOut;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableTaskSignOut = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether the station's screen is set for visitor details.
        /// </summary>
        public bool EnableOptionSetVisitDetails
        {
            get
            {
                try
                {
                    return this._settings.EnableOptionSetVisitDetails;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableOptionSetVisitDetails = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether the station is set to show the visit summary in the record screen.
        /// </summary>
        public bool EnableOptionShowVisitSummary
        {
            get
            {
                try
                {
                    return this._settings.EnableOptionShowVisitSummary;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableOptionShowVisitSummary = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to Show Expected Today list is checked.
        /// </summary>
        public bool ShowExpectedTodayListChecked
        {
            get
            {
                try
                {
                    return this._settings.ShowExpectedTodayListChecked;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.ShowExpectedTodayListChecked = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to show Signed In list is checked.
        /// </summary>
        public bool ShowSignedInListChecked
        {
            get
            {
                try
                {
                    return this._settings.ShowSignedInListChecked;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.ShowSignedInListChecked = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets the flag that determines whether the Show Expected Today list is avaible.
        /// </summary>
        public bool EnableOptionShowExpectedTodayList
        {
            // Read-only: the value comes from the inner object, and the interface declares no
            // setter.
            get
            {
                try
                {
                    return this._settings.EnableOptionShowExpectedTodayList;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the flag that determines whether the Show Signed In list is available.
        /// </summary>
        public bool EnableOptionShowSignedInList
        {
            // Read-only, like EnableOptionShowExpectedTodayList.
            get
            {
                try
                {
                    return this._settings.EnableOptionShowSignedInList;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag that determines whether the Record screen is set to be shown.
        /// </summary>
        public bool EnableOptionShowRecordScreen
        {
            get
            {
                try
                {
                    return this._settings.EnableOptionShowRecordScreen;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableOptionShowRecordScreen = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the method of the Print NDA option.
        /// </summary>
        public Enums.OutsideActionInitiation SignInPrintNdaMethod
        {
            get
            {
                try
                {
                    return this._settings.SignInPrintNdaMethod;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // ShowButton (1) is returned only when reading throws.
                    return Enums.OutsideActionInitiation.ShowButton;
                }
            }
            set
            {
                try
                {
                    this._settings.SignInPrintNdaMethod = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the method of the Start Activation option.
        /// </summary>
        public Enums.OutsideActionInitiation SignInActivationStartMethod
        {
            get
            {
                try
                {
                    return this._settings.SignInActivationStartMethod;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // The fallback matches the other OutsideActionInitiation getters.
                    return Enums.OutsideActionInitiation.ShowButton;
                }
            }
            set
            {
                try
                {
                    this._settings.SignInActivationStartMethod = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the method of the Print Badge option.
        /// </summary>
        public Enums.OutsideActionInitiation SignInPrintBadgeMethod
        {
            get
            {
                try
                {
                    return this._settings.SignInPrintBadgeMethod;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return Enums.OutsideActionInitiation.ShowButton;
                }
            }
            set
            {
                try
                {
                    this._settings.SignInPrintBadgeMethod = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the station's auto sign out option.
        /// </summary>
        public Enums.AutoSignOutOptions AutoSignOutOption
        {
            get
            {
                try
                {
                    return this._settings.AutoSignOutOption;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // NoAutoSignOut (0) is returned only when reading throws.
                    return Enums.AutoSignOutOptions.NoAutoSignOut;
                }
            }
            set
            {
                try
                {
                    this._settings.AutoSignOutOption = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to show the prereg code with the visitor name.
        /// </summary>
        public bool ShowPreRegCodeOnSearch
        {
            get
            {
                try
                {
                    return this._settings.ShowPreRegCodeOnSearch;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.ShowPreRegCodeOnSearch = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to allow visitors to sign in more than once.
        /// </summary>
        public bool AllowRepeatedVisitSignIn
        {
            get
            {
                try
                {
                    return this._settings.AllowRepeatedVisitSignIn;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.AllowRepeatedVisitSignIn = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to allow sign in from license scan.
        /// </summary>
        public bool EnableSignInFromLicenseScan
        {
            get
            {
                try
                {
                    return this._settings.EnableSignInFromLicenseScan;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.EnableSignInFromLicenseScan = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to ask for the user to sign in multiple visitors.
        /// </summary>
        public bool SelectFromMultipleVisitors
        {
            get
            {
                try
                {
                    return this._settings.SelectFromMultipleVisitors;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.SelectFromMultipleVisitors = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets a flag that determines whether selecting from multiple visitors is enabled.
        /// </summary>
        public bool IsSelectFromMultipleVisitorsEnabled
        {
            // Read-only: derived by the inner object, with no setter in the interface.
            get
            {
                try
                {
                    return this._settings.IsSelectFromMultipleVisitorsEnabled;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to ask for the user to choose a host on sign in.
        /// </summary>
        public bool SelectFromMultipleHostsOnSignIn
        {
            get
            {
                try
                {
                    return this._settings.SelectFromMultipleHostsOnSignIn;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.SelectFromMultipleHostsOnSignIn = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets a flag that determines whether selecting from multiple hosts on sign in is enabled.
        /// </summary>
        public bool IsSelectFromMultipleHostsOnSignInEnabled
        {
            // Read-only: derived by the inner object, with no setter in the interface.
            get
            {
                try
                {
                    return this._settings.IsSelectFromMultipleHostsOnSignInEnabled;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether this station is a receptionist assisted station.
        /// </summary>
        public bool IsReceptionistAssistedStation
        {
            get
            {
                try
                {
                    return this._settings.IsReceptionistAssistedStation;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.IsReceptionistAssistedStation = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the time that the workstation will automatically sign out the last signed in visitor.
        /// </summary>
        public DateTime AutoSignOutTime
        {
            get
            {
                try
                {
                    return this._settings.AutoSignOutTime;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // DateTime.MaxValue is returned only when reading throws.
                    return DateTime.MaxValue;
                }
            }
            set
            {
                try
                {
                    this._settings.AutoSignOutTime = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of hours after a visitor has signed in that the workstation should automatically sign that visitor out.
        /// </summary>
        public int AutoSignOutHours
        {
            get
            {
                try
                {
                    return this._settings.AutoSignOutHours;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    // -1 is returned only when reading throws. No real count of hours is negative,
                    // so callers can use it to spot the failure.
                    return -1;
                }
            }
            set
            {
                try
                {
                    this._settings.AutoSignOutHours = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that determines whether to unlock the turnstile on sign in.
        /// </summary>
        public bool UnlockTurnstileOnSignIn
        {
            get
            {
                try
                {
                    return this._settings.UnlockTurnstileOnSignIn;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.UnlockTurnstileOnSignIn = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the task implicitly unlocks the turnstile on sign out.
        /// </summary>
        public bool UnlockTurnstileOnSignOut
        {
            get
            {
                try
                {
                    return this._settings.UnlockTurnstileOnSignOut;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.UnlockTurnstileOnSignOut = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to run SignInOut in the background allowing for maximum throughput.
        /// </summary>
        public bool SignInOutInBackground
        {
            get
            {
                try
                {
                    return this._settings.SignInOutInBackground;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    this._settings.SignInOutInBackground = value;
                }
                catch (Exception exc)
                {
                    exc.HandleException();
                }
            }
        }
    }
}
