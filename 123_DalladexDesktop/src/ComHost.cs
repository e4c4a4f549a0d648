using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalladex.Desktop
{
    /// <summary>
    /// The host's part for the COM-visible classes, as its late-bound calls did:
    /// <c>&lt;ProgId or full class name&gt; [&lt;Method&gt; [args...]]...</c> creates the class, calls each method with the
    /// arguments that follow converted to its parameter types, prints what it returns and its out and ref values,
    /// and shows a control or form in a window. Errors are printed and give exit code 1.
    /// </summary>
    internal static class ComHost
    {
        private const BindingFlags PublicMethods = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static int Run(string[] args)
        {
            var type = FindType(args[0]);
            if (type == null)
            {
                return Fail("Unknown class: " + args[0]);
            }
            object instance;
            try
            {
                instance = Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                return Fail("Unable to create " + type.FullName + ": " + (ex.InnerException ?? ex).Message);
            }

            for (var i = 1; i < args.Length;)
            {
                var name = args[i];
                var methods = type.GetMethods(PublicMethods).Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
                if (methods.Count == 0)
                {
                    return Fail("Unknown method: " + type.FullName + "." + name);
                }
                // The overload whose parameter count fits: its arguments end at the last one or at the next method.
                var method = methods.FirstOrDefault(m => EndsAtMethodOrEnd(type, args, i + 1 + InputParameters(m).Count()));
                if (method == null)
                {
                    return Fail(name + " takes " + string.Join(" or ", methods.Select(m => InputParameters(m).Count()).Distinct()) + " argument(s)");
                }

                var parameters = method.GetParameters();
                var values = new object[parameters.Length];
                i++;
                try
                {
                    foreach (var parameter in InputParameters(method))
                    {
                        values[parameter.Position] = ConvertArgument(args[i++], parameter.ParameterType);
                    }
                }
                catch (Exception ex)
                {
                    return Fail(name + ": " + (ex.InnerException ?? ex).Message);
                }

                object result;
                try
                {
                    result = method.Invoke(method.IsStatic ? null : instance, values);
                }
                catch (TargetInvocationException ex)
                {
                    return Fail(name + ": " + ex.InnerException.Message);
                }
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine(result);
                }
                foreach (var parameter in parameters.Where(p => p.ParameterType.IsByRef))
                {
                    Console.WriteLine(parameter.Name + "=" + values[parameter.Position]);
                }
            }

            var control = instance as Control;
            if (control != null)
            {
                var form = control as Form ?? new Form { Text = type.FullName, ClientSize = control.Size, Controls = { control } };
                form.ShowDialog();
            }
            return 0;
        }

        /// <summary>
        /// The class among the assemblies beside the program: by its [ProgId], else by its full name (the ProgId of a COM
        /// class without the attribute).
        /// </summary>
        private static Type FindType(string name)
        {
            var folder = Path.GetDirectoryName(typeof(ComHost).Assembly.Location);
            var types = Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")).SelectMany(LoadTypes).ToList();
            return types.FirstOrDefault(t => string.Equals(GetProgId(t), name, StringComparison.OrdinalIgnoreCase)) ??
                   types.FirstOrDefault(t => t.FullName == name);
        }

        private static IEnumerable<Type> LoadTypes(string file)
        {
            try
            {
                return Assembly.LoadFrom(file).GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
            catch (Exception)
            {
                // Not a .NET assembly.
                return Type.EmptyTypes;
            }
        }

        private static string GetProgId(Type type)
        {
            try
            {
                return ((ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute)))?.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The parameters that take an argument: all but the out parameters.
        /// </summary>
        private static IEnumerable<ParameterInfo> InputParameters(MethodInfo method)
        {
            return method.GetParameters().Where(p => !(p.IsOut && p.ParameterType.IsByRef));
        }

        private static bool EndsAtMethodOrEnd(Type type, string[] args, int end)
        {
            return end == args.Length ||
                   (end < args.Length && type.GetMethods(PublicMethods).Any(m => string.Equals(m.Name, args[end], StringComparison.OrdinalIgnoreCase)));
        }

        private static object ConvertArgument(string argument, Type type)
        {
            if (type.IsByRef)
            {
                type = type.GetElementType();
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return argument;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(argument);
        }

        private static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }
    }
}
