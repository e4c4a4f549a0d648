/*
 * A COM-visible action definition with a string Id, reachable only through IDefAction.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("E5B106DF-F1B0-4B26-BBF6-C2FF9AFCCF9E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6DefAction : IDefAction
    {
        public string Id { get; set; }

        public string Action { get; set; }
    }
}
