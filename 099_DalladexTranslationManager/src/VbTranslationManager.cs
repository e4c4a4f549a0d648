using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Services;
using SyneRa.Exceptions;
using Dalladex.Translation;

namespace Dalladex.TranslationManager
{
    /// <summary>
    /// C# class to show the translation dialog boxes.
    /// This clas can be called by VB code.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("42E9A229-3D99-4AFD-B318-43B14962D4D2")]
    [ComVisible(true)]
    public class VbTranslationManager : IVbTranslationManager
    {
        /// <summary>
        /// Displays the Language settings dialog.
        /// </summary>
        /// <param name="language">The language to edit the settings for.</param>
        /// <returns>Returns true if the user clicked 'OK', false otherwise.</returns>
        public bool ShowLanguageSettingsDialog(TranslationController.ProductLanguages language)
        {
            // If HandleException returns true, the exception reaches the caller. Otherwise the
            // caller gets false, the same result as Cancel.
            try
            {
                return TranslationManagerUtilities.ShowLanguageSettingsDialog(language);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Displays the Translations dialog.
        /// </summary>
        /// <param name="language">The language to translate to.</param>
        /// <returns>Returns true if the user clicked 'OK', false otherwise.</returns>
        public bool ShowTranslationMangerDialog(TranslationController.ProductLanguages language)
        {
            // Same handling as above: the caller gets false whenever the exception is not
            // rethrown.
            try
            {
                return TranslationManagerUtilities.ShowTranslationsDialog(language);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;
                return false;
            }
        }
    }
}
