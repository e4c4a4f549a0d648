/*
 * Tests the VB6-facing translation wrapper, VbTranslation through IVbTranslation, against a
 * translation database kept in a temporary program folder. TranslationFolder makes the folder,
 * points the program's folder paths at it and, when asked, builds the database schema.
 * SetTranslation stores a translation through TranslationController before each test reads it back
 * through the wrapper. Dispose sets the controller back to English and deletes the folder. Sharing
 * the "Program data folder" collection keeps these tests from running in parallel with others that
 * use the same paths and controller singleton.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Dalladex.Database;
using Dalladex.Translation;
using SyneRa;
using Xunit;
using Languages = Dalladex.Translation.TranslationController.ProductLanguages;

namespace Dalladex.Tests.Translation
{
    /// <summary>
    /// A program folder whose data folder gets the translation database; afterwards the controller is
    /// back to English without a database.
    /// </summary>
    public sealed class TranslationFolder : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder, so the recursive delete in
        /// Dispose removes only that test's files.
        /// </summary>
        private readonly string _exeFolder = Path.Combine(Path.GetTempPath(), "DalladexTranslation" + Guid.NewGuid().ToString("N"));

        public TranslationFolder(bool withDatabase)
        {
            // CreateDirectory also creates any missing parents, so this one call makes both the
            // exe folder and its data subfolder.
            Directory.CreateDirectory(Path.Combine(_exeFolder, "Application Data"));
            AppFolderPaths.InitializeFolderPaths(_exeFolder);
            if (withDatabase)
            {
                // Constructed with false, a test can check behaviour with no database at all, or
                // first create an older table of its own, as the schema test does.
                new VbTranslation().UpdateLanguageDatabaseSchema();
            }
        }

        /// <summary>
        /// Translates a text the way the translation manager does: the text is met once, so that the
        /// database records it, then its cell is edited in the translations grid and saved.
        /// </summary>
        public static void SetTranslation(Languages language, string english, string translation)
        {
            TranslationController.Instance().Init(language);
            // This lookup is what makes the database record the English text; without it the
            // Single below finds no row and throws.
            TranslationController.Instance().GetTranslatedString(english);
            var dataSet = TranslationController.GetTranslationsDataSet(language);
            // The translation goes in the column named after the language, for example "French";
            // Single also throws if the text has two rows.
            dataSet.Tables[0].Rows.Cast<DataRow>().Single(row => (string)row["English"] == english)[language.ToString()] = translation;
            Assert.True(TranslationController.UpdateTranslations(language, dataSet));
        }

        public void Dispose()
        {
            // The DataDirectory entry is cleared and the controller set back to English before the
            // folder is deleted.
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
            TranslationController.Instance().Init(Languages.English);
            Directory.Delete(_exeFolder, true);
        }
    }

    [Collection("Program data folder")]
    public class TranslationTests
    {
        [Fact]
        public void Vb6InitializesTheLanguageAndGetsTheTextsTheTranslationManagerSaved()
        {
            using (new TranslationFolder(true))
            {
                TranslationFolder.SetTranslation(Languages.French, "Print badge", "Imprimer le badge");
                IVbTranslation translation = new VbTranslation();
                Assert.True(translation.IsTranslationDbPresent());
                // The language is passed as its int enum value; the character set, 1252 here, is
                // returned unchanged by GetCharacterSet.
                translation.Initialize((int)Languages.French, 1252);
                Assert.Equal("Imprimer le badge", translation.GetTranslatedString("Print badge"));
                Assert.Equal(1252, translation.GetCharacterSet());
                Assert.True(translation.IsTranslationNeeded());
            }
        }

        [Fact]
        public void SubstitutionsFillTheTranslatedTextInOrder()
        {
            using (new TranslationFolder(true))
            {
                // The two <ST> markers are filled by the substitutions in the order they were
                // added, "3" then "7", and <NL> becomes Environment.NewLine.
                TranslationFolder.SetTranslation(Languages.German, "Card <ST> of <ST> printed<NL>Done", "Karte <ST> von <ST> gedruckt<NL>Fertig");
                IVbTranslation translation = new VbTranslation();
                translation.Initialize((int)Languages.German, 0);
                translation.AddSubstitution("3");
                translation.AddSubstitution("7");
                Assert.Equal("Karte 3 von 7 gedruckt" + Environment.NewLine + "Fertig", translation.GetTranslatedString("Card <ST> of <ST> printed<NL>Done"));

                // Once the substitutions are cleared, the <ST> markers stay as written, while <NL>
                // is still turned into a line break.
                translation.ClearSubstitutions();
                Assert.Equal("Karte <ST> von <ST> gedruckt" + Environment.NewLine + "Fertig", translation.GetTranslatedString("Card <ST> of <ST> printed<NL>Done"));
            }
        }

        [Fact]
        public void TextsWithoutTranslationAndEnglishStayAsWrittenAndSettingsFollowTheLanguage()
        {
            using (new TranslationFolder(true))
            {
                TranslationFolder.SetTranslation(Languages.Hebrew, "Visitor signed in", "\u05de\u05d1\u05e7\u05e8 \u05e0\u05db\u05e0\u05e1");
                var settings = TranslationController.GetLanguageSettings(Languages.Hebrew);
                settings.RightToLeft = true;
                settings.FontName = "David";
                TranslationController.Instance().SaveLanguageSettings(settings);
                // The settings are read back before the second save, so changing only the font
                // keeps the RightToLeft stored by the first save, as the asserts on 450 and 451
                // show.
                settings = TranslationController.GetLanguageSettings(Languages.Hebrew);
                settings.FontName = "Miriam";
                TranslationController.Instance().SaveLanguageSettings(settings);

                IVbTranslation translation = new VbTranslation();
                translation.Initialize((int)Languages.Hebrew, 177);
                Assert.Equal("\u05de\u05d1\u05e7\u05e8 \u05e0\u05db\u05e0\u05e1", translation.GetTranslatedString("Visitor signed in"));
                // A text with no stored translation comes back as its English text.
                Assert.Equal("Visitor left", translation.GetTranslatedString("Visitor left"));
                Assert.True(translation.GetRightToLeft());
                Assert.Equal("Miriam", translation.GetFontName());

                translation.Initialize((int)Languages.Spanish, 0);
                Assert.Equal("Visitor signed in", translation.GetTranslatedString("Visitor signed in"));
                Assert.False(translation.GetRightToLeft());

                translation.Initialize((int)Languages.English, 0);
                Assert.Equal("Visitor signed in", translation.GetTranslatedString("Visitor signed in"));
                Assert.False(translation.IsTranslationNeeded());
            }
        }

        [Fact]
        public void SchemaUpdateAddsTheColumnsAnOlderTableLacks()
        {
            using (new TranslationFolder(false))
            {
                var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
                info.DataSource = TranslationController.GetTranslationDatabasePath();
                using (var connection = info.CreateDatabase().CreateConnection())
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    // An older table with only English and French columns; the schema update must
                    // add the Turkish column, or SetTranslation has no column to write to.
                    command.CommandText = "CREATE TABLE LanguageStrings (ID INTEGER PRIMARY KEY AUTOINCREMENT, English TEXT, French TEXT)";
                    command.ExecuteNonQuery();
                }

                new VbTranslation().UpdateLanguageDatabaseSchema();
                TranslationFolder.SetTranslation(Languages.Turkish, "Exit", "Çıkış");
                IVbTranslation translation = new VbTranslation();
                translation.Initialize((int)Languages.Turkish, 162);
                Assert.Equal("Çıkış", translation.GetTranslatedString("Exit"));
            }
        }

        [Fact]
        public void WithoutTheDatabaseTextsStayEnglishAndNoDatabaseIsMade()
        {
            using (new TranslationFolder(false))
            {
                IVbTranslation translation = new VbTranslation();
                Assert.False(translation.IsTranslationDbPresent());
                translation.Initialize((int)Languages.French, 0);
                translation.AddSubstitution("5");
                // With no database the substitution is still applied, so "<ST> records" becomes "5
                // records".
                Assert.Equal("5 records", translation.GetTranslatedString("<ST> records"));
                // GetTranslationsDataSet gives null when there is no database, and the next assert
                // shows the lookups did not create one.
                Assert.Null(TranslationController.GetTranslationsDataSet(Languages.French));
                Assert.False(translation.IsTranslationDbPresent());
            }
        }
    }
}
