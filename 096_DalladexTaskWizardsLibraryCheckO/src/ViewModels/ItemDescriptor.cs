namespace Dalladex.TaskWizards.LibraryCheckOut.ViewModels
{
    /// <summary>
    /// ViewModel for an ItemDescriptor
    /// </summary>
    public class ItemDescriptor
    {
        /// <summary>
        /// Gets or sets the id for this item.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the info field name in position 0.
        /// </summary>
        public string InfoField0 { get; set; }
        /// <summary>
        /// Gets or sets the info field name in position 1.
        /// </summary>
        public string InfoField1 { get; set; }
        /// <summary>
        /// Gets or sets the info field name in position 2.
        /// </summary>
        public string InfoField2 { get; set; }
        /// <summary>
        /// Gets or sets the info field name in position 3.
        /// </summary>
        public string InfoField3 { get; set; }
    }
}
