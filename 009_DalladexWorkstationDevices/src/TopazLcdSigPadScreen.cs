/*
 * Models one pad screen as its text lines plus a flag for signature capture.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.WorkstationDevices
{
    public class TopazLcdSigPadScreen
    {
        public List<String> Lines { get; set; }
        public bool CaptureSignature { get; set; }
        
        /// <summary>
        /// Starts with no lines and capture off.
        /// </summary>
        public TopazLcdSigPadScreen()
        {
            this.Lines = new List<String>();
            this.CaptureSignature = false;
        }
    }
}
