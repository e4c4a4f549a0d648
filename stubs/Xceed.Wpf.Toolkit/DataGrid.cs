// Stands in for the old WPF Toolkit's DataGrid (WPFToolkit.dll, namespace Microsoft.Windows.Controls), which the .NET 4 framework took in as System.Windows.Controls.DataGrid.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    public class DataGrid : System.Windows.Controls.DataGrid
    {
    }
}
