/*
 * Defines the abstract base for MIFARE smart commands. It reports their family and sub-families as
 * translated names, and routes creation to the MIFARE Classic factory by sub-family number.
 * Classic is the only sub-family the enumeration lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Dalladex.Encoder.Devices;
using Dalladex.Encoder.SmartCommand;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification="Supports a pattern")]
    [Serializable]
    public abstract class MifareCommand : SmartCommand.SmartCommand
    {
        #region GetFamily methods
        public override int GetFamily()
        {
            return 0;
        }

        /// <summary>
        /// Builds a map from each translated sub-family display name to its enumeration number, so
        /// Classic maps to 0.
        /// </summary>
        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            Dictionary<string, int> subFamilies = new Dictionary<string, int>();

            foreach (int supportedSubFamily in Enum.GetValues(typeof(MifareCommandSubFamily)))
            {
                // Add throws on a repeated key, and every sub-family gets the same display name,
                // so a second enumeration member would make this throw.
                subFamilies.Add(
                    UiLocalizationUtilities.Translate(GetSubFamilyDisplayName(supportedSubFamily)),
                    supportedSubFamily
                    );
            }

            return subFamilies;
        }

        public override string GetSubFamilyDisplayName(int family)
        {
            // Ignores the number passed in and returns the Classic name for any value.
            return Localization.SubFamilyClassic;
        }
        #endregion

        #region CreateSmartCommand methods
        public static SmartCommand.SmartCommand CreateSmartCommand(
            SmartCommandCommandType smartCommandCommandType)
        {
            int subFamily = smartCommandCommandType.SubFamily;

            // Only sub-family 0 reaches the Classic factory. Any other value, such as 1, returns
            // null.
            if (subFamily == (int)MifareCommand.MifareCommandSubFamily.Classic)
            {
                return MifareClassicCommand.CreateSmartCommand(
                    smartCommandCommandType);
            }

            return null;
        }
        #endregion

        public override bool IsCardAttributeCommand()
        {
            // Smart Commands do not process attributes.
            return false;
        }

        /// <summary>
        /// The family number that MIFARE commands report through GetFamily.
        /// </summary>
        public enum MifareCommandFamily
        {
            Mifare = (int)SmartCommandFamily.Mifare
        }

        #region Mifare SubFamily Enumeration
        public enum MifareCommandSubFamily
        {
            Classic = 0
        }
        #endregion
    }
}
