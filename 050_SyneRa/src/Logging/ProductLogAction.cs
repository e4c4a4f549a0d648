/*
 * Defines two COM-visible enums: kinds of log message, from Info through ParameterValue, under a
 * fixed GUID, and a three-state action result whose zero value is None.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SyneRa.Logging
{
    [ComVisible(true), Guid("5CB5E6E7-302B-4C58-921B-97480483386B")]
    public enum MessageType
    {
        Info = 0,
        Warning = 1,
        Error = 2,
        Critical = 3,
        Debug = 4,
        ParameterValue = 5
    }
}

namespace SyneRa
{
    [ComVisible(true)]
    public enum LogActionResults
    {
        None = 0,
        Success = 1,
        Failed = 2
    }
}
