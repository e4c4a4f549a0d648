/*
 * Holds one instance per type T, built once in the static constructor by reflectively invoking a
 * non-public parameterless constructor of T.
 */
using System.Reflection;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public static class Singleton<T> where T : class
  {
    public static readonly T Instance;

    static Singleton()
    {
      Instance = typeof(T).InvokeMember(typeof(T).Name,
                                BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic,
                                null, null, null) as T;
    }
  }
}
