/*
 * COM-visible list of token and value strings for VB6, reached both by token and by index, with a
 * switch for duplicate tokens; most changes report their outcome as a bool.
 */
using System.Runtime.InteropServices;

namespace SyneRa
{
    /// <summary>
    /// The COM face of TokenValueDictionary.
    /// </summary>
    [ComVisible(true)]
    public interface IVb6TokenValueDictionary
    {
        bool AddTokenValuePair(string token, string value);
        bool ClearDictionary();
        bool DoesTokenExist(string token);
        /// <summary>
        /// Parameters and results use this interface type rather than a class, so a dictionary
        /// passes over COM as this same interface.
        /// </summary>
        bool DoesTokenValueDictionaryExist(IVb6TokenValueDictionary tokenValueDictionary);
        bool GetAllowDuplicateTokens();
        int GetNumberOfEntries();
        IVb6TokenValueDictionary GetSublistForTokens(string[] tokens);
        string GetTokenAtIndex(int index);
        string[] GetTokens(bool onlyGetTokensWithValues);
        string GetValueAtIndex(int index);
        string GetValueForToken(string token);
        string[] GetValues();
        bool RemoveNullValuePairs();
        bool RemoveTokenValuePair(string token);
        bool RemoveTokenValuePairAtIndex(int index);
        void SetAllowDuplicateTokens(bool allowDuplicates);
        bool SetValueAtIndex(int index, string value);
        bool SetValueForToken(string token, string value);
    }
}
