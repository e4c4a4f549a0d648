/*
 * Moves cards between the stations of a printer through the SDK's Movement class, which is built
 * fresh from the printer name on each call. Errors from the SDK are caught, written to
 * errorMessage with the method name, passed to HandleException and reported as false.
 */
using System;
using Dalladex.Encoder.Common;
using SyneRa.Exceptions;
using Fargo.PrinterSDK;

namespace Dalladex.Encoder.Devices
{
    public static class FargoPrinter
    {
        public static Boolean LoadCard(String printerName, EncoderStation encoderStation, ref String errorMessage)
        {
            try
            {
                Movement printerEntrust = new Movement(printerName);

                // Maps the encoder station to a printer station; any EncoderStation not listed
                // matches no case, so no move is made and the method still returns true.
                switch (encoderStation)
                {
                    case EncoderStation.Preclean:
                        printerEntrust.MoveTo(Station.Feeder);
                        break;
                    case EncoderStation.Hopper:
                        printerEntrust.MoveTo(Station.Hopper);
                        break;
                    case EncoderStation.Read:
                        printerEntrust.MoveTo(Station.Printer);
                        break;
                    case EncoderStation.Write:
                        printerEntrust.MoveTo(Station.Lamination);
                        break;
                }
            }
            catch (Exception exception)
            {
                errorMessage = "LoadCard: " + exception.Message;
                exception.HandleException();
                return false;
            }
            return true;
        }
        public static Boolean EjectCard(String printerName, ref String errorMessage)
        {
            try
            {
                Movement printerEntrust = new Movement(printerName);
                // Ejecting always targets the Output station, whatever station the card is at.
                printerEntrust.MoveTo(Station.Output);
            }
            catch (Exception exception)
            {
                errorMessage = "EjectCard: " + exception.Message;
                exception.HandleException();
                return false;
            }
            return true;
        }
    }
}
