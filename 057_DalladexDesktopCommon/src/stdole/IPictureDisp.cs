/*
 * Imports the standard OLE picture dispatch interface and declares only a read-only Handle at
 * DispId 0, the default value member. A picture passed in from COM can therefore yield its handle
 * as an int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace stdole
{
    /// <summary>
    /// IPictureDisp COM Interface Definition
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [System.Reflection.DefaultMember("Handle")]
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
