/*
 * Holds a workstation's sign-in and sign-out task options. The constructor sets their defaults,
 * ReadXmlElement loads them one XML element at a time and WriteXml saves every stored option.
 * IsSameAs, WriteXml and DeepClone each cover the same 22 stored properties, so a new option has
 * to be added to all three and to the read switch, or it is lost when settings are saved, copied
 * or compared. Several read-only properties combine a stored flag with
 * IsReceptionistAssistedStation and are never saved. SignInActivationStartMethod maps Both to
 * ShowButton on every assignment, so once the object is constructed it never holds Both.
 */
using SyneRa;
using SyneRa.Extensions;
using System;
using System.Windows.Forms;
using System.Xml;

namespace Dalladex.WorkstationTaskSettings
{
    public class SignInOutTaskSettings : DalladexBaseClass<SignInOutTaskSettings>
    {
        #region Properties

        public override string XmlTag => "SignInOutTaskSettings";

        // Show or hide the 'Sign In/Sign Out' roadmap stop
        public bool EnableTaskSignIn { get; set; }
        public bool EnableTaskSignOut { get; set; }

        // Show Today's guest list
        public bool ShowExpectedTodayListChecked { get; set; }

        // Show Checked In guest list
        public bool ShowSignedInListChecked { get; set; }


        /// <summary>
        /// True only when both ShowExpectedTodayListChecked and IsReceptionistAssistedStation are
        /// set: checked = true with assisted = false gives false. It is computed on each read and
        /// not saved, compared or cloned, since it follows from the two stored flags.
        /// </summary>
        public bool EnableOptionShowExpectedTodayList => ShowExpectedTodayListChecked && IsReceptionistAssistedStation;
        /// <summary>
        /// Same AND rule as the line above, for the signed-in list: ShowSignedInListChecked = true
        /// with IsReceptionistAssistedStation = false gives false.
        /// </summary>
        public bool EnableOptionShowSignedInList => ShowSignedInListChecked && IsReceptionistAssistedStation;



        public bool EnableOptionShowRecordScreen { get; set; }


        public bool EnableOptionSetVisitDetails { get; set; }
        public bool EnableOptionShowVisitSummary { get; set; }
        public bool IsReceptionistAssistedStation { get; set; }
        public bool ShowPreRegCodeOnSearch { get; set; }
        public bool AllowRepeatedVisitSignIn { get; set; }
        public bool EnableSignInFromLicenseScan { get; set; }
        public bool UnlockTurnstileOnSignIn { get; set; }
        public bool UnlockTurnstileOnSignOut { get; set; }
        public bool SignInOutInBackground { get; set; }
        public bool SelectFromMultipleVisitors { get; set; }
        /// <summary>
        /// Unlike the list options this is an OR: with SelectFromMultipleVisitors = false and
        /// IsReceptionistAssistedStation = true it is still true, so on a receptionist-assisted
        /// station the stored flag cannot turn the choice off.
        /// </summary>
        public bool IsSelectFromMultipleVisitorsEnabled => SelectFromMultipleVisitors || IsReceptionistAssistedStation;

        public bool SelectFromMultipleHostsOnSignIn { get; set; }
        /// <summary>
        /// Same OR rule as IsSelectFromMultipleVisitorsEnabled, for hosts: assisted = true makes
        /// this true whatever SelectFromMultipleHostsOnSignIn holds.
        /// </summary>
        public bool IsSelectFromMultipleHostsOnSignInEnabled => SelectFromMultipleHostsOnSignIn || IsReceptionistAssistedStation;

        /// <summary>
        /// Backing field for SignInActivationStartMethod. Only that property's setter writes it,
        /// which is what keeps Both out of it.
        /// </summary>
        private Enums.OutsideActionInitiation _signInActivateStartMethod;

        /// <summary>
        /// Starting value for AutoSignOutHours in the constructor, and the fallback passed when
        /// reading the AutoSignOutHours element.
        /// </summary>
        private const int DefaultAutoSignOutAfterXHours = 24;
        /// <summary>
        /// Passed as the read fallback for all three OutsideActionInitiation properties, not only
        /// the activation start method.
        /// </summary>
        private const Enums.OutsideActionInitiation DefaultActivationStartMethod = Enums.OutsideActionInitiation.ShowButton;

        /// <inheritdoc cref="Enums.OutsideActionInitiation"/>
        public Enums.OutsideActionInitiation SignInPrintNdaMethod { get; set; }

        public Enums.OutsideActionInitiation SignInActivationStartMethod
        {
            get { return _signInActivateStartMethod; }
            set
            {
                // Example: assigning Both and reading back gives ShowButton. The XML load and
                // DeepClone assign through this setter too, so a saved Both comes back as
                // ShowButton. SignInPrintNdaMethod and SignInPrintBadgeMethod have no such mapping
                // and keep Both.
                if (value == Enums.OutsideActionInitiation.Both)
                {
                    _signInActivateStartMethod = Enums.OutsideActionInitiation.ShowButton;
                    return;
                }
                _signInActivateStartMethod = value;
            }
        }
        public Enums.OutsideActionInitiation SignInPrintBadgeMethod { get; set; }

        public Enums.AutoSignOutOptions AutoSignOutOption { get; set; }

        /// <summary>
        /// AutoSignOutTime and AutoSignOutHours are both kept, saved and compared whatever
        /// AutoSignOutOption holds, so switching the option does not lose the other value.
        /// </summary>
        public DateTime AutoSignOutTime { get; set; }
        public int AutoSignOutHours { get; set; }

        private RecordPreviewOptions _signOutRecordPreviewOptions;

        #endregion

        #region Constructor

        /// <summary>
        /// Each value set here matches the fallback ReadXmlElement passes for that element.
        /// AllowRepeatedVisitSignIn and SignInOutInBackground are not assigned and start as false.
        /// </summary>
        public SignInOutTaskSettings()
        {
            // Set default values
            
            EnableTaskSignIn = true;
            EnableTaskSignOut = true;
            ShowExpectedTodayListChecked = true;
            ShowSignedInListChecked = true;
            ShowPreRegCodeOnSearch = true;
            EnableOptionShowRecordScreen = true;
            EnableOptionSetVisitDetails = true;
            EnableOptionShowVisitSummary = true;
            UnlockTurnstileOnSignIn = false;
            UnlockTurnstileOnSignOut = false;
            SignInPrintNdaMethod = Enums.OutsideActionInitiation.ShowButton;
            SignInActivationStartMethod = Enums.OutsideActionInitiation.ShowButton;
            SignInPrintBadgeMethod = Enums.OutsideActionInitiation.ShowButton;
            AutoSignOutOption = Enums.AutoSignOutOptions.NoAutoSignOut;
            AutoSignOutHours = DefaultAutoSignOutAfterXHours;
            EnableSignInFromLicenseScan = true;
            IsReceptionistAssistedStation = true;
            SelectFromMultipleVisitors = true;
            SelectFromMultipleHostsOnSignIn = true;
            // new DateTime() is DateTime's default value (zero ticks), the same value used as the
            // fallback when reading AutoSignOutTime.
            AutoSignOutTime = new DateTime();
        }

        #endregion

        #region Save & Load

        /// <summary>
        /// A method to compare class instances
        /// </summary>
        public bool IsSameAs(SignInOutTaskSettings settings)
        {
            // Compares only the stored properties; the computed Enable... and Is...Enabled
            // properties follow from them and need no check. Returns false at the first difference
            // and expects a non-null argument.
            if (EnableTaskSignIn != settings.EnableTaskSignIn) return false;
            if (EnableTaskSignOut != settings.EnableTaskSignOut) return false;
            if (ShowExpectedTodayListChecked != settings.ShowExpectedTodayListChecked) return false;
            if (ShowSignedInListChecked != settings.ShowSignedInListChecked) return false;
            if (EnableOptionShowRecordScreen != settings.EnableOptionShowRecordScreen) return false;
            if (ShowPreRegCodeOnSearch != settings.ShowPreRegCodeOnSearch) return false;
            if (AllowRepeatedVisitSignIn != settings.AllowRepeatedVisitSignIn) return false;
            if (EnableOptionSetVisitDetails != settings.EnableOptionSetVisitDetails) return false;
            if (EnableOptionShowVisitSummary != settings.EnableOptionShowVisitSummary) return false;
            if (SignInPrintNdaMethod != settings.SignInPrintNdaMethod) return false;
            if (SignInPrintBadgeMethod != settings.SignInPrintBadgeMethod) return false;
            if (SignInActivationStartMethod != settings.SignInActivationStartMethod) return false;
            if (AutoSignOutOption != settings.AutoSignOutOption) return false;
            if (EnableSignInFromLicenseScan != settings.EnableSignInFromLicenseScan) return false;
            if (IsReceptionistAssistedStation != settings.IsReceptionistAssistedStation) return false;
            if (SelectFromMultipleVisitors != settings.SelectFromMultipleVisitors) return false;
            if (SelectFromMultipleHostsOnSignIn != settings.SelectFromMultipleHostsOnSignIn) return false;
            // DateTime inequality compares ticks only, so two times with equal ticks but a
            // different Kind count as the same.
            if (AutoSignOutTime != settings.AutoSignOutTime) return false;
            if (AutoSignOutHours != settings.AutoSignOutHours) return false;
            if (UnlockTurnstileOnSignIn != settings.UnlockTurnstileOnSignIn) return false;
            if (UnlockTurnstileOnSignOut != settings.UnlockTurnstileOnSignOut) return false;
            if (SignInOutInBackground != settings.SignInOutInBackground) return false;
            // Reached only when all 22 stored properties match.
            return true;
        }

        /// <summary>
        /// A method to read an xml element of class
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Handles one element name per call. A name with no case here, including the computed
            // properties, falls through the switch and changes nothing.
            switch (currentElement)
            {
                case "EnableTaskSignIn":
                    EnableTaskSignIn = reader.ReadBool(true);
                    break;
                case "EnableTaskSignOut":
                    EnableTaskSignOut = reader.ReadBool(true);
                    break;
                case "ShowExpectedTodayListChecked":
                    ShowExpectedTodayListChecked = reader.ReadBool(true);
                    break;
                case "ShowSignedInListChecked":
                    ShowSignedInListChecked = reader.ReadBool(true);
                    break;
                case "EnableOptionShowRecordScreen":
                    EnableOptionShowRecordScreen = reader.ReadBool(true);
                    break;
                case "EnableOptionSetVisitDetails":
                    EnableOptionSetVisitDetails = reader.ReadBool(true);
                    break;
                case "EnableOptionShowVisitSummary":
                    EnableOptionShowVisitSummary = reader.ReadBool(true);
                    break;
                case "SignInPrintNdaMethod":
                    SignInPrintNdaMethod = (Enums.OutsideActionInitiation)reader.ReadEnum<Enums.OutsideActionInitiation>(DefaultActivationStartMethod);
                    break;
                case "SignInActivationStartMethod":
                    // Assigns through the mapping setter, so a stored Both loads as ShowButton.
                    SignInActivationStartMethod = (Enums.OutsideActionInitiation)reader.ReadEnum<Enums.OutsideActionInitiation>(DefaultActivationStartMethod);
                    break;
                case "SignInPrintBadgeMethod":
                    SignInPrintBadgeMethod = (Enums.OutsideActionInitiation)reader.ReadEnum<Enums.OutsideActionInitiation>(DefaultActivationStartMethod);
                    break;
                case "EnableAutoSignOut":
                    // Legacy "EnableAutoSignOut" element, replaced by "AutoSignOutOption"; it went with AutoSignOutTime
                    AutoSignOutOption = reader.ReadBool(false) ? Enums.AutoSignOutOptions.AutoSignOutAtSpecificTime : Enums.AutoSignOutOptions.NoAutoSignOut;
                    break;
                case "AutoSignOutOption":
                    AutoSignOutOption = (Enums.AutoSignOutOptions)reader.ReadEnum<Enums.AutoSignOutOptions>(Enums.AutoSignOutOptions.NoAutoSignOut);
                    break;
                case "ShowPreRegCodeOnSearch":
                    ShowPreRegCodeOnSearch = reader.ReadBool(true);
                    break;
                case "AllowRepeatedVisitSignIn":
                    AllowRepeatedVisitSignIn = reader.ReadBool(false);
                    break;
                case "EnableSignInFromLicenseScan":
                    EnableSignInFromLicenseScan = reader.ReadBool(true);
                    break;
                case "IsReceptionistAssistedStation":
                    IsReceptionistAssistedStation = reader.ReadBool(true);
                    break;
                case "SelectFromMultipleVisitors":
                    SelectFromMultipleVisitors = reader.ReadBool(true);
                    break;
                case "SelectFromMultipleHostsOnSignIn":
                    SelectFromMultipleHostsOnSignIn = reader.ReadBool(true);
                    break;
                case "AutoSignOutTime":
                    AutoSignOutTime = reader.ReadDateTime(new DateTime());
                    break;
                case "AutoSignOutHours":
                    AutoSignOutHours = reader.ReadInt(DefaultAutoSignOutAfterXHours);
                    break;
                case "UnlockTurnstileOnSignIn":
                    UnlockTurnstileOnSignIn = reader.ReadBool(false);
                    break;
                case "UnlockTurnstileOnSignOut":
                    UnlockTurnstileOnSignOut = reader.ReadBool(false);
                    break;
                case "SignInOutInBackground":
                    SignInOutInBackground = reader.ReadBool(false);
                    break;
            }
        }

        /// <summary>
        /// A method to build the xml string of class
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Each element name here must match a case label in ReadXmlElement for a save-and-load
            // round trip to restore the value. The computed properties are not written.
            xmlClassWriter.WriteBool("EnableTaskSignIn", EnableTaskSignIn);
            xmlClassWriter.WriteBool("EnableTaskSignOut", EnableTaskSignOut);
            xmlClassWriter.WriteBool("ShowExpectedTodayListChecked", ShowExpectedTodayListChecked);
            xmlClassWriter.WriteBool("ShowSignedInListChecked", ShowSignedInListChecked);
            xmlClassWriter.WriteBool("EnableOptionShowRecordScreen", EnableOptionShowRecordScreen);
            xmlClassWriter.WriteBool("EnableOptionSetVisitDetails", EnableOptionSetVisitDetails);
            xmlClassWriter.WriteBool("EnableOptionShowVisitSummary", EnableOptionShowVisitSummary);
            xmlClassWriter.WriteEnum("SignInPrintNdaMethod", SignInPrintNdaMethod);
            xmlClassWriter.WriteEnum("SignInActivationStartMethod", SignInActivationStartMethod);
            xmlClassWriter.WriteEnum("SignInPrintBadgeMethod", SignInPrintBadgeMethod);
            // nameof yields "AutoSignOutOption", matching the read case label. Renaming the
            // property would change the written element name, and files saved under the old name
            // would no longer load into it.
            xmlClassWriter.WriteEnum(nameof(AutoSignOutOption), AutoSignOutOption);
            xmlClassWriter.WriteBool("ShowPreRegCodeOnSearch", ShowPreRegCodeOnSearch);
            xmlClassWriter.WriteBool("AllowRepeatedVisitSignIn", AllowRepeatedVisitSignIn);
            xmlClassWriter.WriteBool("EnableSignInFromLicenseScan", EnableSignInFromLicenseScan);
            xmlClassWriter.WriteBool("IsReceptionistAssistedStation", IsReceptionistAssistedStation);
            xmlClassWriter.WriteBool("SelectFromMultipleVisitors", SelectFromMultipleVisitors);
            xmlClassWriter.WriteBool("SelectFromMultipleHostsOnSignIn", SelectFromMultipleHostsOnSignIn);
            xmlClassWriter.WriteDateTime("AutoSignOutTime", AutoSignOutTime);
            xmlClassWriter.WriteNumber("AutoSignOutHours", AutoSignOutHours);
            xmlClassWriter.WriteBool("UnlockTurnstileOnSignIn", UnlockTurnstileOnSignIn);
            xmlClassWriter.WriteBool("UnlockTurnstileOnSignOut", UnlockTurnstileOnSignOut);
            xmlClassWriter.WriteBool("SignInOutInBackground", SignInOutInBackground);
        }

        /// <summary>
        /// Create copy of settings object
        /// </summary>
        /// <returns>A clone of this settings object</returns>
        public override SignInOutTaskSettings DeepClone()
        {
            // The initializer runs the constructor first and then overwrites each stored property,
            // so a property missing from this list would take its constructor default in the copy
            // instead of this object's value.
            return new SignInOutTaskSettings()
            {
                // Copy values
                EnableTaskSignIn = EnableTaskSignIn,
                EnableTaskSignOut = EnableTaskSignOut,
                ShowExpectedTodayListChecked = ShowExpectedTodayListChecked,
                ShowSignedInListChecked = ShowSignedInListChecked,
                EnableOptionShowRecordScreen = EnableOptionShowRecordScreen,
                EnableOptionSetVisitDetails = EnableOptionSetVisitDetails,
                EnableOptionShowVisitSummary = EnableOptionShowVisitSummary,
                SignInPrintNdaMethod = SignInPrintNdaMethod,
                SignInActivationStartMethod = SignInActivationStartMethod,
                SignInPrintBadgeMethod = SignInPrintBadgeMethod,
                AutoSignOutOption = AutoSignOutOption,
                ShowPreRegCodeOnSearch = ShowPreRegCodeOnSearch,
                AllowRepeatedVisitSignIn = AllowRepeatedVisitSignIn,
                EnableSignInFromLicenseScan = EnableSignInFromLicenseScan,
                IsReceptionistAssistedStation = IsReceptionistAssistedStation,
                SelectFromMultipleVisitors = SelectFromMultipleVisitors,
                SelectFromMultipleHostsOnSignIn = SelectFromMultipleHostsOnSignIn,
                AutoSignOutTime = AutoSignOutTime,
                AutoSignOutHours = AutoSignOutHours,
                UnlockTurnstileOnSignIn = UnlockTurnstileOnSignIn,
                UnlockTurnstileOnSignOut = UnlockTurnstileOnSignOut,
                SignInOutInBackground = SignInOutInBackground,
            };
        }

        #endregion
    }
}
