namespace Dalladex.RecordLookup
{
	using System.Collections;
	using System.Collections.Generic;
	using SyneRa;
	using SyneRa.Exceptions;
	using VeldaVio.Models;
	using WorkstationTaskSettings;

	/// <summary>
	/// Walks the slots in index order through the collection's indexer, so it yields the same
	/// non-null fields the indexer returns.
	/// </summary>
	public class RecordLookupFieldCollectionEnumerator : IEnumerator<RecordLookupField>
	{
		//Enumerators are positioned before the first element
		//until the first MoveNext() call.
		private int _index = -1;

		private readonly RecordLookupFieldCollection _recordLookupFieldCollection;

		public RecordLookupFieldCollectionEnumerator(RecordLookupFieldCollection recordLookupFieldCollection)
		{
			_recordLookupFieldCollection = recordLookupFieldCollection;
		}

		// Declare the Dispose method required by IEnumerator(T). 
		public void Dispose()
		{
		}

		//Declare the MoveNext method required by IEnumerator:
		public bool MoveNext()
		{
			_index++;

			// Count is read on every step; it is fixed for the collection's lifetime.
			return _index < _recordLookupFieldCollection.Count;
		}

		// Declare the Reset method required by IEnumerator:
		public void Reset()
		{
			_index = -1;
		}

		/// <summary>
		/// Before the first MoveNext, or after the last one, _index is out of range: -1 throws, and
		/// past the end returns a throwaway empty field.
		/// </summary>
		public RecordLookupField Current => _recordLookupFieldCollection[_index];

		object IEnumerator.Current => Current;
	}
}
