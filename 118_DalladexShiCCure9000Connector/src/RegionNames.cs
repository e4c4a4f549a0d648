namespace Dalladex.ShiCCure9000Connector
{
    /// <summary>
    /// Names of the setup shell's regions that the module places its view into.
    /// </summary>
    public static class RegionNames
    {
        public const string MainRegion = "MainRegion";
    }
}
