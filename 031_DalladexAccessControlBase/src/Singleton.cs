using System.Reflection;
using System.Runtime.InteropServices;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Holder for singletons.
    /// </summary>
    /// <typeparam name="T">Parent type.</typeparam>
    [ComVisible(false)]
    public static class Singleton<T> where T : class
    {
        /// <summary>
        /// Gets the static singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static readonly T Instance;

        /// <summary>
        /// Built once per T by the type initializer. T needs a non-public parameterless
        /// constructor, because a public one is not matched by these binding flags.
        /// </summary>
        static Singleton()
        {
            ////Get Private/Instance constructors for T
            Instance = typeof(T).InvokeMember(typeof(T).Name,
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance,
                null, null, null) as T;
        }
    }
}
