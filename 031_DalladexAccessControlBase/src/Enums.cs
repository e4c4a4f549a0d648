/*
 * Numeric codes for access control system types, commands and command results. The two
 * ComVisible(true) enums are exposed to COM clients.
 */
namespace Dalladex.AccessControl.Base
	{
		public enum AcsTypes
			{
			/// <summary>
			/// Place holder. DO NOT USE.
			/// </summary>
			Unknown = -1,

			Brivo = 0,
			Lenel = 1,
			ShiCCure9000 = 2,
			Amag = 3,
			Ge = 4,
			JohnsonControls = 5,
			S2 = 6,
			Dsx = 7,
			ShiCCure800 = 8,
			Kantech = 9,
			Primion = 10,
			/// <summary>
			/// Count follows the last member, so it equals 11, the number of real types from 0 to
			/// 10.
			/// </summary>
			Count
			}

		[System.Runtime.InteropServices.ComVisible (true)]
		public enum AcsCommands
			{
			Unknown = -1,
			AddVisitor,
			ModifyVisitor,
			DeactivateVisitor,
			DeleteVisitor,
			GetBadgeIdColumnName
			}

		[System.Runtime.InteropServices.ComVisible (true)]
		public enum AcsCommandResultCodes
			{
			/// <summary>
			/// Success is zero and every failure is negative, so a sign test separates them.
			/// </summary>
			Success = 0,
			UnknownError = -1,
			Unauthorized = -2,
			ConnectionTimeout = -3,
			InvalidBadgeId = -4,
			BadgeIdInUse = -5
			}
	}
