using SyneRa;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup.Vb6Connectors
{
	/// <summary>
	/// Wrapper for record lookup.
    /// Extends Record Lookup class with methods to read/write from old V6 properties.
	/// </summary>
    [Guid("D4431F7D-2B5D-4CCC-8732-7D94EFBC3C6B")]
    [ComVisible(true)]  
    public interface IImportLookupVb6Connector
	{
		/// <summary>
		/// Synchronizes the field mappings list.
		/// </summary>
		/// <param name="databaseFields">The database fields.</param>
        void SynchronizeFieldMappingsList(TokenValueDictionary databaseFields);

		/// <summary>
		/// Saves the tag for database storage.
		/// </summary>
		/// <returns></returns>
		string SaveTag();

		/// <summary>
		/// XMLs for database retrieval.
		/// </summary>
		/// <param name="xml">The XML.</param>
		void ReadXml(string xml);

		/// <summary>
		/// Gets xml to save to database (VBScript compatability).
		/// </summary>
		/// <returns></returns>
		string WriteXml();

		/// <summary>
		/// Clones the specified record lookup VB6 connector.
		/// </summary>
		/// <param name="recordLookupVb6Connector">The record lookup VB6 connector.</param>
		void Clone(RecordLookupVb6Connector recordLookupVb6Connector);

		/// <summary>
		/// Determines whether [is record lookup configured].
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is record lookup configured]; otherwise, <c>false</c>.
		/// </returns>
		bool IsRecordLookupConfigured();

		/// <summary>
		/// Shows the configuration form.
		/// </summary>
		/// <returns></returns>
        bool ShowConfigurationForm();

        /// <summary>
        /// Is the lookup configured for the selected database.
        /// </summary>
        bool IsRecordLookupConfiguredForDatabase();

		/// <summary>
		/// Gets the type of the database.
		/// </summary>
		/// <returns></returns>
		int GetDatabaseType();

		/// <summary>
		/// Gets the database connection string.
		/// </summary>
		/// <returns></returns>
		string GetDatabaseConnectionString();

		/// <summary>
		/// Gets the linked table.
		/// </summary>
		/// <returns></returns>
		string GetLinkedTable();

		/// <summary>
		/// Gets the name of the user.
		/// </summary>
		/// <returns></returns>
		string GetUserName();

		/// <summary>
		/// Gets the password.
		/// </summary>
		/// <returns></returns>
		string GetPassword();

		/// <summary>
		/// Gets the lookup log fields.
		/// </summary>
		/// <returns></returns>
		VbRecordLookupLogFields GetLookupLogFields();

        /// <summary>
        /// Reads settings from the two XML fragments kept by the older application, one holding the
        /// import lookup and one holding the key fields. Both are passed in together so that the
        /// key fields can be read alongside the lookup they belong to. The only parameter type is
        /// string, so the older client can call this directly.
        /// </summary>
        void ReadV6Xml(string importLookupXml, string keyFieldsXml);
	}
}
