/*
 * Declares the COM contracts for a signature pad control hosted in VB6: an IDispatch events
 * interface the control fires to the host, a members interface the host calls to configure the
 * pad, show agreement text and capture or save a signature, and local copies of the OLE font and
 * picture interfaces those members take. Warning 1591 about missing XML comments is switched off
 * until the restore at the end.
 */
#pragma warning disable 1591

namespace Dalladex.WorkstationDevices.Ui.Interop
{
    /// <summary>
    /// Events interface for COM (VB6).
    /// </summary>
    [System.Runtime.InteropServices.Guid("a2359134-31f5-496c-a218-d88b91604f27")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IVb6VbTopazSigNdaControlEvents
    {
        /// <summary>
        /// Events are dispatch-only, so a VB6 host binds its handlers by these DispId numbers, and
        /// renumbering them breaks handlers already bound.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void ExecuteNdaDone();

        [System.Runtime.InteropServices.DispId(2)]
        void ExecuteNdaCancel();

        [System.Runtime.InteropServices.DispId(3)]
        void ExecuteSignatureDone();
        
        [System.Runtime.InteropServices.DispId(4)]
        new void Click();

        [System.Runtime.InteropServices.DispId(5)]
        new void DblClick();
    }

    /// <summary>
    /// Wrapper control class members for COM (VB6).
    /// </summary>
    [System.Runtime.InteropServices.Guid("95ed7394-2027-4638-b6be-3461548b87c7")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IVb6VbTopazSigNdaControlMembers
    {
        [System.Runtime.InteropServices.DispId(1)]
        new bool Visible { get; set; }
        
        [System.Runtime.InteropServices.DispId(2)]
        new bool Enabled { get; set; }
        
        [System.Runtime.InteropServices.DispId(3)]
        int ForegroundColor { get; set; }
        
        [System.Runtime.InteropServices.DispId(4)]
        int BackgroundColor { get; set; }
        
        /// <summary>
        /// The font goes through the OLE dispatch font interface declared below, so a VB6 Font
        /// object can be passed in directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        stdole.IFontDisp ControlFont { get; set; }

        [System.Runtime.InteropServices.DispId(6)]
        new void Refresh();

        /// <summary>
        /// Members from here on carry no explicit DispId, so unlike those above, their dispatch
        /// numbers are not pinned in this declaration.
        /// </summary>
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);
        
        void Initialize(bool captureSignature, bool showStandbyMessage, string standbyMessage);
        
        void ShowNda(string ndaText);
        
        void ResetPad();
        
        bool IsSignaturePresent();
        
        bool SaveSignature(string filePath);
        
        void StopSignaturePad();
    }
}

namespace stdole
{
    /// <summary>
    /// ComImport with TypeIdentifier makes the runtime treat this declaration as equivalent to the
    /// OLE font type with the same GUID, so no separate stdole assembly reference is needed.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [System.Reflection.DefaultMember("Name")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface IFontDisp
    {
        [System.Runtime.InteropServices.DispId(0)]
        string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            set;
        }
    }

    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [System.Reflection.DefaultMember("Handle")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface IPictureDisp
    {
        /// <summary>
        /// Only the picture handle is declared, read through dispatch ID 0 as the default member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        int Handle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            get;
        }
    }
}

#pragma warning restore
