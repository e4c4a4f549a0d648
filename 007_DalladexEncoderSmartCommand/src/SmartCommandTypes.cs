namespace Dalladex.Encoder.SmartCommand
{
    /// <summary>
    /// The family and sub-family numbers that a command reports through GetFamily and
    /// GetSubFamily, named for the command families that build on them.
    /// </summary>
    public static class SmartCommandTypes
    {
        public enum Family
        {
            ProxSmartCard = SmartCommand.SmartCommandFamily.ProximityCard
        }

        public enum SubFamily
        {
            ProxGeneric = 0
        }
    }
}
