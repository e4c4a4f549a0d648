namespace Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource
{
    /// <summary>
    /// Where the editor's records come from: the database type, table and login, or a text file
    /// and its format.
    /// </summary>
    public class DatabaseSource
    {
        public string DatabaseType { get; set; }

        public string Location { get; set; }

        public string TableCategory { get; set; }

        public string SourceTable { get; set; }

        public string TablePrimaryKey { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public TextFileFormatData TextFileFormatData { get; set; }
    }
}
