namespace SyneRa {
    /// <summary>
    /// Provides a "strongly-typed" clone method.
    /// Calling <see cref="DeepClone()"/> performs a deep copy.
    /// </summary>
    /// <remarks>
    /// Instead of calling this method directly, use the non-member generic extension methods.
    /// </remarks>
    public interface IDalladexCloneable<T> {
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        T DeepClone();
    }
}
