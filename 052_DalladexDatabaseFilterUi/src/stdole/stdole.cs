namespace stdole
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Used to hold font data. Needed in order to interop with standard VB6 font settings.
    /// </summary>
    [DefaultMember("Name")]
    [ComImport]
    [Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface IFontDisp
    {
        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        /// <value>The name.</value>
        [DispId(0)] // ReSharper disable once InconsistentNaming
        string Name
        {
            // With DispId 0 on both accessors, the VB6 default property on a font object is its
            // name, matching DefaultMember.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // InternalCall marks these as runtime-provided stubs; the call goes to the COM object
            // and has no managed body.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            // ReSharper disable once ValueParameterNotUsed
            set;
        }
    }

    /// <summary>
    /// Used to hold image data. Needed in order to interop with standard VB6 image controls.
    /// </summary>
    [DefaultMember("Handle")]
    [ComImport]
    [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]    
    public interface IPictureDisp
    {
        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <value>The handle.</value>
        [DispId(0)] // ReSharper disable once InconsistentNaming
        int Handle
        {
            // TypeIdentifier lets this local definition stand in for the stdole type, so the OLE
            // Automation assembly need not be referenced.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;        
        }
    }
}
