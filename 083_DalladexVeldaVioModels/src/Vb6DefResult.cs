/*
 * A COM-visible result definition with a string Id, reachable only through IDefResult.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("DA412A63-9846-4116-9C45-A1CE8934C1C5")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6DefResult : IDefResult
    {
        public string Id { get; set; }

        public string Result { get; set; }
    }
}
