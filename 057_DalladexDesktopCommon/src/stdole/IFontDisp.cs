/*
 * Imports the standard OLE font dispatch interface by its GUID and declares only Name. Name sits
 * at DispId 0, the COM default value member, which DefaultMember mirrors for reflection.
 * InternalCall marks its accessors as having no managed body.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace stdole
{
    /// <summary>
    /// IFontDisp COM Interface Definition
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [System.Reflection.DefaultMember("Name")]
    public interface IFontDisp
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            set;
        }
    }
}
