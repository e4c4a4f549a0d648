/*
 * Holds one row of the LanguageStrings table. Each translation property has the name of a
 * ProductLanguages member, and that name is also its column.
 */
namespace Dalladex.Translation.Models
{
    /// <summary>
    /// One English text of the program and its translation in each language.
    /// </summary>
    public class LanguageStrings
    {
        public int? Id { get; set; }
        public string English { get; set; }
        /// <summary>
        /// A language property that is null or empty means no translation, and the English text is
        /// used instead.
        /// </summary>
        public string Arabic { get; set; }
        public string Danish { get; set; }
        public string Dutch { get; set; }
        public string Finnish { get; set; }
        public string French { get; set; }
        public string German { get; set; }
        public string Greek { get; set; }
        public string Italian { get; set; }
        public string Hebrew { get; set; }
        public string Norwegian { get; set; }
        public string Portuguese { get; set; }
        public string Spanish { get; set; }
        public string Swedish { get; set; }
        public string Turkish { get; set; }
        public string Other { get; set; }
    }
}
