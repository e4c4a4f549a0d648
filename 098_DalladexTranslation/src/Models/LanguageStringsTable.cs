namespace Dalladex.Translation.Models
{
    // External namespaces

    using System;
    using System.Data;

    // Dalladex R & D namespaces

    using SyneRa.Exceptions;
    using Dalladex.Database;
    using Dalladex.Database.Extensions;

    /// <summary>
    /// Defines the table LanguageStrings.
    /// </summary>
    internal class LanguageStringsTable : LanguageStrings, IMapsToTable
    {
        /// <summary>
        /// Table name Constant.
        /// </summary>
        private const string TableName = "LanguageStrings";

        /// <summary>
        /// LanguageStrings Id column name constant.
        /// </summary>
        public const string ColumnId = "ID";

        /// <summary>
        /// LanguageStrings English column name constant.
        /// </summary>
        public const string ColumnEnglish = "English";

        /// <summary>
        /// LanguageStrings Arabic column name constant.
        /// </summary>
        public const string ColumnArabic = "Arabic";

        /// <summary>
        /// LanguageStrings Danish column name constant.
        /// </summary>
        public const string ColumnDanish = "Danish";

        /// <summary>
        /// LanguageStrings Dutch column name constant.
        /// </summary>
        public const string ColumnDutch = "Dutch";

        /// <summary>
        /// LanguageStrings Finnish column name constant.
        /// </summary>
        public const string ColumnFinnish = "Finnish";

        /// <summary>
        /// LanguageStrings French column name constant.
        /// </summary>
        public const string ColumnFrench = "French";

        /// <summary>
        /// LanguageStrings German column name constant.
        /// </summary>
        public const string ColumnGerman = "German";

        /// <summary>
        /// LanguageStrings Greek column name constant.
        /// </summary>
        public const string ColumnGreek = "Greek";

        /// <summary>
        /// LanguageStrings Italian column name constant.
        /// </summary>
        public const string ColumnItalian = "Italian";

        /// <summary>
        /// LanguageStrings Hebrew column name constant.
        /// </summary>
        public const string ColumnHebrew = "Hebrew";

        /// <summary>
        /// LanguageStrings Norwegian column name constant.
        /// </summary>
        public const string ColumnNorwegian = "Norwegian";

        /// <summary>
        /// LanguageStrings Portuguese column name constant.
        /// </summary>
        public const string ColumnPortuguese = "Portuguese";

        /// <summary>
        /// LanguageStrings Spanish column name constant.
        /// </summary>
        public const string ColumnSpanish = "Spanish";

        /// <summary>
        /// LanguageStrings Swedish column name constant.
        /// </summary>
        public const string ColumnSwedish = "Swedish";

        /// <summary>
        /// LanguageStrings Turkish column name constant.
        /// </summary>
        public const string ColumnTurkish = "Turkish";

        /// <summary>
        /// LanguageStrings Other column name constant.
        /// </summary>
        public const string ColumnOther = "Other";

        /// <summary>
        /// Clear Table Query SQL Command.
        /// </summary>
        public const string ClearTableQuery = "DELETE * FROM [LanguageStrings]";

        /// <summary>
        /// Add new language column to the table.
        /// </summary>
        private const string AddNewLanguageField = "ALTER TABLE [LanguageStrings] ADD [{0}] Memo";

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageStringsTable"/> class.
        /// </summary>
        public LanguageStringsTable()
        {
            // Void
        }

        /// <summary>
        /// Gets Add new Language Field command for new product language.
        /// </summary>
        /// <param name="language">language codes.</param>
        /// <returns>SQL command.</returns>
        public string GetAddNewLanguageFieldCommand(TranslationController.ProductLanguages language)
        {
            // The enum value is formatted by name, so the new column is named after the
            // ProductLanguages member, e.g. a member Polish adds a Memo column [Polish]. Renaming
            // an enum member changes the column it creates, and the name is put into the SQL
            // unescaped apart from the brackets.
            return string.Format(AddNewLanguageField, language);
        }

        /// <summary>
        /// Gets Clear Table Command.
        /// </summary>
        /// <returns>Clear table command SQL.</returns>
        public string GetClearTableCommand()
        {
            // The query uses the "DELETE * FROM" form, which is Access/Jet SQL and is rejected by
            // engines that expect "DELETE FROM"; keep it in step with the database the command
            // runs against.
            return ClearTableQuery;
        }

        /// <summary>
        /// Read LanguageStrings data from data row.
        /// </summary>
        /// <param name="dataRow">data row used to read data.</param>
        /// <returns>true, if successful operation.</returns>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                // Every listed column must exist in the row's table; a missing column makes the
                // read fail part way, leaving the earlier properties already overwritten with the
                // new values.
                Id = dataRow.GetColumnIntValue(ColumnId);
                English = dataRow.GetColumnStringValue(ColumnEnglish);
                Arabic = dataRow.GetColumnStringValue(ColumnArabic);
                Danish = dataRow.GetColumnStringValue(ColumnDanish);
                Dutch = dataRow.GetColumnStringValue(ColumnDutch);
                Finnish = dataRow.GetColumnStringValue(ColumnFinnish);
                French = dataRow.GetColumnStringValue(ColumnFrench);
                German = dataRow.GetColumnStringValue(ColumnGerman);
                Greek = dataRow.GetColumnStringValue(ColumnGreek);
                Italian = dataRow.GetColumnStringValue(ColumnItalian);
                Hebrew = dataRow.GetColumnStringValue(ColumnHebrew);
                Norwegian = dataRow.GetColumnStringValue(ColumnNorwegian);
                Portuguese = dataRow.GetColumnStringValue(ColumnPortuguese);
                Spanish = dataRow.GetColumnStringValue(ColumnSpanish);
                Swedish = dataRow.GetColumnStringValue(ColumnSwedish);
                Turkish = dataRow.GetColumnStringValue(ColumnTurkish);
                Other = dataRow.GetColumnStringValue(ColumnOther);
                return true;
            }
            catch (Exception e)
            {
                // HandleException decides whether the error is rethrown; when it returns false the
                // error is swallowed and the caller only sees false.
                if (e.HandleException())
                {
                    throw;
                }

                // A false result does not roll back properties set before the failing column.
                return false;
            }
        }

        /// <summary>
        /// Write LanguageStrings data to a data row.
        /// </summary>
        /// <param name="dataRow">data row used to write data.</param>
        /// <returns>true, if successful operation.</returns>
        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                // The identity value is written too, so callers adding a new row must make sure Id
                // holds a value the table accepts for its identity column.
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnEnglish, English);
                this.SetField(dataRow, ColumnArabic, Arabic);
                this.SetField(dataRow, ColumnDanish, Danish);
                this.SetField(dataRow, ColumnDutch, Dutch);
                this.SetField(dataRow, ColumnFinnish, Finnish);
                this.SetField(dataRow, ColumnFrench, French);
                this.SetField(dataRow, ColumnGerman, German);
                this.SetField(dataRow, ColumnGreek, Greek);
                this.SetField(dataRow, ColumnItalian, Italian);
                this.SetField(dataRow, ColumnHebrew, Hebrew);
                this.SetField(dataRow, ColumnNorwegian, Norwegian);
                this.SetField(dataRow, ColumnPortuguese, Portuguese);
                this.SetField(dataRow, ColumnSpanish, Spanish);
                this.SetField(dataRow, ColumnSwedish, Swedish);
                this.SetField(dataRow, ColumnTurkish, Turkish);
                this.SetField(dataRow, ColumnOther, Other);
                return true;
            }
            catch (Exception e)
            {
                // Same policy as reading: rethrow only when HandleException asks for it, otherwise
                // report failure with false and leave the row partly written.
                if (e.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets Table Name.
        /// </summary>
        /// <returns>Table name.</returns>
        public string GetTableName()
        {
            return TableName;
        }

        /// <summary>
        /// Gets Primary column name.
        /// </summary>
        /// <returns>Primary column name.</returns>
        public string GetPrimaryColumnName()
        {
            // The same column serves as primary key and identity column, so changing ColumnId
            // changes both roles at once.
            return ColumnId;
        }

        /// <summary>
        /// Gets Identity column name.
        /// </summary>
        /// <returns>Identity column name.</returns>
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// Gets the column value.
        /// </summary>
        /// <param name="columnName">Column name.</param>
        /// <returns>Column value.</returns>
        public object GetColumnValue(string columnName)
        {
            // Column names match case-insensitively and ordinally, so "english" and "ENGLISH" both
            // find the English value; names are tried in a fixed order and the first match wins.
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Id;
            }

            if (string.Compare(columnName, ColumnEnglish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return English;
            }

            if (string.Compare(columnName, ColumnArabic, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Arabic;
            }

            if (string.Compare(columnName, ColumnDanish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Danish;
            }

            if (string.Compare(columnName, ColumnDutch, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Dutch;
            }

            if (string.Compare(columnName, ColumnFinnish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Finnish;
            }

            if (string.Compare(columnName, ColumnFrench, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return French;
            }

            if (string.Compare(columnName, ColumnGerman, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return German;
            }

            if (string.Compare(columnName, ColumnGreek, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Greek;
            }

            if (string.Compare(columnName, ColumnItalian, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Italian;
            }

            if (string.Compare(columnName, ColumnHebrew, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Hebrew;
            }

            if (string.Compare(columnName, ColumnNorwegian, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Norwegian;
            }

            if (string.Compare(columnName, ColumnPortuguese, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Portuguese;
            }

            if (string.Compare(columnName, ColumnSpanish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Spanish;
            }

            if (string.Compare(columnName, ColumnSwedish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Swedish;
            }

            if (string.Compare(columnName, ColumnTurkish, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Turkish;
            }

            if (string.Compare(columnName, ColumnOther, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Other;
            }

            // An unknown column name gives null rather than an error, which callers cannot tell
            // apart from a property that is itself null; a language column added at run time
            // through the add-column command is not reached here unless a matching branch is
            // added.
            return null;
        }
    }
}
