using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// The logged actions: the values of logPerson.ActionID (and defAction.ID).
    /// Enter to ExitException are the door-access (1-Action) entries and stay one unbroken run.
    /// </summary>
    [ComVisible(true)]
    public enum ActionType
    {
        Unknown = 0,
        Enter,
        DidNotEnter,
        ExitException,
        Add,
        Delete,
        Print,
        AlarmReset,
        AlarmError,
        PowerFailure,
        ConnectionOnline,
        InsufficientMemory,
        NetworkSecurityReport,
        FenceReboot,
        ReportsReset,
        CheckInAccessGranted,
        CheckInAccessDenied,
        CheckOutAccessGranted,
        CheckOutAccessDenied,
        CheckInOut_TooSoon,
        PersonCheckInOut_ForcedOut,
        PersonCheckInOut_NotBack,
        PersonCheckOut_TooSoon,
        PersonCheckOut_DidNotCheckInWithingTime,
        PersonCheckOut_Forced,
        EquipmentCheckOut,
        EquipmentCheckIn,
        EquipmentCheckInOut_ForcedOut,
        EquipmentCheckOut_InsufficientPrivilege,
        Visit_Search,
        Visit_Found,
        Visit_NotFound,
        RemoteRelayAccessGranted,
        RemoteRelayAccessDenied,
        RemoteRelayLockdownException,
        V_IllegalEscort,
    }

    /// <summary>
    /// The kind of a logged action: the values of logPerson.FlagID.
    /// </summary>
    [ComVisible(true)]
    public enum ActionTypeFlag
    {
        None = 0,
        NoFlag = None,
        Succeed,
        CheckInOut,
        SignInOut,
        Entrance,
        Exit,
        Lookup,
    }
}
