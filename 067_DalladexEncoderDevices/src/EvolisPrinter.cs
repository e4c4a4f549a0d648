/*
 * Moves cards in a printer through the native iomem library by sending short text commands framed
 * by ESC and a carriage return. LoadCard and EjectCard each open a printer handle by name, build
 * their command, send it through WritePebbleCommand and close the handle, so no handle is kept
 * between calls. On failure they return false and fill errorMessage with a prefix naming the
 * method that caught the error, after calling HandleException on the exception.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Encoder.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.Devices
{
    public static class EvolisPrinter
    {
        [DllImport("iomem.dll", EntryPoint = "OpenPebble")]
        private static extern IntPtr OpenPebble(String driverName);

        [DllImport("iomem.dll", EntryPoint = "ClosePebble")]
        private static extern Boolean ClosePebble(IntPtr hPrinter);

        [DllImport("iomem.dll", EntryPoint = "WritePebble")]
        private static extern Boolean WritePebble(IntPtr hPrinter, String command, Int32 nbBytes);

        public static Boolean LoadCard(String printerName, ref String errorMessage)
        {
            try
             {
                IntPtr hPrinter = OpenPebble(printerName);
                // ESC, three letters and a carriage return make five characters; DllImport's
                // default ANSI marshaling sends each as one byte, so command.Length matches the
                // byte count.
                String limbo = Convert.ToChar(27) + "Sic" + Convert.ToChar(13);

                Boolean valueToReturn = WritePebbleCommand(hPrinter, limbo, ref errorMessage);

                ClosePebble(hPrinter);
                // Blocks the caller for four seconds after the handle is closed, so every LoadCard
                // takes at least that long; EjectCard has no such wait.
                System.Threading.Thread.Sleep(4000);
                return valueToReturn;
            }
            catch (Exception exception)
            {
                errorMessage = "LoadCard: " + exception.Message;
                exception.HandleException();
                return false;
            }
        }
        public static Boolean EjectCard(String printerName, ref String errorMessage)
        {
            try
            {
                IntPtr hPrinter = OpenPebble(printerName);
                String eject = Convert.ToChar(27) + "Se" + Convert.ToChar(13);

                Boolean valueToReturn =  WritePebbleCommand(hPrinter, eject, ref errorMessage);

                ClosePebble(hPrinter);
                return valueToReturn;
            }
            catch (Exception exception)
            {
                errorMessage = "EjectCard: " + exception.Message;
                exception.HandleException();
                return false;
            }
        }

        private static Boolean WritePebbleCommand(IntPtr hPrinter, String command, ref String errorMessage)
        {
            try 
            {
                // A false result becomes a PrinterApiException that is caught right below, so
                // errorMessage ends up as "WritePebbleCommand: " plus the translated text and the
                // caller only sees false.
                if (!WritePebble(hPrinter, command, command.Length))
                {
                    throw new PrinterApiException("An error occured while trying to position the card in printer.".Translate(), "Evolis", command);
                }
            }
            catch (Exception exception)
            {
                errorMessage = "WritePebbleCommand: " + exception.Message;
                exception.HandleException();
                return false;
            }
            return true;
        }
    }
}
