/*
 * Declares the COM-visible member interfaces that a VB6 host calls on each wizard step control to
 * style it, show it and drive its processing. None of them has an InterfaceType attribute, so each
 * is exported as a dual interface and can be called by vtable or by name. All five share one
 * shape: visibility, enabled state, colours and font as DispIds 1 to 5, Refresh as 6, then
 * SetBackgroundPicture, Initialize, ShowStep and ProcessData. Only the scan items interface
 * differs, taking settings in Initialize and adding three scan-specific calls.
 */
using Dalladex.WorkstationTaskSettings;
using stdole;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Member interface used for interfacing with a version 6 'mother' application.
    /// </summary>
    [Guid("88686785-D554-4119-A51D-18826C74CD2E")]
    [ComVisible(true)]
    public interface IVb6ManualUpdatesWizardStepMembers
    {
        /// <summary>
        /// These fixed DispIds keep the six common members at the same numbers in every step
        /// interface, so a VB6 client sees one uniform control surface across the steps.
        /// </summary>
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        /// <summary>
        /// Colours are passed as int values rather than a .NET colour type, which keeps the
        /// signature to a 32-bit integer that VB6 holds as a Long.
        /// </summary>
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        /// <summary>
        /// IFontDisp and IPictureDisp are the OLE automation font and picture types from stdole,
        /// the forms a VB6 host uses for fonts and pictures.
        /// </summary>
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        [DispId(6)]
        void Refresh();
        /// <summary>
        /// From here on the members have no DispId attribute, so their dispatch numbers are
        /// assigned at export from member order and can shift if members are added or reordered.
        /// </summary>
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        void Initialize();
        void ShowStep();
        bool ProcessData();
    }

    /// <summary>
    /// Member interface used for interfacing with a version 6 'mother' application.
    /// </summary>
    [Guid("da5606fa-8af4-4726-8b8a-2d4d8a128fa4")]
    [ComVisible(true)]
    public interface IVb6Vb6ScanItemsWizardStepMembers
    {
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        [DispId(6)]
        void Refresh();
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        /// <summary>
        /// Unlike the other step interfaces, the scan items step receives the audit workstation
        /// settings and the search settings as arguments to Initialize.
        /// </summary>
        void Initialize(IVbAuditWsTaskSettings auditWorkstationSettings, IVbTaskSearchSettings searchSettings);
        void ShowStep();
        bool ProcessData();

        /// <summary>
        /// Takes a session item id and a skipTransition flag, and reports its outcome to the host
        /// as a bool.
        /// </summary>
        bool MarkPresentFromLookup(string sessionItemId, bool skipTransition);

        string GetSessionName();

        /// <summary>
        /// The session item states reach the host as a SyneRa.TokenValueDictionary object rather
        /// than a generic .NET dictionary.
        /// </summary>
        SyneRa.TokenValueDictionary GetSessionItemStatesDictionary();
    }

    /// <summary>
    /// Member interface used for interfacing with a version 6 'mother' application.
    /// </summary>
    [Guid("b70e8380-a4dc-46ce-b1c7-63abab5c9266")]
    [ComVisible(true)]
    public interface IVb6ResultWizardStepMembers
    {
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        [DispId(6)]
        void Refresh();
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        void Initialize();
        void ShowStep();
        bool ProcessData();
    }

    /// <summary>
    /// Member interface used for interfacing with a version 6 'mother' application.
    /// </summary>
    [Guid("598b747c-e21e-428a-b30d-eeb26ac95e7a")]
    [ComVisible(true)]
    public interface IVb6SelectSessionWizardStepMembers
    {
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        [DispId(6)]
        void Refresh();
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        void Initialize();
        void ShowStep();
        bool ProcessData();
    }

    /// <summary>
    /// Member interface used for interfacing with a version 6 'mother' application.
    /// </summary>
    [Guid("8cd64102-be22-49ac-ad1a-cc10c9894f44")]
    [ComVisible(true)]
    public interface IVb6Vb6SessionPropertiesWizardStepMembers
    {
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        [DispId(6)]
        void Refresh();
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        void Initialize();
        void ShowStep();
        bool ProcessData();
    }
}
