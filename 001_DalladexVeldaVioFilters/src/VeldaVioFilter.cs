using SyneRa.Exceptions;
using System;
using Dalladex.Database;
using Dalladex.VeldaVio.Models;

//============================================================================
// Class: VeldaVioFilter (Filters project level functionality)
// Description: Filters on the server that contain the query information
//============================================================================
namespace Dalladex.VeldaVio.Filters
{
	public class VeldaVioFilter : IVeldaVioClass, IHasId
	{
		private Models.Filter _filter;
		public Models.Filter FilterObject { get { return _filter; } }
		public int? Id
		{
			// Reads and writes go straight through to the wrapped filter, so SetFilter and
			// GetLatestCopyFromServer both change this value.
			get => _filter.Id;
			set => _filter.Id = value;
		}

		public VeldaVioFilter()
		{
			_filter = new Models.Filter();
		}

		/// <summary>
		///     Create a server filter from a record filter
		/// </summary>
		/// <param name="recordFilter">Filter with query information</param>
		/// <param name="cardSourceId">Card source id</param>
		public VeldaVioFilter(RecordFilter recordFilter, int cardSourceId)
		{
			_filter = new Models.Filter(recordFilter, cardSourceId);
		}

		/// <summary>
		///     Set the filter information from a record filter
		/// </summary>
		/// <param name="recordFilter">Filter with query information</param>
		/// <param name="cardSourceid">Card source id</param>
		public void SetFilter(RecordFilter recordFilter, int cardSourceid)
		{
			// Replaces the whole filter object, including its Id, rather than copying fields into
			// the existing one.
			_filter = new Models.Filter(recordFilter, cardSourceid);
		}

		/// <summary>
		///     Add the filter information to the VeldaVio
		/// </summary>
		/// <returns>true on success</returns>
		public bool AddToServer()
		{
			// Id is cleared so the server assigns a new one, which means adding the same object
			// twice stores two rows. A row count of zero or less counts as failure.
			return new FilterTable(_filter) { Id = null }.AddToVeldaVio() > 0;
		}

		/// <summary>
		///     Update the filter information on the server
		/// </summary>
		/// <returns>true on success</returns>
		public bool UpdateOnServer()
		{
			return new FilterTable(_filter).UpdateOnVeldaVio() > 0;
		}

		/// <summary>
		///     Delete the filter from the server
		/// </summary>
		/// <returns>true on success</returns>
		public bool DeleteFromServer()
		{
			return new FilterTable(_filter).DeleteFromVeldaVio() > 0;
		}


		#region Implement IVeldaVioClass

		/// <summary>
		///     Get the name of the lock table from the server
		/// </summary>
		/// <returns>string name of the server lock table</returns>
		public string GetLockTableName()
		{
			// Name of the lock table on the server for filter records, as required by
			// IVeldaVioClass.
			return "resFilter";
		}

		/// <summary>
		///     Get the latest copy of the item from the server
		/// </summary>
		/// <returns>true on success</returns>
		public bool GetLatestCopyFromServer()
		{
			// Convert.ToInt32 turns a null Id into 0, so a filter that was never saved asks the
			// server for id 0 rather than throwing.
			var filter = VeldaVioDataManager.Instance().GetFilter(Convert.ToInt32(_filter.Id));
			if (filter == null) return false;
			// The local filter is replaced only when the server returns one. On a miss the current
			// values are kept and false is returned.
			_filter = filter;
			return true;
		}

		/// <summary>
		///     Confirm the filter exists at the server
		/// </summary>
		/// <returns>true if the filter exists</returns>
		public bool DoesItemExistOnServer()
		{
			return VeldaVioDataManager.Instance().GetFilter(Convert.ToInt32(_filter.Id)) != null;
		}

		#endregion
	}
}
