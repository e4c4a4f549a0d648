using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using static Dalladex.Encoder.PCSC.Pcsc;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.SmartCommand
{
    [Serializable]
	public abstract class SmartCommand
	{
		/// <summary>
		/// This will return the value used by the database for both parsing results and
		/// assembling a command.
		/// </summary>
		/// <returns></returns>
		public abstract int GetFamily();
		public abstract int GetSubFamily();
		public abstract int GetAction();
		public abstract string GetCommandName();
		public abstract Dictionary<string, int> GetSupportedSubFamilies();
		public abstract string GetSubFamilyDisplayName(int subFamily);
		public abstract Dictionary<string, int> GetSupportedActions();
		public abstract bool IsCardAttributeCommand();

        public CompositeByteArray ResponseData
		{
			get;
			set;
		}
        public CompositeByte ResponseDataLength
		{
			get;
			set;
		}
        public CompositeByte ResponseDataOffset
		{
			get;
			set;
		}

		/// <summary>
		/// This is so a command can provide an alternate command name to be shown within a grid dropdown
		/// column selector.
		/// </summary>
		/// <returns></returns>
		public virtual string GetShortCommandName()
		{
			return GetCommandName();
		}

		protected SmartCommand()
		{
            // Created here so ProcessApduResponse can read the offset and length fields without
            // null checks.
            ResponseData = new CompositeByteArray();
            ResponseDataLength = new CompositeByte();
            ResponseDataOffset = new CompositeByte();
		}

		/// <summary>
		/// This will return a dictionary that will allow the user to retrieve a command family value
		/// based on the key that's going to get saved in the database.
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, int> GetSupportedFamilies()
		{
			var retHash = new Dictionary<string, int>();
			// Each family's display name is a dictionary key. Add throws if two families share a
			// name, including two unnamed ones that both return an empty string.
			foreach (int index in Enum.GetValues(typeof(SmartCommandFamily)))
			{
				retHash.Add(GetFamilyDisplayName(index), index);
			}
			return retHash;
		}

        /// <summary>
        /// Family numbers outside SmartCommandFamily return an empty string.
        /// </summary>
        public static string GetFamilyDisplayName(int family)
        {
            switch ((SmartCommandFamily)family)
            {
                case SmartCommandFamily.Mifare:
                    return "MIFARE";
                case SmartCommandFamily.ProximityCard:
                    return "Prox / Smart Card";
                case SmartCommandFamily.IClass:
                    return "HID iClass";
                default:
                    return "";
            }
        }

	    /// <summary>
		/// Return the CommandType for use by the base SmartCommand
		/// </summary>
		/// <returns></returns>
		public SmartCommandCommandType GetCommandType()
		{
			return new SmartCommandCommandType()
			{
				Family = GetFamily(),
				SubFamily = GetSubFamily(),
				Action = GetAction()
			};
		}

		/// <summary>
		/// Have the command indicate that it contains multiple custom PAC bits
		/// </summary>
		/// <returns></returns>
		public virtual bool IsPacBitsCommand()
		{
			return false;
		}

		/// <summary>
		/// The default is to indicate that the command should not include sub commands, but
		/// return true so that a custom command utility can contain sub commands.
		/// </summary>
		/// <returns></returns>
		public virtual bool ContainsSubCommands()
		{
			return false;
		}

		public virtual SmartCommandList GetSubCommandList()
		{
			return null;
		}

		/// <summary>
		/// Each command needs a way to combine each APDU response so that we can display the
		/// results within the grid.  Different command types can return a different number of APDU
		/// responses.
		/// </summary>
		/// <param name="responseList"></param>
		/// <param name="communincationMethod"></param>
		/// <returns></returns>
		public virtual ApduResponse ParseResponseList(List<ApduResponse> responseList,
			SecureCommunicationMethod communincationMethod)
		{
			return new ApduResponse();
		}

        /// <summary>
        /// The default card attributes used by smart commands
        /// </summary>
        /// <returns>card attributes flags</returns>
        public virtual CardAttributes GetCommandCardAttribute()
        {
            return CardAttributes.AtrString;
        }

		/// <summary>
		/// Given the column fields, we need to create the APDU command that will be sent.
		/// </summary>
		/// <param name="fieldValues"></param>
		/// <returns></returns>
		public virtual ApduCommand GetApduCommand(Dictionary<string, string> fieldValues)
		{
			return new ApduCommand();
		}

        /// <summary>
        /// Parse the APDU response for this command type.  An implementing class must parse the
        /// APDU response and set the appropriate values for this command.
        /// </summary>
        /// <param name="apduResponse"></param>
        /// <param name="fieldValues"></param>
        /// <param name="updatedRecordFieldNameValueList"></param>
        /// <returns></returns>
        public virtual bool ProcessApduResponse(ApduResponse apduResponse, Dictionary<string, string> fieldValues, 
            Dictionary<string, string> updatedRecordFieldNameValueList)
        {
            var responseApdu = apduResponse.Data;
            if (responseApdu == null || apduResponse.Data.Length == 0)
            {
                // An empty or missing reply leaves ResponseData unchanged and only reports the
                // card's status.
                return apduResponse.Success;
            }

            int offset = ResponseDataOffset.GetValue(fieldValues);
            int length = ResponseDataLength.GetValue(fieldValues);

            // A length of zero means everything from the offset to the end. For example, 10 reply
            // bytes with offset 3 gives length 7.
            if (length == 0)
                length = responseApdu.Length - offset;

            // A negative length or an offset past the end stores null rather than throwing. An
            // offset equal to the reply length also leads here when length is zero.
            if (length <= 0 || offset > responseApdu.Length)
            { 
                //default database may have an invalid length
                ResponseData.SetValue(null, updatedRecordFieldNameValueList);
                return apduResponse.Success;
            }

            // The buffer keeps the configured length even when the reply is shorter. Bytes the
            // reply does not cover stay zero, so 5 bytes left with length 8 gives 3 trailing
            // zeros.
            var tempResponseData = new byte[length];
            Array.Copy(responseApdu, offset, tempResponseData, 0, Math.Min(responseApdu.Length - offset, length));
            ResponseData.SetValue(tempResponseData, updatedRecordFieldNameValueList);
            return apduResponse.Success;
        }

        /// <summary>
        /// Handles a hex string that stands in for a card reply. Each pair of characters becomes
        /// one byte, so "0A1B" gives {0x0A, 0x1B}.
        /// </summary>
        public virtual bool ProcessApduResponse(string cardAttributeValue, Dictionary<string, string> fieldValues,
            Dictionary<string, string> updatedRecordFieldNameValueList)
        {
            byte[] tempResponseData = null;
            // A null or empty value leaves ResponseData unchanged, and the method still returns
            // true.
            if (!String.IsNullOrEmpty(cardAttributeValue))
            {
                var len = ResponseDataLength.GetValue(fieldValues);
                if (len > 0)
                {
                    var data = new byte[len];
                    tempResponseData = new byte[cardAttributeValue.Length/2];
                    // An odd-length string makes the last Substring call throw, and a character
                    // that is not hex makes byte.Parse throw.
                    for (var i = 0; i < cardAttributeValue.Length; i += 2)
                    {
                        tempResponseData[i/2] = byte.Parse(cardAttributeValue.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    // The result is fitted to the configured length: a longer value is cut, and a
                    // shorter one is padded with trailing zeros.
                    Array.Copy(tempResponseData, 0, data, 0, Math.Min(tempResponseData.Length, len));
                    ResponseData.SetValue(data, updatedRecordFieldNameValueList);
                }
                else
                {
                    // With no positive length, tempResponseData is still null here, so
                    // ResponseData is set to null.
                    ResponseData.SetValue(tempResponseData, updatedRecordFieldNameValueList);
                }
            }
            return true;
        }

        /// <summary>
        /// Values are 0, 1 and 2 in declaration order. Reordering the members changes the numbers
        /// that are stored.
        /// </summary>
        public enum SmartCommandFamily
        {
            Mifare,
            ProximityCard,
            IClass
        }
	}
}
