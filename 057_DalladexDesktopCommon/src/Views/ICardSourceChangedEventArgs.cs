/*
 * COM-visible event data carrying a card source id and a settable Handled flag.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common.Views
{
    [Guid("2C145067-34F8-4FEA-83E1-20829FE96637")]
    [ComVisible(true)]
    public interface ICardSourceChangedEventArgs
    {
        int CardSourceId { get; set; }
        bool Handled { get; set; }
    }
}
