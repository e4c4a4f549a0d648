/*
 * COM-visible contract for the sign-in and sign-out task settings: which tasks and lists are
 * enabled, how NDA printing, activation and badge printing start, auto sign-out, visitor and host
 * selection, and turnstile unlocking. The shown implementation forwards each member to an inner
 * settings object and, when that throws, reports the exception and returns a fallback value.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("51E27B03-99B4-4799-88AA-E6D3D343E4B6")]
    [ComVisible(true)]
    public interface IVbSignInOutTaskSettings
    {
        /// <summary>
        /// The implementation casts the argument to its own class and deep-clones its inner
        /// settings, so any other implementation fails the cast and is only reported.
        /// </summary>
        void AssignObject(IVbSignInOutTaskSettings settings);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbSignInOutTaskSettings settings);
        bool EnableTaskSignIn { get; set; }
        bool EnableTaskSignOut { get; set; }
        bool ShowExpectedTodayListChecked { get; set; }
        bool ShowSignedInListChecked { get; set; }
        bool EnableOptionShowExpectedTodayList { get; }
        bool EnableOptionShowSignedInList { get; }
        bool EnableOptionShowRecordScreen { get; set; }
        bool EnableOptionSetVisitDetails { get; set; }
        bool EnableOptionShowVisitSummary { get; set; }
        Enums.OutsideActionInitiation SignInPrintNdaMethod { get; set; }
        Enums.OutsideActionInitiation SignInActivationStartMethod { get; set; }
        Enums.OutsideActionInitiation SignInPrintBadgeMethod { get; set; }
        /// <summary>
        /// Picks whether AutoSignOutTime or AutoSignOutHours applies, per the enum's own comments;
        /// a failed read falls back to NoAutoSignOut.
        /// </summary>
        Enums.AutoSignOutOptions AutoSignOutOption { get; set; }
        bool ShowPreRegCodeOnSearch { get; set; }
        bool AllowRepeatedVisitSignIn { get; set; }
        bool EnableSignInFromLicenseScan { get; set; }
        bool SelectFromMultipleVisitors { get; set; }
        bool IsSelectFromMultipleVisitorsEnabled { get; }
        bool SelectFromMultipleHostsOnSignIn { get; set; }
        bool IsSelectFromMultipleHostsOnSignInEnabled { get; }
        bool IsReceptionistAssistedStation { get; set; }
        DateTime AutoSignOutTime { get; set; }
        int AutoSignOutHours { get; set; }
        bool UnlockTurnstileOnSignIn { get; set; }
        bool UnlockTurnstileOnSignOut { get; set; }
        bool SignInOutInBackground { get; set; }
    }
}
