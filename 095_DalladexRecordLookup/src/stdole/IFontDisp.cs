/*
 * Local, type-equivalent copy of the OLE font dispatch interface, matched by its GUID, exposing
 * only Name so ControlFont can pass a font across COM.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace stdole
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface IFontDisp
    {
        /// <summary>
        /// DispId 0 makes Name the default member, so a bare font reference yields its name.
        /// </summary>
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
