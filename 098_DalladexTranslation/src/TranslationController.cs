namespace Dalladex.Translation
{
    // External namespaces.

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;

    // Dalladex R & D namespaces

    using SyneRa;
    using SyneRa.Exceptions;
    using Dalladex.Database;
    using Dalladex.Database.ConnectionInfo;
    using Dalladex.Translation.Models;
    using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

    /// <summary>
    /// Puts the program's English texts into the current language. The translations are kept in the
    /// translation database, a SQLite file in the program's data folder: table LanguageStrings, one row
    /// per English text and one column per language, and table LanguageSettings, the font and text
    /// direction of each language. Without that file every text stays English.
    /// </summary>
    public class TranslationController
    {
        /// <summary>
        /// The languages of the program. Each name is the name of its column in LanguageStrings.
        /// </summary>
        public enum ProductLanguages
        {
            English,
            Arabic,
            Danish,
            Dutch,
            Finnish,
            French,
            German,
            Greek,
            Italian,
            Hebrew,
            Norwegian,
            Portuguese,
            Spanish,
            Swedish,
            Turkish,
            Other
        }

        /// <summary>
        /// Marks the place of the next substitution value in a text.
        /// </summary>
        public const string SubstitutionMarker = "<ST>";

        /// <summary>
        /// Marks the end of a line in a text.
        /// </summary>
        public const string NewLineMarker = "<NL>";

        private const string TranslationDatabaseFileName = "Translation.db";

        private const string SchemaResourceName = "Dalladex.Translation.Translation.sql";

        private static readonly object LockObject = new object();

        private static TranslationController _instance;

        /// <summary>
        /// English text to its translation in the current language (null where there is none).
        /// Null until Init finds the translation database.
        /// </summary>
        private Dictionary<string, string> _translations;

        private TranslationController()
        {
            LanguageSettings = new LanguageSettings();
        }

        /// <summary>
        /// Settings of the current language; English until Init runs.
        /// </summary>
        public LanguageSettings LanguageSettings { get; private set; }

        /// <summary>
        /// Character set that the program gave with the language.
        /// </summary>
        public int CharacterSet { get; set; }

        public static TranslationController Instance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new TranslationController();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Full path of the translation database file.
        /// </summary>
        public static string GetTranslationDatabasePath()
        {
            return Path.GetFullPath(Path.Combine(AppFolderPaths.GetDataFolder(), TranslationDatabaseFileName));
        }

        public static bool IsTranslationDbPresent()
        {
            return File.Exists(GetTranslationDatabasePath());
        }

        /// <summary>
        /// Makes the language current: loads its settings and all its translations.
        /// </summary>
        public void Init(ProductLanguages language)
        {
            var languageSettings = GetLanguageSettings(language);
            Dictionary<string, string> translations = null;
            if (IsTranslationDbPresent())
            {
                translations = new Dictionary<string, string>();
                var records = new LanguageStringsTable().ReadRecords(CreateDatabase());
                foreach (LanguageStringsTable record in records ?? Enumerable.Empty<IMapsToTable>())
                {
                    if (record.English != null && !translations.ContainsKey(record.English))
                    {
                        translations.Add(record.English, record.GetColumnValue(language.ToString()) as string);
                    }
                }
            }

            lock (LockObject)
            {
                LanguageSettings = languageSettings;
                _translations = translations;
            }
        }

        /// <summary>
        /// The text in the current language, or the text itself where it has no translation; then each
        /// &lt;ST&gt; takes the next substitution value and each &lt;NL&gt; becomes a line break. A
        /// text that the translation database lacks is added to it, so that it can be translated.
        /// </summary>
        public string GetTranslatedString(string originalString, params string[] substitutions)
        {
            if (string.IsNullOrEmpty(originalString))
            {
                return originalString;
            }

            string translation = null;
            bool isNewText = false;
            lock (LockObject)
            {
                if (_translations != null && !_translations.TryGetValue(originalString, out translation))
                {
                    _translations.Add(originalString, null);
                    isNewText = true;
                }
            }

            if (isNewText)
            {
                new LanguageStringsTable { English = originalString }.Insert(CreateDatabase());
            }

            return Substitute(string.IsNullOrEmpty(translation) ? originalString : translation, substitutions);
        }

        /// <summary>
        /// Creates the translation tables where they are missing and adds a column for each language
        /// that the LanguageStrings table lacks.
        /// </summary>
        public void UpdateLanguageDatabaseSchema()
        {
            try
            {
                var database = CreateDatabase();
                string schema;
                using (var reader = new StreamReader(typeof(TranslationController).Assembly.GetManifestResourceStream(SchemaResourceName)))
                {
                    schema = reader.ReadToEnd();
                }

                foreach (var statement in schema.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
                {
                    ExecuteNonQuery(database, statement);
                }

                var languageStringsTable = new LanguageStringsTable();
                var columns = languageStringsTable.CreateDataSet(languageStringsTable.GetTableSource(database)).Tables[0].Columns;
                foreach (ProductLanguages language in Enum.GetValues(typeof(ProductLanguages)))
                {
                    if (!columns.Contains(language.ToString()))
                    {
                        ExecuteNonQuery(database, languageStringsTable.GetAddNewLanguageFieldCommand(language));
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The saved settings of a language, or its defaults (left to right) where none are saved.
        /// </summary>
        public static LanguageSettings GetLanguageSettings(ProductLanguages language)
        {
            var languageSettings = new LanguageSettingsTable { Language = language };
            if (IsTranslationDbPresent())
            {
                languageSettings.Read(CreateDatabase(), new List<string> { LanguageSettingsTable.ColumnLanguage }, true);
            }

            return languageSettings;
        }

        public void SaveLanguageSettings(LanguageSettings languageSettings)
        {
            if (!IsTranslationDbPresent())
            {
                return;
            }

            var languageSettingsTable = new LanguageSettingsTable
            {
                Id = languageSettings.Id,
                FontName = languageSettings.FontName,
                Language = languageSettings.Language,
                RightToLeft = languageSettings.RightToLeft
            };
            if (languageSettingsTable.Id == null)
            {
                languageSettingsTable.Insert(CreateDatabase());
            }
            else
            {
                languageSettingsTable.Update(CreateDatabase());
            }
        }

        /// <summary>
        /// The English texts and their translations in the language, in the table's first DataTable
        /// (columns ID, English and the language). Null without the translation database.
        /// </summary>
        public static DataSet GetTranslationsDataSet(ProductLanguages language)
        {
            if (!IsTranslationDbPresent())
            {
                return null;
            }

            var tableSource = new LanguageStringsTable().GetTableSource(CreateDatabase());
            return tableSource.ExecuteSelectCommand(tableSource.CreateSelectCommand(GetTranslationColumns(language), null, null));
        }

        /// <summary>
        /// Writes the edited translations of a DataSet from GetTranslationsDataSet back to the
        /// database.
        /// </summary>
        public static bool UpdateTranslations(ProductLanguages language, DataSet dataSet)
        {
            try
            {
                if (!IsTranslationDbPresent())
                {
                    return false;
                }

                var tableSource = new LanguageStringsTable().GetTableSource(CreateDatabase());
                var dataAdapter = tableSource.CreateDataAdapter(tableSource.CreateSelectCommand(GetTranslationColumns(language), null, null));
                if (dataAdapter == null)
                {
                    return false;
                }

                dataAdapter.Update(dataSet.Tables[0]);
                return true;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        private static List<string> GetTranslationColumns(ProductLanguages language)
        {
            var columns = new List<string> { LanguageStringsTable.ColumnId, LanguageStringsTable.ColumnEnglish };
            if (language != ProductLanguages.English)
            {
                columns.Add(language.ToString());
            }

            return columns;
        }

        private static Database CreateDatabase()
        {
            DbProviderFactoryValidation.ValidateSQLiteDbProviderFactory();
            var connectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.Sqlite);
            connectionInfo.DataSource = GetTranslationDatabasePath();
            return connectionInfo.CreateDatabase();
        }

        private static void ExecuteNonQuery(Database database, string commandText)
        {
            using (var command = database.DbProviderFactory.CreateCommand())
            {
                command.CommandText = commandText;
                database.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Each &lt;ST&gt; takes the next value, in order; markers without a value stay as they are.
        /// Each &lt;NL&gt; becomes a line break.
        /// </summary>
        private static string Substitute(string text, string[] values)
        {
            var result = new StringBuilder(text.Length);
            int valueIndex = 0;
            int position = 0;
            while (position < text.Length)
            {
                int marker = text.IndexOf(SubstitutionMarker, position, StringComparison.Ordinal);
                if (marker < 0 || values == null || valueIndex >= values.Length)
                {
                    result.Append(text, position, text.Length - position);
                    break;
                }

                result.Append(text, position, marker - position).Append(values[valueIndex++]);
                position = marker + SubstitutionMarker.Length;
            }

            return result.Replace(NewLineMarker, Environment.NewLine).ToString();
        }
    }
}
