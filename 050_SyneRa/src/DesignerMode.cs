namespace SyneRa
{
  /// <summary>
  /// Stores the editing mode of the designer.
  /// </summary>
    public enum DesignerMode
    {
        /// <summary>
        /// Represents the unknown and unitialized state.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Represents the full control mode of the Designer.
        /// </summary>
        FullControl,
        /// <summary>
        /// Represents the Edit-Only mode of the Designer.
        /// </summary>
        EditOnly
    }
}
