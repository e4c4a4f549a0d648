// Stands in for WPF, which does not run under Mono: the two wizard windows, the progress window, the owner window and the
// mouse cursor that 048's connector and 049's controller use. The tests compile their sources against these. The
// window doubles play the user through the wizard's steps, calling the controller as each step does on Next.
using System.ComponentModel;
using System.Linq;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.TaskWizard.Controllers;

namespace Dalladex.Cloud.TaskWizard
{
    public class Window { }

    public static class Mouse
    {
        public static object OverrideCursor { get; set; }
    }

    /// <summary>Runs the work at once on this thread.</summary>
    public class ProgressBarWindow
    {
        public Window Owner { get; set; }
        public string DialogText { get; set; }
        public bool IsCancellingEnabled { get; set; }
        public bool Cancelled { get; private set; }

        public void RunWorkerThread(int argument, DoWorkEventHandler doWork)
        {
            var e = new DoWorkEventArgs(argument);
            doWork(new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true }, e);
            Cancelled = e.Cancel;
        }
    }

    /// <summary>What the user does: the password typed on the sign-in step (null keeps the one shown), the event picked.</summary>
    public static class WizardUser
    {
        public static string TypedPassword;
        public static string EventName;
    }

    /// <summary>Sign in, pick the event, Next on its details (the import), Finish; the user cancels where a step refuses Next.</summary>
    public class ImportEventWindow
    {
        public ImportEventWindow()
        {
            ImportEventController.Instance.Reset();
        }

        public void WriteValuesToUi() { }

        public virtual bool? ShowDialog()
        {
            var controller = ImportEventController.Instance;
            if (!SignIn()) return false;
            controller.LoadEvents();
            var picked = controller.ListOfEvents.FirstOrDefault(e => e.EventName == WizardUser.EventName);
            if (picked == null) return false;
            controller.LoadEvent(picked.EventId);
            return controller.ImportAttendeeRecords(new Window());
        }

        protected static bool SignIn()
        {
            var controller = ImportEventController.Instance;
            controller.Password = WizardUser.TypedPassword ?? controller.Password;
            var result = controller.SignIn();
            return result.ResultCode == ResultCodes.Success && result.Data;
        }
    }

    /// <summary>Sign in, the synced event is loaded, Next on its details (the import), Finish.</summary>
    public class SyncAttendeesWindow : ImportEventWindow
    {
        public override bool? ShowDialog()
        {
            if (!SignIn()) return false;
            ImportEventController.Instance.LoadEvent();
            return ImportEventController.Instance.ImportAttendeeRecords(new Window());
        }
    }
}
