/*
 * Gives VB6 a COM object whose calls go to the shared TranslationController instance. Only the
 * list of substitution values is kept per object.
 */
namespace Dalladex.Translation
{
    // External namespaces.

    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Translation functionality for VB6: hands every call on to the TranslationController.
    /// </summary>
    [Guid("50DCDA14-2343-423A-A565-0D17C3DC2B8B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbTranslation : IVbTranslation
    {
        /// <summary>
        /// Values for the &lt;ST&gt; markers of the next texts, in order.
        /// </summary>
        private readonly List<string> _substitutions = new List<string>();

        public bool IsTranslationDbPresent()
        {
            return TranslationController.IsTranslationDbPresent();
        }

        /// <summary>
        /// The character set is stored before Init runs. The integer is cast to the enum by
        /// position, so 0 gives English and 5 gives French.
        /// </summary>
        public void Initialize(int language, int characterSet)
        {
            TranslationController.Instance().CharacterSet = characterSet;
            TranslationController.Instance().Init((TranslationController.ProductLanguages)language);
        }

        public string GetTranslatedString(string originalString)
        {
            // The values gathered so far are used and kept. ClearSubstitutions must run before the
            // next text, or the old values fill its markers.
            return TranslationController.Instance().GetTranslatedString(originalString, _substitutions.ToArray());
        }

        public int GetCharacterSet()
        {
            return TranslationController.Instance().CharacterSet;
        }

        public string GetFontName()
        {
            return TranslationController.Instance().LanguageSettings.FontName;
        }

        public bool GetRightToLeft()
        {
            return TranslationController.Instance().LanguageSettings.RightToLeft;
        }

        public bool IsTranslationNeeded()
        {
            // This reflects the last Init. Before Init, the default language is English, so it
            // returns false.
            return TranslationController.Instance().LanguageSettings.Language != TranslationController.ProductLanguages.English;
        }

        public void UpdateLanguageDatabaseSchema()
        {
            TranslationController.Instance().UpdateLanguageDatabaseSchema();
        }

        public void ClearSubstitutions()
        {
            _substitutions.Clear();
        }

        public void AddSubstitution(string substitution)
        {
            _substitutions.Add(substitution);
        }
    }
}
