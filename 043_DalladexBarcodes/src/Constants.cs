namespace Dalladex.Barcode
{
    /// <summary>
    /// This class manages the Constants used throughout
    /// the source of this Editor.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Xml Save Root Tag
        /// </summary>
        public const string BarcodeSaveTag = "Barcode";

        /// <summary>
        /// Narrow Pattern
        /// </summary>
        public const char NarrowPattern = 'N';

        /// <summary>
        /// Wide Pattern
        /// </summary>
        public const char WidePattern = 'W';

        /// <summary>
        /// Expanded String for a Bar
        /// </summary>
        public const string BarValue = "1";

        /// <summary>
        /// Expanded String for a Space
        /// </summary>
        public const string SpaceValue = "0";

        /// <summary>
        /// Shortcut Token Begin Tag
        /// </summary>
        public const string ShortcutBeginTag = "[[";

        /// <summary>
        /// Shortcut Token End Tag
        /// </summary>
        public const string ShortcutEndTag = "]]";

        /// <summary>
        /// Shortcut Token Lenghth
        /// </summary>
        public const int ShortcutTagLength = 2;

        /// <summary>
        /// Maximum Length of an ISBN Barcode
        /// </summary>
        public const int MaximumLengthOfIsbn = 9;

        /// <summary>
        /// Maximum Length of a UPCA Barcode
        /// </summary>
        public const int MaximumLengthOfUpcA = 11;

    }
}
