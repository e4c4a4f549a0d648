/*
 * Wraps a pair of field collections, search fields and log fields, in an object visible to COM. A
 * COM client can read and set each field's caption and name by index and ask whether any field is
 * mapped. Each member checks its index itself and turns failures into an empty string, false or no
 * action instead of an exception.
 */
namespace Dalladex.RecordLookup
{
	using System;
	using System.Runtime.InteropServices;
	using SyneRa.Exceptions;

	/// <summary>
	/// With no class interface, COM clients reach the object through IVbRecordLookupLogFields, and
	/// the fixed Guid serves as its COM class ID.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("07C406B3-C8EB-4B1D-A28D-E0A4C8BA449A")]
	public class VbRecordLookupLogFields : IVbRecordLookupLogFields
	{
		private RecordLookupFieldCollection SearchFields { get; set; }
		private RecordLookupFieldCollection LogFields { get; set; }

		public VbRecordLookupLogFields()
		{
			// The parameterless constructor sizes both collections from the counts in
			// RecordLookupSettings.
			SearchFields = new RecordLookupFieldCollection(Settings.RecordLookupSettings.NumSearchFields);
			LogFields = new RecordLookupFieldCollection(Settings.RecordLookupSettings.NumLogFields);
		}

		public VbRecordLookupLogFields(RecordLookupFieldCollection searchFields, RecordLookupFieldCollection logFields)
		{
			// The given collections are shared, not copied, so SetSearchField and SetLogField
			// change the caller's fields.
			SearchFields = searchFields;
			LogFields = logFields;
		}

		public string GetSearchFieldCaption(int index)
		{
			try
			{
				// The range is checked here because the collection's indexer returns a detached
				// empty field past the end and throws below zero.
				if (SearchFields == null ||  index < 0 || index >= SearchFields.Count)
					return string.Empty;

				var field = SearchFields[index];
				if (field == null)
					return string.Empty;

				return field.Caption;
			}
			catch (Exception e)
			{
				// The result of HandleException is ignored, so the error never reaches the COM
				// caller, who gets an empty string.
				e.HandleException();
				return string.Empty;
			}
		}

		public string GetSearchFieldName(int index)
		{
			try
			{
				if (SearchFields == null || index < 0 || index >= SearchFields.Count)
					return string.Empty;

				var field = SearchFields[index];
				if (field == null)
					return string.Empty;

				return field.FieldName;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		/// <summary>
		/// The arguments take the caption first, then the name. An index out of range does nothing.
		/// </summary>
		public void SetSearchField(int index, string caption, string name)
		{
			try
			{
				if (SearchFields == null || index < 0 || index >= SearchFields.Count)
					return;

				var field = SearchFields[index];
				if (field == null)
					return;

				field.Caption = caption;
				field.FieldName = name;
			}
			catch (Exception e)
			{
				e.HandleException();
			}
		}

		public string GetLogFieldCaption(int index)
		{
			try
			{
				if (LogFields == null || index < 0 || index >= LogFields.Count)
					return string.Empty;

				var field = LogFields[index];
				if (field == null)
					return string.Empty;

				return field.Caption;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		public string GetLogFieldName(int index)
		{
			try
			{
				if (LogFields == null || index < 0 || index >= LogFields.Count)
					return string.Empty;

				var field = LogFields[index];
				if (field == null)
					return string.Empty;

				return field.FieldName;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		public void SetLogField(int index, string caption, string name)
		{
			try
			{
				if (LogFields == null || index < 0 || index >= LogFields.Count)
					return;

				var field = LogFields[index];
				if (field == null)
					return;

				field.Caption = caption;
				field.FieldName = name;
			}
			catch (Exception e)
			{
				e.HandleException();
			}
		}

		public bool AreAnyFieldsPresent()
		{
			try
			{
				// If either collection is missing, the answer is false, even when the other
				// collection has a mapped field.
				if (SearchFields == null || LogFields == null)
					return false;
				return SearchFields.IsAnyFieldMapped() || LogFields.IsAnyFieldMapped();
			}
			catch (Exception e)
			{
				e.HandleException();
				return false;
			}
		}
	}
}
