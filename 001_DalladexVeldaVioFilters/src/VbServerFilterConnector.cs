using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Database;

//============================================================================
// Class: VbServerFilterConnector
// Description: Server filter VB comm class
//============================================================================
namespace Dalladex.VeldaVio.Filters
{
	/// <summary>
	/// COM clients bind to these fixed GUIDs, so changing them or the member order breaks existing
	/// Visual Basic callers.
	/// </summary>
	[Guid("20DD51ED-079D-4EDC-AD5A-64682DF6848B")]
	[ComVisible(true)]
	public interface IVbServerFilterConnector
	{
		//Filters
		bool AddFilterToServer(VbRecordFilter filter, int cardSourceId);
		bool ModifyFilter(VbRecordFilter filter, int cardSourceId);
		bool DeleteFilter(VbRecordFilter filter);
	}

	[Guid("946559EA-E47B-4D09-A114-624B55FF224D")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class VbServerFilterConnector : IVbServerFilterConnector
	{
		/// <summary>
		///     Save a new filter to the server
		/// </summary>
		/// <param name="filter">Filter to save</param>
		/// <param name="cardSourceId">Card source id for the item in Filter Table</param>
		/// <returns>true on success</returns>

		public bool AddFilterToServer(VbRecordFilter filter, int cardSourceId)
		{
			try
			{
				// A null connector argument or a null inner filter returns false here instead of
				// throwing.
				if (filter?.GetRecordFilter() == null) return false;
				var serverFilter = new VeldaVioFilter(filter.GetRecordFilter(), cardSourceId);
				return serverFilter.AddToServer();
			}
			catch(Exception e)
			{
				// Failures are reported and turned into false, so no exception crosses the COM
				// boundary to the Visual Basic caller.
				e.HandleException();
				return false;
			}
		}

		/// <summary>
		///     Update the filter information on the server
		/// </summary>
		/// <param name="filter">Filter containing new information</param>
		/// <param name="cardSourceId">CardSourceId needed for table mapping</param>
		/// <returns>true on success</returns>
		public bool ModifyFilter(VbRecordFilter filter, int cardSourceId)
		{
			try
			{

				// Unlike the add path, there is no null check, so a null filter throws and is
				// reported through the catch below.
				var serverFilter = new VeldaVioFilter(filter.GetRecordFilter(), cardSourceId);
				return serverFilter.UpdateOnServer();
			}
			catch(Exception e)
			{
				e.HandleException();
				return false;
			}
		}

		/// <summary>
		///     Delete a filter from the server
		/// </summary>
		/// <param name="filter">Filter to delete</param>
		/// <returns>true on success</returns>
		public bool DeleteFilter(VbRecordFilter filter)
		{
			try
			{
				// The card source id is passed as 0 because deleting does not look at it.
				var serverFilter = new VeldaVioFilter(filter.GetRecordFilter(),0);
				return serverFilter.DeleteFromServer();
			}
			catch(Exception e)
			{
				e.HandleException();
				return false;
			}
		}
	}

}
