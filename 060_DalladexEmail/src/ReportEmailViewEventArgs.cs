/*
 * Event data that hands one ReportEmail instance to event handlers.
 */
using System;

namespace Dalladex.Email {
    public class ReportEmailViewEventArgs : EventArgs {
        public ReportEmail ReportEmail {
            get; set;
        }
    }
}
