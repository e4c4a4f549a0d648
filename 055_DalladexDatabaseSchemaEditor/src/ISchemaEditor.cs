using System.Runtime.InteropServices;

namespace Dalladex.Database.SchemaEditor
{
    /// <summary>
    /// The schema editor as the host application calls it: the table list of the session's
    /// database, or the columns of one table. Each returns whether the database changed.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B6C4077F-B12D-4863-80D5-CEA1DBCCB2EF")]
    public interface ISchemaEditor
    {
        bool ShowSchema(string jdoSessionXml, string selectedTable);
        bool ShowModifyTableDialog(string jdoSessionXml, string selectedTable);
    }
}
