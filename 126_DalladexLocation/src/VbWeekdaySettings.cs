using System.Runtime.InteropServices;

namespace Dalladex.Location
{
    [ComVisible(true)]
    [Guid("3B0E8A52-6C1D-4F7A-9E25-8D4C7B1A2F60")]
    public interface IVbWeekdaySettings
    {
        WeekdaySettings GetWeekdaySettings();
    }

    /// <summary>
    /// The host's handle on a location's weekday settings, passed to the parts that need them.
    /// </summary>
    [ComVisible(true)]
    [Guid("9F4D2C71-5A3B-4E8D-B1C6-2E7F0A9D3B14")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbWeekdaySettings : IVbWeekdaySettings
    {
        private readonly WeekdaySettings _weekdaySettings;

        public VbWeekdaySettings()
        {
            _weekdaySettings = new WeekdaySettings();
        }

        public WeekdaySettings GetWeekdaySettings()
        {
            return _weekdaySettings;
        }
    }
}
