/*
 * Declares the COM-visible calls a client makes to set up the pad, show NDA text, test and save a
 * signature, and stop it.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Desktop.Common;

namespace Dalladex.WorkstationDevices.Interop
{
    [Guid("95ed7394-2027-4638-b6be-3461548b87c7")]
    [ComVisible(true)]
    public interface IVb6VbTopazSigNdaControlMembers : IVb6Members
    {
        /// <summary>
        /// Only Visible carries an explicit DispId.
        /// </summary>
        [DispId(1)]
        bool Visible { get; set; }
        void Initialize(bool captureSignature, bool showStandbyMessage, string standbyMessage, int linesPerRefresh);
        void ShowNda(string ndaText);
        void ResetPad();
        bool IsSignaturePresent();
        bool SaveSignature(string filePath);
        void StopSignaturePad();
    }
}
