// Stands in for Fargo.PrinterSDK.Movement (Fargo printer SDK): keeps the station the card was last moved to and appends each move to /tmp/dalladex-fargo.log; no printer is reached.
using System;
using System.IO;

namespace Fargo.PrinterSDK
{
    public enum Station
    {
        Feeder,
        Hopper,
        Printer,
        Lamination,
        Output
    }

    public class Movement
    {
        public Movement(string printerName)
        {
            _printerName = printerName;
        }

        private readonly string _printerName;
        private Station? _station;

        public void MoveTo(Station station)
        {
            _station = station;
            File.AppendAllText("/tmp/dalladex-fargo.log", "MoveTo " + _printerName + " " + station + Environment.NewLine);
        }
    }
}
