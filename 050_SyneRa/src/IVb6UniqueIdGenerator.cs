/*
 * Exposes to COM clients, under a fixed interface GUID, two methods that return an alphanumeric or
 * numeric key string for a requested length.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace SyneRa
{
    [ComVisible(true), Guid("DF6BF3E3-2572-4D94-B1EA-32EB782A1233")]
    public interface IVb6UniqueIdGenerator
    {
        string GetUniqueAlphanumericKey(int length);
        string GetUniqueNumericKey(int length);
    }
}
