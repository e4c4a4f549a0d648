using System.Collections.Generic;

namespace Dalladex.Barcode.InsertSpecialCharacter
{
    /// <summary>
    /// Класс с описанием функций по переводу текста локализации для Barcode.InsertSpecialCharacter
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// These values match the literal keys translated for the dialog's column captions, so a
        /// change here must be made there too.
        /// </summary>
        internal const string TableHeaderCharacter = "Character";
        internal const string TableHeaderDescription = "Description";

        /// <summary>
        /// Функция с описанием функций по переводу текста с файла локализации
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string>
            {
                TableHeaderCharacter,
                TableHeaderDescription
            };
        }

        /// <summary>
        /// Функция, описывающая переводы в форме InsertSpecialCharDialog
        /// </summary>
        public static void LoadObjects()
        {
            // Constructing the dialog runs its constructor, which reads SpecialCharacters.xml and
            // localizes the form; the instance is never shown.
            var form = new Views.InsertSpecialCharDialog();
        }
    }
}
