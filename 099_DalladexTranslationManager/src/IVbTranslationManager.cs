using System;
using System.Runtime.InteropServices;
using SyneRa;
using Dalladex.Translation;
using static Dalladex.Translation.TranslationController;

namespace Dalladex.TranslationManager
{
    /// <summary>
    /// Public interface for VB-related things
    /// </summary>
    [Guid("1C4ACB54-2205-4DC0-B9D0-278B05DD343A")]
    public interface IVbTranslationManager
    {
        /// <summary>
        /// Displays LanguageSettingsDialog
        /// </summary>
        /// <returns>True if the user pressed OK</returns>
        bool ShowLanguageSettingsDialog(ProductLanguages language);

        /// <summary>
        /// Displays TranslationMangerDialog
        /// </summary>
        /// <returns>True if the user pressed OK</returns>
        bool ShowTranslationMangerDialog(ProductLanguages language);
    }
}
