using System;
using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup
{
	/// <summary>
	/// Interface methods for the Log fields.
	/// </summary>
    [Guid("79C5A082-50E4-4179-AC30-13D2321A7F59")]
    [ComVisible(true)]  

    public interface IVbRecordLookupLogFields
	{
		/// <summary>
		/// Gets the search field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <returns></returns>
		string GetSearchFieldCaption(int index);

		/// <summary>
		/// Gets the search field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <returns></returns>
		string GetSearchFieldName(int index);


		/// <summary>
		/// Sets the search field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="name">The name.</param>
		void SetSearchField(int index, string caption, string name);

		/// <summary>
		/// Gets the log field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <returns></returns>
		string GetLogFieldCaption(int index);

		/// <summary>
		/// Gets the log field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <returns></returns>
		string GetLogFieldName(int index);
		
		/// <summary>
		/// Sets the log field.
		/// </summary>
		/// <param name="index">The sequence.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="name">The name.</param>
		void SetLogField(int index, string caption, string name);


		/// <summary>
		/// Checks to see if any Record Lookup data is present, i.e. returns false if both Search and Log fields are empty.
		/// </summary>
		bool AreAnyFieldsPresent();
	}
}
