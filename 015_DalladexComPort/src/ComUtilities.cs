/*
 * Checks whether a numbered serial port exists by looking for "COM" plus the number among the
 * system's port names.
 */
using System;
using System.IO.Ports;
using System.Linq;
using SyneRa.Exceptions;

namespace Dalladex.ComPort
{
    public static class ComUtilities
    {
        public static bool IsPortValid(int portNumber)
        {
            try
            {
                return SerialPort.GetPortNames().Contains("COM" + portNumber);
            }
            catch (Exception ex)
            {
                // Failures go to the shared handler first and are then rethrown to the caller.
                ex.HandleException();
                throw;
            }
        }
    }
}
