using SyneRa;

namespace Dalladex.Encoder.RfidConfiguration
{
    /// <summary>
    /// Common base for reader settings. XML reading, writing and cloning are inherited from
    /// DalladexBaseClass.
    /// </summary>
    public abstract class RfidReaderSettings : DalladexBaseClass<RfidReaderSettings>
    {
    }
}
