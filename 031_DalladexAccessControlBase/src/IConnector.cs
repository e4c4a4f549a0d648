namespace Dalladex.AccessControl.Base
	{
		/// <summary>
		/// Users of the Access Manager module are intended to create and instantiate an instance of a class that implements this interface.
		/// Access Manager can then execute the commands required to add, modify, etc.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible (false)]
		public interface IConnector
			{
			/// <summary>
			/// Runs one visitor command against the access-control system; the outcome is returned
			/// through commandResult.
			/// </summary>
			bool ExecuteCommand (AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult);
			bool ShowConfigurationUi (string settingsXml);
			}
	}
