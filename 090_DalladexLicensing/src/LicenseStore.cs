namespace Dalladex.Licensing
{
    /// <summary>
    /// Locations we can store license and activation keys
    /// </summary>
    public enum LicenseStore
    {
        /// <summary>
        /// The Windows registry
        /// </summary>
        Registry,

        /// <summary>
        /// The 'WinSim' database (located anywhere on the network, as long as
        /// it's read/writable). This is not an MSI table.
        /// </summary>
        Database,

        /// <summary>
        /// The shared AppData xml config file
        /// </summary>
        Config,
    }
}
