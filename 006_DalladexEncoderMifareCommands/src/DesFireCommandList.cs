using System;
using System.Collections.Generic;
using System.Reflection;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a sequence of Contactless MIFARE DESFire commands read from the AFC.
    ///     A sequence of commands are initialized at once.
    /// </summary>
    public class DesFireCommandList
    {
        /// <summary>
        ///     Represents the list of equivalent commands for the encoder device (in C#).
        /// </summary>
        private List<EncoderCommand> _commands = new List<EncoderCommand>();
        /// <summary>
        /// The getter never returns null, even after the property is set to null; a fresh empty
        /// list is made on the next read.
        /// </summary>
        public List<EncoderCommand> Commands
        {
            get { return _commands ?? (_commands = new List<EncoderCommand>()); }
            set { _commands = value; }
        }

        /// <summary>
        ///     Executes the encoder commands on a card using the input (parameters) and output (results) record values from the
        ///     record fields
        /// </summary>
        /// <returns>The return of the call and the equivalent string for the return</returns>
        public virtual object[] Run(IntPtr hCard, Dictionary<string, string> inputRecordValues, Dictionary<string, string> outputRecordValues)
        {
            // The base list runs nothing and returns null, so callers must use a subclass that
            // overrides this.
            return null;
        }

        /// <summary>
        ///     Using reflection, builds the list of equivalent commands (in C#) of the encoder device
        /// </summary>
        /// <param name="type">The encoder type information</param>
        /// <param name="methodsToSkip">Methods to skip from the encoder type information</param>
        /// <param name="mapFieldLength">Mapping between encoder methods and their parameter arrays with specific sizes to override</param>
        /// <param name="startAtParam">From which param the parameters need to be taken into account for data (ignoring the handle)</param>
        protected static List<EncoderCommand> WalkType(Type type, HashSet<string> methodsToSkip = null, Dictionary<string, FieldLength> mapFieldLength = null, int startAtParam = 1)
        {
            List<EncoderCommand> commands = new List<EncoderCommand>();
            // GetMembers returns only public members, so non-public device methods are never
            // turned into commands.
            MemberInfo[] miMethods = type.GetMembers();
            foreach (MemberInfo method in miMethods)
            {
                if (method.MemberType != MemberTypes.Method)
                    continue;

                // skip anything related to framework
                if (method.Module.Name.StartsWith("ms"))
                    continue;

                // skip a specific set of methods
                string methodName = method.Name;
                if (methodsToSkip != null && methodsToSkip.Contains(methodName))
                    continue;

                EncoderCommand encoderCommand = new EncoderCommand { Name = method.Name };

                // indicates whether it has a valid return type, so it can proceed to evaluate the parameters
                DataType returnType;
                // Methods whose return type has no DataType mapping are dropped entirely.
                if (!GetDataType(out returnType, ((MethodInfo)method).ReturnType))    // skip if the return type is not supported
                    continue;

                // set the return type
                encoderCommand.ReturnType = returnType;

                // get the method parameters
                ParameterInfo[] parameterInfoArray = ((MethodInfo)method).GetParameters();
                List<CompositeByteArray> compositeList = new List<CompositeByteArray>();
                CompositeByteArray dataToSize = null;
                // This holds the template for the whole method once the lookup matches. Only one
                // dynamically sized field per method is supported, since the later one overwrites
                // dataToSize.
                FieldLength fieldTemplate = null;
                // skip handle parameter
                // no need to analyze as a parameter if it is mapped as a length for another in particular
                for (int i = startAtParam; i < parameterInfoArray.Length; i++)
                {
                    CompositeByteArray w = BuildCompositeValue(parameterInfoArray[i]);
                    if (w == null)
                    {
                        // A single unsupported parameter type drops the whole method, because the
                        // call could not be built.
                        encoderCommand = null;
                        break;
                    }

                    // if re-mapping any length in this method, set its length accordingly
                    if (mapFieldLength != null &&
                        mapFieldLength.TryGetValue(methodName, out fieldTemplate) &&
                        fieldTemplate.Field == w.FieldName)
                    {
                        // A fixed Length takes priority over LengthField when both are set.
                        if (fieldTemplate.Length > 0)
                        {
                            // has a fixed length so set it
                            w.FieldLength = fieldTemplate.Length;
                        }
                        else if (!string.IsNullOrEmpty(fieldTemplate.LengthField))
                        {
                            // has a dynamic length so flag it and proceed
                            dataToSize = w;
                        }
                    }

                    compositeList.Add(w);
                }

                // error creating the list of parameters
                if (encoderCommand == null)
                    continue;

                // if dynamic length, look for the field and set it relatively
                if (dataToSize != null)
                {
                    // if it has a pointer to a field length, look for it and if found set it
                    for (int i = 0; i < compositeList.Count; i++)
                    {
                        CompositeByteArray w = compositeList[i];
                        // The length field is matched by name among this method's parameters. If
                        // no name matches, the buffer keeps FieldLength 0 and no output buffer is
                        // allocated for it.
                        if (fieldTemplate != null && w.FieldName == fieldTemplate.LengthField)
                        {
                            // A negative FieldLength encodes the position of the length parameter
                            // as -(1 + index). For example, index 2 gives -3, and Invoke reads it
                            // back from Params[2].
                            dataToSize.FieldLength = -(1 + i);
                        }
                    }
                }

                // assign the parameters to the command
                encoderCommand.Params = compositeList.ToArray();
                commands.Add(encoderCommand);
            }

            // sort them alphabetically
            commands.Sort();
            return commands;
        }

        /// <summary>
        ///     Creates an object of type CompositeValue from an encoder parameter for command generation
        /// </summary>
        /// <param name="parameterInfo">Encoder parameter type information</param>
        private static CompositeByteArray BuildCompositeValue(ParameterInfo parameterInfo)
        {
            bool isOut = (parameterInfo.Attributes & ParameterAttributes.Out) != 0;

            DataType paramType;
            // The ref argument may flip isOut to true for by-ref types, so ref parameters are
            // treated as responses too.
            if (!GetDataType(parameterInfo.ParameterType, out paramType, ref isOut))
                return null;

            CompositeByteArray compositeValue = new CompositeByteArray
                {
                    FieldName = parameterInfo.Name,
                    DataType = paramType,
                    FieldType = paramType,
                    Response = (isOut ? CompositeByteArray.EResponse.Yes : CompositeByteArray.EResponse.No)
                };
            return compositeValue;
        }

        /// <summary>
        ///     Gets the data type enumeration used by the command record from an encoder parameter
        /// </summary>
        /// <param name="paramType">The expected data type</param>
        /// <param name="type">Encoder parameter type information</param>
        private static bool GetDataType(out DataType paramType, Type type)
        {
            bool isOut = false;
            return GetDataType(type, out paramType, ref isOut);
        }

        /// <summary>
        ///     Gets the data type enumeration used by the command record from an encoder parameter
        /// </summary>
        /// <param name="type">Encoder parameter type information</param>
        /// <param name="paramType">The expected data type</param>
        /// <param name="bOut">Indicates if the parameter is actually output and ended up to be defined as input</param>
        private static bool GetDataType(Type type, out DataType paramType, ref bool bOut)
        {
            // By-ref types have names ending in "&", for example "Byte[]&", and this marker is
            // removed before matching.
            string sType = type.Name;

            // if it is an out parameter (it ends with &)
            if (sType.EndsWith("&"))
            {
                bOut = true;
                sType = sType.Trim("&".ToCharArray());
            }

            switch (sType)
            {
                // Byte and byte arrays are matched by name. Byte arrays map to Undefined, which
                // the rest of the code treats as a raw buffer.
                case "Byte":   // definetly a length
                    paramType = DataType.UInt8;
                    break;
                case "Byte[]":
                    paramType = DataType.Undefined;
                    break;
                default:
                    try
                    {
                        // Any other type name must match a DataType member exactly; if not, the
                        // parameter or method is unsupported.
                        paramType = (DataType)Enum.Parse(typeof(DataType), sType);
                    }
                    catch
                    {
                        paramType = DataType.Undefined;
                        return false;
                    }

                    break;
            }
            return true;
        }

        /// <summary>
        ///     A pair of field name and its length to specify a field to be set either fixed length or dynamic length
        /// </summary>
        protected class FieldLength
        {
            /// <summary>
            /// Field is the parameter to size, and either Length (fixed, used when above 0) or
            /// LengthField (the name of the parameter holding the size) is used.
            /// </summary>
            public string Field { get; set; }
            public int Length { get; set; }
            public string LengthField { get; set; }
        }
    }
}
