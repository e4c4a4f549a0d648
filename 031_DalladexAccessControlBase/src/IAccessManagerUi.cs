/*
 * Declares a single callback for exiting the application, hidden from COM.
 */
namespace Dalladex.AccessControl.Base
	{
		[System.Runtime.InteropServices.ComVisible (false)]
		public interface IAccessManagerUi
			{
			void ExitApp ();
			}
	}
