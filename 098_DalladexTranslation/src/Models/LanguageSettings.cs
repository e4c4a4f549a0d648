namespace Dalladex.Translation.Models
{
    /// <summary>
    /// Font and text direction of one language.
    /// </summary>
    public class LanguageSettings
    {
        /// <summary>
        /// Null until the settings are saved.
        /// </summary>
        public int? Id { get; set; }
        public string FontName { get; set; }
        public TranslationController.ProductLanguages Language { get; set; }
        public bool RightToLeft { get; set; }
    }
}
