namespace Dalladex.Translation
{
    // External namespaces.

    using System.Runtime.InteropServices;

    /// <summary>
    /// Translation Functionality Interface.
    /// </summary>
    [Guid("FF6475EF-3033-4CAA-851B-A3F373A16AC3")]
    public interface IVbTranslation
    {
        /// <summary>
        /// Communicate with the Translation.mdb to determine if the Translation.mdb exists.
        /// </summary>
        /// <returns>True if the translation Translation.mdb is present.</returns>
        bool IsTranslationDbPresent();

        /// <summary>
        /// Communicate with the Translation Manager to pre-cache the strings
        /// in the Translation.mdb.
        /// </summary>
        /// <param name="language">Constant that represents the language code.</param>
        /// <param name="characterSet">Constant that represents the character set.</param>
        void Initialize(int language, int characterSet);

        /// <summary>
        /// Communicate with the Translation Manager to get the translation for a specific string.
        /// </summary>
        /// <param name="originalString">English text string.</param>
        /// <returns>String in the proper language.</returns>
        string GetTranslatedString(string originalString);

        /// <summary>
        /// Communicate with the Translation Manager to get the character set for the specific language.
        /// </summary>
        /// <returns>Integer value for the Character Set.</returns>
        int GetCharacterSet();

        /// <summary>
        /// Communicate with the Translation Manager to get the font name for a label/others
        /// that needs specific font.
        /// </summary>
        /// <returns>String value for the Font Name.</returns>
        string GetFontName();

        /// <summary>
        /// Communicate with the Translation Manager to determine Right to Left requirements
        /// for languages like Hebrew and Arabic.
        /// </summary>
        /// <returns>True if Right to Left is necessary.</returns>
        bool GetRightToLeft();

        /// <summary>
        /// Determines whether the dalladex translation requires translation.
        /// </summary>
        /// <returns>
        /// <c>True</c> if dalladex translation requires translation; otherwise, <c>false</c>.
        /// </returns>
        bool IsTranslationNeeded();

        /// <summary>
        /// Update Language Database Schema.
        /// </summary>
        void UpdateLanguageDatabaseSchema();

        /// <summary>
        /// Clear all loaded substitutions.
        /// </summary>
        void ClearSubstitutions();

        /// <summary>
        /// Add a new replacement text for a specified string.
        /// </summary>
        /// <param name="substitution">Substitution text.</param>
        void AddSubstitution(string substitution);
    }
}
