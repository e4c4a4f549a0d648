/*
 * Creates one instance of T the first time Singleton<T> is used, by reflection through a
 * non-public parameterless instance constructor, and exposes it as Instance.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    ///     Provide a single globally accessible instance of an object
    /// </summary>
    [ComVisible(false)]
    public static class Singleton<T> where T : class
    {
        static Singleton()
        {
            Instance =
               typeof(T).InvokeMember(
                  typeof(T).Name,
                  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance,
                  null, null, null) as T;
        }

        /// <summary>
        /// If T has no such constructor, the type initializer fails and Instance cannot be read.
        /// </summary>
        public static readonly T Instance;
    }
}
