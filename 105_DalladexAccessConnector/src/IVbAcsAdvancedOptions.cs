/*
 * Declares a COM-visible interface with two boolean option flags and a method that reads an object
 * from a string buffer.
 */
using System.Runtime.InteropServices;
using Dalladex.AccessConnector.Base;

namespace Dalladex.AccessConnector
{
    [ComVisible(true)]
    [Guid("B2037BDD-9A82-4AB8-BB33-E74AC9592E22")]
    public interface IVbAcsAdvancedOptions
    {
        bool UpdateUserWhenEditing { get; set; }
        bool DeleteUserOnDeactive { get; set; }

        void Readobject(string buffer);
    }
}
