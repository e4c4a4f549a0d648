// Stands in for Fargo.PrinterSDK.Movement (Fargo printer SDK): keeps the station the card was last moved to; no printer is reached.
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
        }
    }
}
