using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalladex.Desktop
{
    /// <summary>
    /// The host's part for the COM-visible classes, as its late-bound calls did:
    /// <c>&lt;ProgId or full class name&gt; [&lt;Method&gt; [args...]]... [+ &lt;class or @N&gt; [&lt;Method&gt; [args...]]...]...</c>
    /// creates each class, calls each method with the arguments that follow converted to its parameter types (@N: the
    /// run's Nth object), prints what it returns and its out and ref values, prints each event that the run's objects
    /// raise, and shows a control or form in a window. Errors are printed and give exit code 1.
    /// </summary>
    public static class ComHost
    {
        private const BindingFlags PublicMethods = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The objects of the run, @1 first: each one created and each one that a call or an event handed back. Each
        /// lives to the end of the run, so what one call sets up holds for the next.
        /// </summary>
        private static List<object> _objects;

        public static int Run(string[] args)
        {
            _objects = new List<object>();
            for (var start = 0; start < args.Length;)
            {
                var end = Array.IndexOf(args, "+", start);
                end = end < 0 ? args.Length : end;
                var exitCode = RunPart(args.Skip(start).Take(end - start).ToArray());
                if (exitCode != 0)
                {
                    return exitCode;
                }
                start = end + 1;
            }

            // A control or form shows in a window that stays open until it is closed, as on a VB6 form.
            var forms = _objects.ToArray().OfType<Control>().Where(control => control.Parent == null)
                .Select(control => control as Form ?? new Form { Text = control.GetType().FullName, ClientSize = control.Size, Controls = { control } }).ToList();
            var open = forms.Count;
            foreach (var form in forms)
            {
                form.FormClosed += (sender, e) => { if (--open == 0) Application.ExitThread(); };
                form.Show();
            }
            if (open > 0)
            {
                Application.Run();
            }
            return 0;
        }

        /// <summary>
        /// One part of the run: a class to create, or an object of the run (@N), and the methods to call on it.
        /// </summary>
        private static int RunPart(string[] args)
        {
            object instance;
            if (args[0].StartsWith("@"))
            {
                instance = FindObject(args[0]);
                if (instance == null)
                {
                    return Fail("Unknown object: " + args[0]);
                }
            }
            else
            {
                var created = FindType(args[0]);
                if (created == null)
                {
                    return Fail("Unknown class: " + args[0]);
                }
                try
                {
                    instance = Activator.CreateInstance(created);
                }
                catch (Exception ex)
                {
                    return Fail("Unable to create " + created.FullName + ": " + (ex.InnerException ?? ex).Message);
                }
                Number(instance);
            }
            var type = instance.GetType();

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
                object result;
                try
                {
                    foreach (var parameter in InputParameters(method))
                    {
                        values[parameter.Position] = ConvertArgument(args[i++], parameter.ParameterType);
                    }
                    result = method.Invoke(method.IsStatic ? null : instance, values);
                }
                catch (Exception ex)
                {
                    // Mono hands some exceptions of the called method on without a TargetInvocationException.
                    return Fail(name + ": " + (ex.InnerException ?? ex).Message);
                }
                if (method.ReturnType != typeof(void))
                {
                    Print(string.Empty, result);
                }
                foreach (var parameter in parameters.Where(p => p.ParameterType.IsByRef))
                {
                    Print(parameter.Name + "=", values[parameter.Position]);
                }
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
            // An object of the run where the parameter takes an object.
            if (argument.StartsWith("@") && !type.IsValueType && type != typeof(string) && !type.IsArray)
            {
                return FindObject(argument) ?? throw new ArgumentException("Unknown object: " + argument);
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return argument;
            }
            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(argument);
            }
            // An array's items from its one argument, separated by commas.
            if (type.IsArray)
            {
                var items = argument.Split(',').Select(item => ConvertArgument(item, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(argument) ?? throw new ArgumentException("Cannot convert " + argument + " to " + type.FullName);
        }

        private static object FindObject(string name)
        {
            int number;
            return int.TryParse(name.Substring(1), out number) ? _objects.ElementAtOrDefault(number - 1) : null;
        }

        /// <summary>
        /// The number of an object of the run; an object new to the run is numbered next and its events are handled.
        /// </summary>
        private static int Number(object value)
        {
            if (!_objects.Contains(value))
            {
                _objects.Add(value);
                HandleEvents(value);
            }
            return _objects.IndexOf(value) + 1;
        }

        /// <summary>
        /// Handles each public event of the object, whatever its delegate type, with a handler that prints it (Raised).
        /// </summary>
        private static void HandleEvents(object target)
        {
            foreach (var info in target.GetType().GetEvents(BindingFlags.Public | BindingFlags.Instance))
            {
                var invoke = info.EventHandlerType.GetMethod("Invoke");
                var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToList();
                var raised = Expression.Call(typeof(ComHost).GetMethod(nameof(Raised), BindingFlags.NonPublic | BindingFlags.Static), Expression.Constant(info.Name),
                    Expression.Constant(invoke.GetParameters()), Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
                info.AddEventHandler(target, Expression.Lambda(info.EventHandlerType, Expression.Block(raised, Expression.Default(invoke.ReturnType)), parameters).Compile());
            }
        }

        /// <summary>
        /// An event of an object of the run: its name, then its arguments as a call's values print.
        /// </summary>
        private static void Raised(string name, ParameterInfo[] parameters, object[] arguments)
        {
            lock (_objects)
            {
                Console.WriteLine(name);
                for (var i = 0; i < arguments.Length; i++)
                {
                    Print(parameters[i].Name + "=", arguments[i]);
                }
            }
        }

        /// <summary>
        /// A value as the host prints it. An object (not a string, number, enum, bool or list) prints as @N, and when it
        /// is new to the run, its public properties follow, name=value a line.
        /// </summary>
        private static void Print(string label, object value)
        {
            if (value == null || value is string || value is IEnumerable || value.GetType().IsValueType)
            {
                Console.WriteLine(label + Text(value));
                return;
            }
            var isNew = !_objects.Contains(value);
            Console.WriteLine(label + "@" + Number(value));
            if (!isNew)
            {
                return;
            }
            foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetGetMethod() != null && p.GetIndexParameters().Length == 0))
            {
                string text;
                try
                {
                    text = Text(property.GetValue(value));
                }
                catch (Exception ex)
                {
                    text = (ex.InnerException ?? ex).Message;
                }
                Console.WriteLine(property.Name + "=" + text);
            }
        }

        /// <summary>
        /// A list (not a string) one item a line, bytes as Base64.
        /// </summary>
        private static string Text(object value)
        {
            var items = value as IEnumerable;
            return value is byte[] bytes ? Convert.ToBase64String(bytes) :
                   items != null && !(value is string) ? string.Join(Environment.NewLine, items.Cast<object>()) : Convert.ToString(value);
        }

        private static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }
    }
}
