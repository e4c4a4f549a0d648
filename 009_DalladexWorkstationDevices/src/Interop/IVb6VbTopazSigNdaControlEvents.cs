/*
 * Defines the late-bound COM event set that a client receives from the signature pad control.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Desktop.Common;

namespace Dalladex.WorkstationDevices.Interop
{
    [Guid("a2359134-31f5-496c-a218-d88b91604f27")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6VbTopazSigNdaControlEvents : IVb6ViewEvents
    {
        [DispId(1)]
        void ExecuteNdaDone();

        [DispId(2)]
        void ExecuteNdaCancel();

        [DispId(3)]
        void ExecuteSignatureDone();
    }
}
