/*
 * Pairs a string Id with an Action string under a fixed COM interface Guid.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("CCD16623-5101-4601-85F7-4868F8073BC4")]
    public interface IDefAction
    {
        string Id { get; set; }

        string Action { get; set; }
    }
}
