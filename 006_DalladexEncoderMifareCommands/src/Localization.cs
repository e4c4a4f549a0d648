/*
 * Holds the English display strings for MIFARE Classic, and GetProjectCaptions gathers the
 * sub-family name and the six command captions into one list.
 */
using System.Collections.Generic;
using Dalladex.Encoder.Devices;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Defines the string constants for multi-language support (i18n).
    /// </summary>
    public static class Localization
    {
        #region NOUN

        // Command names
        internal const string SubFamilyClassic = "MIFARE Classic";

        #endregion

        #region VERB

        /// <summary>
        /// Builds a new list on each call with seven strings in a fixed order: the sub-family name
        /// first, then Get ATR, then the remaining five commands in action-enum order.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            var commands = new List<string>();

            commands.Add(SubFamilyClassic);
            commands.Add(DisplayCommandGetAtr);
            commands.Add(DisplayCommandGet);
            commands.Add(DisplayCommandLoad);
            commands.Add(DisplayCommandAuthenticate);
            commands.Add(DisplayCommandRead);
            commands.Add(DisplayCommandUpdate);

            return commands;
        }

        // Display Commands
        internal const string DisplayCommandGetAtr = "Get ATR";
        /// <summary>
        /// Each Mcc command's GetCommandName returns one of these, and GetSupportedActions uses the
        /// translated text as a key added with Dictionary.Add, so the captions must stay distinct
        /// after translation or Add throws.
        /// </summary>
        internal const string DisplayCommandGet = "MIFARE Classic Get Data";
        internal const string DisplayCommandLoad = "MIFARE Classic Load Key";
        internal const string DisplayCommandAuthenticate = "MIFARE Classic General Authenticate";
        internal const string DisplayCommandRead = "MIFARE Classic Read Binary";
        internal const string DisplayCommandUpdate = "MIFARE Classic Update Binary";

        #endregion
    }
}
