/*
 * Pairs a string Id with a Result string under a fixed COM interface Guid.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("468F1606-52CC-49B2-BD56-ECD60DA9E6FA")]
    public interface IDefResult
    {
        string Id { get; set; }

        string Result { get; set; }
    }
}
