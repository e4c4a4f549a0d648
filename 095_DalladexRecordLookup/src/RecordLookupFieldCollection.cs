/*
 * Holds a fixed-size array of lookup fields, sized when built. It hands out fields by index,
 * reports whether any field has a name, enumerates through RecordLookupFieldCollectionEnumerator
 * and deep-copies itself.
 */
namespace Dalladex.RecordLookup
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using SyneRa;
	using SyneRa.Exceptions;
	using VeldaVio.Models;
	using WorkstationTaskSettings;

	public class RecordLookupFieldCollection : IEnumerable<RecordLookupField>
	{
		private readonly RecordLookupField[] _recordLookupFields;
		public int Count => _recordLookupFields.GetLength(0);

		public RecordLookupField this[int index]
		{
			// Reading past the end (for example index 5 when Count is 4) returns a new detached
			// field, so values set on it are lost. A negative index is not checked here, and the
			// array access throws.
			get
			{
				// Return an empty field if the index is out of range
				if (index > _recordLookupFields.GetLength(0) - 1)
					return new RecordLookupField();
				// Instantiate the individual field if required
				return _recordLookupFields[index] ?? (_recordLookupFields[index] = new RecordLookupField());
			}
			set
			{
				// Null becomes an empty field, which keeps every slot non-null. An index outside
				// the array throws.
				_recordLookupFields[index] = value ?? new RecordLookupField();
			}
		}

		public RecordLookupFieldCollection(int numFields)
		{
			_recordLookupFields = new RecordLookupField[numFields];
			for (var i = 0; i < numFields; i++)
			{
				_recordLookupFields[i] = new RecordLookupField();
			}
		}

		/// <summary>
		/// fieldCaptions must be at least as long as fieldNames. Any extra captions are ignored.
		/// </summary>
		public RecordLookupFieldCollection(string[] fieldNames, string[] fieldCaptions)
		{
			_recordLookupFields = new RecordLookupField[fieldNames.Length];
			for (var i = 0; i < fieldNames.Length; i++)
			{
				_recordLookupFields[i] = new RecordLookupField(fieldNames[i], fieldCaptions[i]);
			}
		}

		public bool IsAnyFieldMapped()
		{
			// Relies on no slot being null, which both constructors and the setter ensure.
			return _recordLookupFields.Any(field => !string.IsNullOrEmpty(field.FieldName));
		}

		//Implement Interface
		public IEnumerator<RecordLookupField> GetEnumerator()
		{
			return new RecordLookupFieldCollectionEnumerator(this);
		}

		//Implement Interface
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public RecordLookupFieldCollection DeepClone()
		{
			var numFields = _recordLookupFields.GetLength(0);
			var clone = new RecordLookupFieldCollection(numFields);

			// Every slot is cloned, so later edits to the copy never reach this collection's
			// fields.
			for (var i = 0; i < numFields; i++)
				clone[i] = _recordLookupFields[i].DeepClone();

			return clone;
		}
	}
}
