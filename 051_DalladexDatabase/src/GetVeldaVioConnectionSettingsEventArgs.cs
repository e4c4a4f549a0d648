/*
 * Event data that carries one settable database connection info object.
 */
namespace Dalladex.Database
{
	using Database.ConnectionInfo;
	using System;

	public class GetVeldaVioConnectionSettingsEventArgs : EventArgs
	{
		/// <summary>
		/// Null until someone assigns it.
		/// </summary>
		public DatabaseConnectionInfo VeldaVioConnectionInfo { get; set; }
	}
}
