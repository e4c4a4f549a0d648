using System.Linq;
using Dalladex.AccessControl.Base;

namespace Dalladex.AccessControl.Amag
{
	internal static class Constants
	{
		public const string XmlNodeResult = "result";
		public const string XmlNoedErrorMessage = "errormessage";
		public const string XmlNodeAmagConnector = "connector";
		/// <summary>
		/// Status is rechecked at most three times before giving up.
		/// </summary>
		public const int    RecordStatusCheckAttempts = 3; //number of attempts to check record status to determine if update was performed

		//possible response from the AMAG connector
		public const string RecordStatusUpdateNotPerformed = "0";	//record status was not updated
		public const string RecordStatusUpdateSuccessful   = "1";	//record status was updated successfully
	}

	/// <summary>
	/// Values are not contiguous, so code must cast using these exact numbers and never derive an
	/// action from a loop index or count.
	/// </summary>
	public enum AmagActions { AddOrModify = 0, Modify = 1, Deactivate = 2, Reacivate = 5, Delete = 42 };
	/// <summary>
	/// Count is not a card type; it equals 2 and marks the number of types.
	/// </summary>
	public enum AmagCardTypes : int { Cardholder = 0, Visitor = 1, Count };
}
