namespace SyneRa
{
  /// <summary>
  /// Stores the possible interfaces that use the SyneRa.Interface.Views library.
  /// </summary>
    public enum ApplicationInterface
    {
        /// <summary>
        /// Represents an unknown or uninitialized value.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Represents the Data Center.
        /// </summary>
        DataCenter,
        /// <summary>
        /// Represents a Designer.
        /// </summary>
        Designer,
        /// <summary>
        /// Represents a Kiosk.
        /// </summary>
        Kiosk,
        /// <summary>
        /// Represents a Tools library that is used by a stand alone program.
        /// </summary>
        Tools
    }
}
