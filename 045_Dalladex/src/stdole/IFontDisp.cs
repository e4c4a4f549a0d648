/*
 * Local import of the standard OLE font dispatch interface. TypeIdentifier and the fixed GUID let
 * type equivalence treat it as the stdole interface, and only the Name property is declared here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace stdole
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Name")]
    [Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB")]
    [TypeIdentifier]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "All members must come before events")]
    public interface IFontDisp
    {
        /// <summary>
        /// Dispatch id 0 makes Name the default member, matching the DefaultMember attribute on the
        /// interface.
        /// </summary>
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            set;
        }
    }
}
