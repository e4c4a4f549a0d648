/*
 * Defines the shared base for smart card commands: subclasses report family, sub-family and action
 * numbers and build an ApduCommand from field values. After the card replies, one of the two
 * ProcessApduResponse overloads turns either raw APDU data or a hex card-attribute string into
 * bytes. It then fits them to ResponseDataLength and writes them through ResponseData into the
 * updated-record dictionary.
 */
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using System;

namespace Dalladex.Encoder.SmartCommandControls
{
    [Serializable]
    public abstract class SmartCommand
    {
        /// <summary>
        /// Custom sits at 9999, apart from the other family numbers.
        /// </summary>
        public enum SmartCommandFamily
        {
            Mifare = 0,
            ProximityCard = 1,
            Custom = 9999
        } ;

        public CompositeByteArray ResponseData { get; set; }

        public CompositeByte ResponseDataLength { get; set; }

        protected SmartCommand()
        {
            ResponseData = new CompositeByteArray();
            ResponseDataLength = new CompositeByte();
        }

        /// <summary>
        /// Keys are display names; the three family values map to three distinct names, so Add does
        /// not collide.
        /// </summary>
        public Dictionary<string, int> GetSupportedFamilies()
        {
            var families = new Dictionary<string, int>();
            foreach (int family in Enum.GetValues(typeof (SmartCommandFamily)))
            {
                families.Add(GetFamilyDisplayName(family), family);
            }
            return families;
        }

        /// <summary>
        /// Any number outside Mifare and ProximityCard, including undefined ones, is reported as
        /// "Custom".
        /// </summary>
        public static string GetFamilyDisplayName(int family)
        {
            switch ((SmartCommandFamily) family)
            {
                case SmartCommandFamily.Mifare:
                    return "MIFARE";
                case SmartCommandFamily.ProximityCard:
                    return "Proximity Card";
                default:
                    return "Custom";
            }
        }

        public abstract int GetFamily();

        public abstract int GetSubFamily();

        public abstract int GetAction();

        public abstract string GetCommandName();

        /// <summary>
        /// Gathers the three abstract getters into one value, so it depends on each subclass
        /// override.
        /// </summary>
        public CommandType GetCommandType()
        {
            var commandType = new CommandType
                                  {
                                      Family = GetFamily(),
                                      SubFamily = GetSubFamily(),
                                      Action = GetAction()
                                  };
            return commandType;
        }

        public abstract Dictionary<String, int> GetSupportedSubFamilies();

        public abstract String GetSubFamilyDisplayName(int subFamily);

        public abstract Dictionary<string, int> GetSupportedActions();

        /// <summary>
        /// Unless overridden, attribute commands read the card's ATR byte value.
        /// </summary>
        public virtual Pcsc.CardAttributes GetCommandCardAttribute()
        {
            return Pcsc.CardAttributes.CardAtrByteValue;
        }

        public abstract bool IsCardAttributeCommand();

        /// <summary>
        /// Unless overridden, an ApduCommand built with its parameterless constructor is returned.
        /// </summary>
        public virtual ApduCommand GetAPDUCommand(Dictionary<string, string> fieldValues)
        {
            return new ApduCommand();
        }

        public virtual bool ProcessApduResponse(ApduResponse apduResponse, Dictionary<string, string> fieldValues,
                                                Dictionary<string, string> updatedRecordFieldNameValueList)
        {
            // Nothing is written when the response has no data, but the response's Success is
            // still returned.
            if (apduResponse.Data != null && apduResponse.Data.Length > 0)
            {
                // A resolved length above 0 gives a fixed-size result: with length 4, six response
                // bytes keep the first four, and two response bytes are followed by two zero
                // bytes.
                byte responseDataLength = ResponseDataLength.GetValue(fieldValues);
                if (responseDataLength > 0)
                {
                    var responseData = new byte[responseDataLength];
                    Array.Copy(apduResponse.Data, 0, responseData, 0, Math.Min(apduResponse.Data.Length, responseDataLength));
                    ResponseData.SetValue(responseData, updatedRecordFieldNameValueList);
                }
                else
                {
                    // A length of 0 stores the response data whole.
                    ResponseData.SetValue(apduResponse.Data, updatedRecordFieldNameValueList);    
                }
            }
            return apduResponse.Success;
        }

        /// <summary>
        /// The card attribute arrives as a hex string of two characters per byte, e.g. "3B8F"
        /// becomes {0x3B, 0x8F}.
        /// </summary>
        public virtual bool ProcessApduResponse(string cardAttributeValue, Dictionary<string, string> fieldValues,
                                                Dictionary<string, string> updatedRecordFieldNameValueList)
        {
            byte[] responseValue = null;
            if (!string.IsNullOrEmpty(cardAttributeValue))
            {
                byte responseDataLength = ResponseDataLength.GetValue(fieldValues);
                responseValue = new byte[cardAttributeValue.Length/2];

                // Each pair is parsed separately, so a non-hex character makes byte.Parse throw,
                // and an odd-length string makes the last Substring throw.
                for (int i = 0; i < cardAttributeValue.Length; i += 2)
                {
                    responseValue[i/2] = byte.Parse(cardAttributeValue.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                }

                // Trimming and zero padding follow the same rule as the APDU overload.
                if (responseDataLength > 0)
                {
                    var responseData = new byte[responseDataLength];
                    Array.Copy(responseValue,0, responseData, 0, Math.Min(responseValue.Length, responseDataLength));
                    ResponseData.SetValue(responseData, updatedRecordFieldNameValueList);
                }
                else
                {
                    ResponseData.SetValue(responseValue, updatedRecordFieldNameValueList);  
                }
            }
            // Returns true whether or not a value was given, because an attribute string carries
            // no status to check.
            return true;
        }
    }
}
