namespace Dalladex.Database.FormEditor.Enums
{
	/// <summary>
	/// Auto reduction methods
	/// </summary>
	public enum AutoReduceMethods
	{
        /// <summary>
        /// Do not reduce 
        /// </summary>
        DoNotReduce=0,

		/// <summary>
		/// Reduce only the file size in KB using
		/// the qulity compression
		/// </summary>
		ReduceFileSize,

		/// <summary>
		/// Reduce the image dimentions
		/// </summary>
		ReduceImageDimentions
	}
} 
