// Stands in for ADO's Connection (ADODB.dll, a Windows COM library): it holds the connection string handed to and read back from the Data Link dialog; it opens nothing.
namespace ADODB
{
    public class Connection
    {
        public string ConnectionString { get; set; }
    }
}
