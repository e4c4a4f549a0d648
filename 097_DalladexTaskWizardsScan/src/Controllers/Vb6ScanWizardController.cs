using System;
using System.Runtime.InteropServices;

namespace Dalladex.TaskWizards.Scan.Controllers
{
    /// <summary>
    /// The scan controller for the Vb6 host: every call goes to the shared ScanWizardController, so
    /// the host and the wizard steps see the same session and selection.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7932d4ed-ae53-4be1-84cb-960458ee28be")]
    [ComVisible(true)]
    public class Vb6ScanWizardController : IVb6ScanWizardController
    {
        public void Reset()
        {
            ScanWizardController.Instance().Reset();
        }

        public string GetSessionName()
        {
            return ScanWizardController.Instance().SessionName;
        }

        /// <summary>
        /// The first selected item, or an empty string when nothing is selected.
        /// </summary>
        public string GetSelectedRecordId()
        {
            var ids = ScanWizardController.Instance().SelectedSessionItemRecordIds;
            return ids != null && ids.Count > 0 ? ids[0] : string.Empty;
        }

        public bool RenameSession(string oldSessionName)
        {
            return ScanWizardController.Instance().RenameSession(oldSessionName);
        }

        public bool MarkSelectedRecordsPresent()
        {
            return ScanWizardController.Instance().MarkSelectedRecordsPresent();
        }

        public bool AreMultipleRecordsSelected()
        {
            var ids = ScanWizardController.Instance().SelectedSessionItemRecordIds;
            return ids != null && ids.Count > 1;
        }

        public bool MarkSessionItemAsPresent(string sessionItemId, DateTime timeFound)
        {
            return ScanWizardController.Instance().MarkSessionItemAsPresent(sessionItemId, timeFound);
        }
    }
}
