namespace Dalladex.Database.SchemaEditor.ViewModels
{
    /// <summary>
    /// One column in the table window: a column the table has (its type as the engine names it),
    /// or one added in the window and not yet in the table.
    /// </summary>
    public class TableColumnViewModel
    {
        public string ColumnName { get; set; }

        /// <summary>
        /// The type of a new column.
        /// </summary>
        public DbFieldTypes FieldType { get; set; }

        /// <summary>
        /// The type as shown: the engine's name for a column of the table, else FieldType.
        /// </summary>
        public string TypeName { get; set; }

        public long FieldSize { get; set; }

        public bool IsNew { get; set; }
    }
}
