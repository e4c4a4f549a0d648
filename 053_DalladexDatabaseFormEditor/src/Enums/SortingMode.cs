namespace Dalladex.Database.FormEditor.Enums
{
	/// <summary>
	/// Type of sorting a column data from the database 
	/// </summary>
	public enum SortingMode
	{
        /// <summary>
        /// Sort in a descending order
        /// </summary>
        Descending,
        
        /// <summary>
		/// Sort in an ascending order
		/// </summary>
		Ascending,

		/// <summary>
		/// Latent, no sorting is applied
		/// </summary>
		Initial,
	}
} 
