using System;
using System.Collections.Generic;
using Dalladex.Desktop.Wpf.Views;
using System.Windows.Interop;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;
using Dalladex.WorkstationTaskSettings;

namespace Dalladex.Desktop.Wpf
{
    public static class Localization
    {
        /// <summary>
        /// The &lt;ST&gt; marker stays literally in the text; this file does not replace it.
        /// </summary>
        public const string FreeEditionDescription = "This is the FREE Edition of <ST>. " +
                                                     "This edition is provided with certain limitations.";
        public const string PointOneMessage = "(1) This software is provided \"AS IS\" and with no warranty.";
        public const string PointTwoMessage = "(2) This software is not eligible to receive phone or e-mail technical support.";
        public const string PointThreeMessage = "(3) Some functionality has been limited or removed.";
        /// <summary>
        /// This is static readonly rather than const because it reads the clock: the year is taken
        /// once, when the class is first initialized, and stays fixed while the process runs.
        /// </summary>
        public static readonly string CopyrightMessage = "(c) " + DateTime.Now.Year + " Dalladex Technologies Inc.";


        /// <summary>
        /// One caption per link. Most mirror a WsTask entry, though several differ in wording; for
        /// example, Receive shows Add and Issue shows Remove.
        /// </summary>
        public const string EnableEventSyncHyperlabelCaption = "Sync With Eventleaf Online";
        public const string AuditHyperlabelCaption = "Audit";
        public const string AdjustHyperlabelCaption = "Adjust";
        public const string DepreciationHyperlabelCaption = "Depreciation";
        public const string TodaysListHyperlabelCaption = "Pre-Registration";
        public const string CheckOutAssetHyperlabelCaption = "Check Out";
        public const string ReceiveHyperlabelCaption = "Add";
        public const string LogsAndReportsHyperlabelCaption = "Reports";
        public const string SignOutHyperlabelCaption = "Sign Out";
        public const string IssueHyperlabelCaption = "Remove";
        /// <summary>
        /// This has the same text as CheckOutAssetHyperlabelCaption, so two links read Check Out.
        /// </summary>
        public const string CheckOutHyperlabelCaption = "Check Out";
        public const string EnableMobileSyncHyperlabelCaption = "Mobile Sync";
        public const string SignInHyperlabelCaption = "Sign In";
        public const string EvacuationReportHyperlabelCaption = "Evacuation Report";
        public const string ReturnHyperlabelCaption = "Return";
        public const string RecordCenterHyperlabelCaption = "Manage Records";
        public const string PrintHyperlabelCaption = "Print <ST>";
        public const string VisitListHyperlabelCaption = "Visit List";
        public const string CheckInHyperlabelCaption = "Check In";
        public const string RecordLookupHyperlabelCaption = "Find Record";
        public const string RegistrationHyperlabelCaption = "Registration";
        /// <summary>
        /// These two re-entry captions have no WsTask counterpart.
        /// </summary>
        public const string LtCheckInHyperLabelCaption = "Re-Entry Check In";
        public const string LtCheckOutHyperLabelCaption = "Re-Entry Check Out";
        public static IEnumerable<string> GetProjectCaptions()
        {
            var captions = new List<string>
            {
                FreeEditionDescription,
                PointOneMessage,
                PointTwoMessage,
                PointThreeMessage,
                CopyrightMessage,
                EnableEventSyncHyperlabelCaption,
                AuditHyperlabelCaption,
                AdjustHyperlabelCaption,
                DepreciationHyperlabelCaption,
                TodaysListHyperlabelCaption,
                CheckOutAssetHyperlabelCaption,
                ReceiveHyperlabelCaption,
                LogsAndReportsHyperlabelCaption,
                SignOutHyperlabelCaption,
                IssueHyperlabelCaption,
                CheckOutHyperlabelCaption,
                EnableMobileSyncHyperlabelCaption,
                SignInHyperlabelCaption,
                EvacuationReportHyperlabelCaption,
                ReturnHyperlabelCaption,
                RecordCenterHyperlabelCaption,
                PrintHyperlabelCaption,
                VisitListHyperlabelCaption,
                CheckInHyperlabelCaption,
                RecordLookupHyperlabelCaption,
                RegistrationHyperlabelCaption,
                LtCheckInHyperLabelCaption,
                LtCheckOutHyperLabelCaption
            };
            return captions;
        }

        /// <summary>
        /// Constructs one each of seven views so that their constructors run; the instances stay in
        /// locals and are dropped when the method returns.
        /// </summary>
        public static void LoadObjects()
        {
            var dateTimePicker = new DateTimePicker();
            var freeEditionDisclaimerWindow = new FreeEditionDisclaimerWindow();
            var inputBox = new InputBox();
            var objectListControl = new ObjectListControl();
            var progressBarWindow = new ProgressBarWindow();
            var searchControl = new SearchControl();
            // The Views prefix picks the view class, because the bare name also names the
            // Dalladex.WorkstationTaskSettings namespace.
            var workstationtasksettings = new Views.WorkstationTaskSettings();
        }
    }
}
