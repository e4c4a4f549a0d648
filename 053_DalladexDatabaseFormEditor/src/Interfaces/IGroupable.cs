namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// Interface that provides custom behavior to its implementing class, in this case
    /// enables grouping and grouping ungroup of collection.
    /// </summary>
    public interface IGroupable
    {
        /// <summary>
        /// Two separate flags, so each can be set without the other.
        /// </summary>
        bool IsRoot { get; set; }
        bool IsGroup { get; set; }
    }
}
