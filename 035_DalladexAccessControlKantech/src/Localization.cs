/*
 * Holds fixed English captions and messages for the Kantech integration and exposes them together
 * through GetProjectCaptions. LoadObjects builds an AccessManagerUi that is not kept, so its only
 * effect is whatever that constructor does.
 */
using System.Collections.Generic;
using System.Windows;
using Dalladex.AccessControl.Kantech.Views;

namespace Dalladex.AccessControl.Kantech
{
	public class Localization
	{
		public const string ContactingServerMessage = "Attempting to contact Kantech server...";
		public const string LoginSuccessMessage = "Login successful...";
		public const string LoginFailedMessage = "Unable to login to server, check user name and password";
		public const string ErrorContactingServerMessage= "Unable to constact server, check server name and port";
		public const string UnknowErrorOccuredMessage = "An unknown error occured, see log file for details";
		public const string RetrievingAccessLevelsMessage = "Retrieving Access Levels...";
		public const string UnableToRetrieveAccessLevels = "Unable to retrieve Kantech Access Levels";
		public const string RetrievingCardTypesMessage= "Retieving Card Types...";
		public const string UnableToRetrieveCardTypes= "Unable to retrieve Kantech Card Types";
		/// <summary>
		/// This message (at the top) of the settings tab
		/// </summary>
		public const string SettingsTabDirections = "Enter the Kantech Access Level " +
													"that cardholders will be assigned and map" +
													" the Kantech group fields to <ST> record fields. " +
													"When a record is saved in <ST>, the mapped" +
													" values will be sent to the Kantech system.";
		public const string InvalidConnectionSettingsMessage = "Please enter the incomplete connection settings.";
		public const string InvalidConnectionSettingsTitle	= "Incomplete Connection Settings.";
		public const string MissingFieldsMessageIntro = "At least one required field is not mapped.";
		public const string MissingFieldsMessageEnding = "Please map the missing fields and try again.";
		public const string MissingFieldsTitle	= "Required Field(s) Missing";
		public const string MissingFieldAccessLevel = " - Kantech Access Level cannot be blank";
		public const string MissingFieldCardType = " - Kantech Card Type cannot be blank";
		public const string MissingFieldRecordId = " - Kantech Record Id cannot be blank";
		public const string MissingFieldCardNumber = " - Card Number cannot be blank";
		public const string MissingFieldUsername = " - Kantech Username cannot be blank:";
		public const string MissingFieldStartDate = " - Start Date cannot be blank:";

		public const string SuccessMessage = "Success";
		public const string ErrorTitle = "Error";
		/// <summary>
		/// Every constant of the class is returned in a new list on each call. The success and
		/// error captions come before the settings text rather than in declaration order. A
		/// constant added to the class is missing from this list until it is also added here.
		/// </summary>
		public static List<string> GetProjectCaptions()
		{
			return new List<string>
			{
				ContactingServerMessage,
				LoginSuccessMessage,
				LoginFailedMessage,
				ErrorContactingServerMessage,
				UnknowErrorOccuredMessage,
				RetrievingAccessLevelsMessage,
				UnableToRetrieveAccessLevels,
				RetrievingCardTypesMessage,
				UnableToRetrieveCardTypes,
				SuccessMessage,
				ErrorTitle,
				SettingsTabDirections,
				InvalidConnectionSettingsMessage,
				InvalidConnectionSettingsTitle,
				MissingFieldsMessageIntro,
				MissingFieldsMessageEnding,
				MissingFieldsTitle,
				MissingFieldAccessLevel,
				MissingFieldCardType,
				MissingFieldRecordId,
				MissingFieldCardNumber,
				MissingFieldUsername,
				MissingFieldStartDate
			};
		}
		public static void LoadObjects()
		{
			new AccessManagerUi();
		}

	}
}
