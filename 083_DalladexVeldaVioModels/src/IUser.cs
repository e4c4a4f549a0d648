/*
 * Describes a user behind a fixed COM Guid: names and account as strings, a built-in flag, raw
 * Content bytes and a UserPreferences string.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("B55EA998-7F01-4127-9845-A140BBEFD3D8")]
    public interface IUser
    {
        string Id { get; set; }

        string FullName { get; set; }

        string UserName { get; set; }

        bool IsBuiltIn { get; set; }

        string ExternalUserAccount { get; set; }

        byte[] Content { get; set; }

        string UserPreferences { get; set; }
    }
}
