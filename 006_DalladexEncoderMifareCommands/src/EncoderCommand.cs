using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    ///     Represents a command script associated with the encode data format current definition step
    /// </summary>
    public class EncoderCommand : IComparable, IDalladexCloneable<EncoderCommand>
    {
        /// <summary>
        /// This is the name of the static device method that Invoke calls, and also the sort key.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Contains the type of execution result
        /// </summary>
        public DataType ReturnType { get; set; }

        /// <summary>
        ///     Represents the collection of encoder parameters associated with the command
        /// </summary>
        public CompositeByteArray[] Params { get; set; }

        /// <summary>
        ///     Executes one encoder command on a card using the input (parameters) and output (results) record values from the
        ///     record fields
        /// </summary>
        /// <param name="encoderType">The encoder type information</param>
        /// <param name="hEncoder">The reader handle</param>
        /// <param name="inputRecordValues">The record field values used as the input for the commands</param>
        /// <param name="outputRecordValues">The record field values used as the output for the commands</param>
        /// <returns>The return of the call</returns>
        public object Invoke(Type encoderType, IntPtr hEncoder, Dictionary<string, string> inputRecordValues,
            Dictionary<string, string> outputRecordValues)
        {
            // prepare array of parameters to be sent to the encoder call
            var args = new object[1 + Params.Length];

            // the first parameter is always the encoder handle
            args[0] = hEncoder;

            // set all parameters to call the encoder command
            for (int i = 0; i < Params.Length; i++)
            {
                CompositeByteArray param = Params[i];

                // should this be an output parameter?
                if (param.Response == CompositeByteArray.EResponse.Yes)
                {
                    // it has a hard coded length or a dynamic length from a previous input param?
                    int len;
                    // Output buffers are allocated fresh on every call; FieldLength 0 leaves the
                    // argument null.
                    if (param.FieldLength > 0)
                    {
                        // the length is fixed (hard coded), set it
                        len = param.FieldLength;
                        args[1 + i] = new byte[len];
                    }
                    else if (param.FieldLength < 0)
                    {
                        // the length is relative to an input parameter, search for it
                        len = Params[-param.FieldLength - 1].FieldType == DataType.Undefined
                                  ? ((byte[]) Params[-param.FieldLength - 1].GetDataValue(inputRecordValues))[0]
                                  : Convert.ToInt32(Params[-param.FieldLength - 1].GetDataValue(inputRecordValues));

                        args[1 + i] = new byte[len];
                    }
                }
                else
                {
                    // get the parameter as input parameter for the call
                    args[1 + i] = param.FieldType == DataType.Undefined
                                      ? ((CompositeValue<byte[]>) param).GetValue(inputRecordValues)
                                      : param.GetDataValue(inputRecordValues);
                    // Input buffers are resized and reversed to match the declared length.
                    args[1 + i] = AdjustSize(args[1 + i], param, inputRecordValues);
                }
            }

            // Execute the encoder command
            object returnValue;
            try
            {
                LogCommand(Name, args, true);

                // Arguments are passed through an array, so the out and ref results come back in
                // args and are read below.
                returnValue = encoderType.InvokeMember(
                    Name,
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
                    null,
                    null,
                    args);

                LogCommand(Name, args, false);
            }
            catch (TargetInvocationException teInnerEx)
            {
                teInnerEx.HandleException();
                // A null return tells Run the call threw, as distinct from a numeric device error
                // code.
                return null;
            }
            catch (Exception ex)    // DLL not present? Encoder not installed?
            {
                ex.HandleException();
                return null;
            }

            // update the output parameters
            for (int i = 0; i < Params.Length; i++)
            {
                try
                {
                    CompositeByteArray param = Params[i];
                    if (param.Response == CompositeByteArray.EResponse.No)
                        continue;

                    // store the encoder response
                    if (param.FieldType == DataType.Undefined)
                    {
                        byte[] data = (byte[]) args[1 + i] ?? new byte[0];
                        // The reversal happens in place on the returned buffer before it is
                        // stored.
                        Array.Reverse(data);    // ...legacy code, all buffers should arrive MSB to C#, unless sent as reference or in out
                        ((CompositeValue<byte[]>) param).SetValue(data, outputRecordValues);
                    }
                    else
                    {
                        param.SetDataValue(args[1 + i], outputRecordValues);
                    }
                }
                catch (Exception ex)
                {
                    // A failure storing one output is reported and the remaining outputs are still
                    // stored.
                    ex.HandleException();
                }
            }

            return returnValue;
        }

        private object AdjustSize(object oParam, CompositeByteArray param, Dictionary<string, string> recordValues = null)
        {
            if (!(oParam is byte[])) return oParam;   // return as is, we care only about buffers here

            int size = param.FieldLength;
            // A numeric type with no explicit length is sized from its type width.
            if (size == 0 && CompositeValue<byte>.IsNumericDataType(param.FieldType))
                size = CompositeValue<byte>.HowManyBytes(param.FieldType);

            if (size != 0)
            {
                if (size < 0)   //...if a dynamic size on the fly, then compute it
                {
                    size = Params[-size - 1].FieldType == DataType.Undefined
                               ? ((byte[])Params[-size - 1].GetDataValue(recordValues))[0]
                               : Convert.ToInt32(Params[-size - 1].GetDataValue(recordValues));
                }

                byte[] data = (byte[])oParam;
                byte[] newArray = new byte[size];
                // Longer input is cut to size and shorter input is padded with zeros before the
                // reverse. For example, 2 bytes into size 4 gives 00 00 b1 b0.
                Array.Copy(data, newArray, Math.Min(data.Length, size));
                Array.Reverse(newArray);    // ...legacy code, all buffers should arrive MSB to C#, unless sent as reference or in out

                // numeric?
                if (CompositeValue<byte>.IsNumericDataType(param.FieldType))
                    return CompositeByteArray.ToT(param.FieldType, newArray);

                return newArray;
            }

            return oParam;
        }

        public int CompareTo(object obj)
        {
            var candidate = (EncoderCommand)obj;
            // Ordinal compare, so uppercase letters sort before lowercase ones when commands are
            // sorted.
            return String.Compare(Name, candidate.Name, StringComparison.Ordinal);
        }

        public EncoderCommand DeepClone()
        {
            // The member-wise copy shares Name and ReturnType. Params is rebuilt so the copies do
            // not share parameter objects, but only the listed fields are copied.
            var copy = (EncoderCommand)MemberwiseClone();

            var cbaList = new List<CompositeByteArray>();
            foreach (CompositeByteArray source in Params)
            {
                var cba = new CompositeByteArray
                              {
                                  FieldName = source.FieldName,
                                  DataType = source.DataType,
                                  FieldType = source.FieldType,
                                  Response = source.Response,
                                  FieldLength = source.FieldLength
                              };
                cbaList.Add(cba);
            }
            copy.Params = cbaList.ToArray();

            return copy;
        }

        /// <summary>
        ///     Log the parameters that are being sent to the command lib
        /// </summary>
        /// <param name="commandName">The name of the command being executed</param>
        /// <param name="parameters">The parameters to the command</param>
        /// <param name="isBeforeCommand">
        ///     Indicates whether the command is being run or has already run. Prints the operation
        ///     start and end section in the logs
        /// </param>
        private void LogCommand(string commandName, IEnumerable<object> parameters, bool isBeforeCommand)
        {
            try
            {
                var logEntry = new StringBuilder(10000);
                if (isBeforeCommand)
                {
                    logEntry.Append("----------- DESFire Command Start -------------\r\n");
                    logEntry.Append("Command: " + commandName + "\r\n");
                    logEntry.Append("Parameters Before: \r\n");
                    LogParameters(logEntry, parameters);
                }
                else
                {
                    logEntry.Append("Parameters After: \r\n");
                    LogParameters(logEntry, parameters);
                    logEntry.Append("----------- DESFire Command End -------------\r\n");
                }

                DalladexFileLogger.Instance().Write(logEntry.ToString(), MessageType.Info);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        ///     Logs  every parameter and outputting each buffer in Hex and all other non-buffer types in decimal representation
        ///     and also the general object
        /// </summary>
        /// <param name="logEntry">The string builder for the log entry</param>
        /// <param name="parameters">The parameters that are being logged</param>
        private void LogParameters(StringBuilder logEntry, IEnumerable<object> parameters)
        {
            int index = 0;
            foreach (var param in parameters)
            {
                // Buffers whose field name contains "Key" are masked in the log. This check runs
                // before the null check, and null is never a byte[].
                if (param is byte[] && IsKeyParameter(index))
                {
                    logEntry.Append("\t" + "********" + "\r\n");
                }
                else if (param == null)
                {
                    logEntry.Append("\t" + "null" + "\r\n");
                }
                else if (param.GetType().ToString() == "System.Byte[]")
                {
                    LogItem(logEntry, (byte[]) param);
                }
                else
                {
                    LogItem(logEntry, param);
                }

                index++;
            }
        }

        /// <summary>
        ///     Indicates whether the call argument at the given position holds key material
        /// </summary>
        /// <param name="index">The position of the argument in the call (0 is the encoder handle)</param>
        private bool IsKeyParameter(int index)
        {
            // Index 0 is the encoder handle, so argument n maps to Params[n - 1].
            if (Params == null || index < 1 || index > Params.Length || Params[index - 1] == null)
                return false;

            string fieldName = Params[index - 1].FieldName;
            return fieldName != null && fieldName.IndexOf("Key", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        ///     Format buffer type parameters before logging every item in the array in hex
        /// </summary>
        /// <param name="logEntry">The string builder for the log entry</param>
        /// <param name="byteArray">The value to format and log</param>
        private void LogItem(StringBuilder logEntry, byte[] byteArray)
        {
            logEntry.Append("\t" + BitConverter.ToString(byteArray) + "\r\n"); // Prints the parameter values in hex
        }

        /// <summary>
        ///     Format non-buffer type parameters before logging to print the character values.
        ///     The only non-buffer type now is byte so a byte is logged in hex and everything else using ObjectToStringMethod
        /// </summary>
        /// <param name="logEntry">The string builder for the log entry</param>
        /// <param name="item">The value to format and log</param>
        private void LogItem(StringBuilder logEntry, object item)
        {
            // A byte is written twice, once in hex and then in decimal, because there is no else
            // branch.
            if (item.GetType().ToString() == "System.Byte")
            {
                logEntry.Append("\t0x" + string.Format("{0:X}", item) + "\r\n");
            }
            logEntry.Append("\t" + item + "\r\n");
        }
    }
}
