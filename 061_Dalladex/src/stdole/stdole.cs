/*
 * Local type-equivalent definitions of the OLE font and picture dispatch interfaces, declaring
 * only Name and a read-only Handle. Both use DispId 0, which makes them the default members. The
 * GUIDs must match the OLE interfaces so the runtime treats these as the same types.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace stdole
{
    [ComImport]
    [Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Name")]
    [TypeIdentifier]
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

    [ComImport]
    [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Handle")]
    [TypeIdentifier]
    public interface IPictureDisp
    {
        [DispId(0)]
        int Handle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            get;
        }
    }
}
