/*
 * Maps LanguageSettings to its database table through IMapsToTable. ReadFromDataRow and
 * WriteToDataRow convert between a DataRow and the properties, and GetColumnValue supplies one
 * column by name. The language is stored as the name of its enum member, so the text in a row must
 * match a ProductLanguages member.
 */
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
    /// Defines the table LanguageSettings: one row per language, keyed by the language's name.
    /// </summary>
    internal class LanguageSettingsTable : LanguageSettings, IMapsToTable
    {
        private const string TableName = "LanguageSettings";

        public const string ColumnId = "ID";

        public const string ColumnLanguage = "Language";

        public const string ColumnFontName = "FontName";

        public const string ColumnRightToLeft = "RightToLeft";

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnIntValue(ColumnId);
                // Enum.Parse matches the stored name exactly, for example "French" gives
                // ProductLanguages.French; a name that matches no member throws and is dealt with
                // in the catch below.
                Language = (TranslationController.ProductLanguages)Enum.Parse(typeof(TranslationController.ProductLanguages), dataRow.GetColumnStringValue(ColumnLanguage));
                FontName = dataRow.GetColumnStringValue(ColumnFontName);
                // A NULL RightToLeft value reads as left to right.
                RightToLeft = dataRow.GetColumnBoolValue(ColumnRightToLeft) ?? false;
                return true;
            }
            catch (Exception e)
            {
                // HandleException decides whether the error is rethrown; otherwise the read
                // reports false.
                if (e.HandleException())
                {
                    throw;
                }

                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            // Id may be null for settings that were never saved.
            this.SetField(dataRow, ColumnId, Id);
            this.SetField(dataRow, ColumnLanguage, Language.ToString());
            this.SetField(dataRow, ColumnFontName, FontName);
            this.SetField(dataRow, ColumnRightToLeft, RightToLeft);
            return true;
        }

        public string GetTableName()
        {
            return TableName;
        }

        public string GetPrimaryColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// ID serves as both the primary key and the identity column.
        /// </summary>
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        public object GetColumnValue(string columnName)
        {
            // Column names are compared without regard to case, so "language" matches; an unknown
            // name gives null.
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Id;
            }

            if (string.Compare(columnName, ColumnLanguage, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Language.ToString();
            }

            if (string.Compare(columnName, ColumnFontName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return FontName;
            }

            if (string.Compare(columnName, ColumnRightToLeft, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return RightToLeft;
            }

            return null;
        }
    }
}
