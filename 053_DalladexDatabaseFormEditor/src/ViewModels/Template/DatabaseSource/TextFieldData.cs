namespace Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource
{
    /// <summary>
    /// A field of a text file: its name, width and type.
    /// </summary>
    public class TextFieldData
    {
        public string Name { get; set; }

        public int Width { get; set; }

        public string FieldType { get; set; }
    }
}
