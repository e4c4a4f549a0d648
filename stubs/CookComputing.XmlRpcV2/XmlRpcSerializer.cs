// Stands in for XML-RPC.NET's (CookComputing.XmlRpcV2) XmlRpcSerializer: writes methodCall documents and reads methodResponse documents.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Writes a methodCall from an XmlRpcRequest and reads a methodResponse back into plain values:
    /// structs become XmlRpcStruct, arrays become object[], and scalars become their .NET types.
    /// WriteValue and WriteMember call each other to handle nested values, and NullMembers decides
    /// whether a null struct member is skipped or throws.
    /// </summary>
    public class XmlRpcSerializer
    {
        private const string DateTimeFormat = "yyyyMMdd'T'HH':'mm':'ss";

        /// <summary>Spaces per level of indentation; 0 writes the document on one line.</summary>
        public int Indentation { get; set; }

        internal MappingAction NullMembers { get; set; } = MappingAction.Error;

        /// <summary>Writes the call at the stream's current position and leaves the stream open.</summary>
        public void SerializeRequest(Stream stm, XmlRpcRequest request)
        {
            XmlTextWriter writer = CreateWriter(stm);
            writer.WriteStartDocument();
            writer.WriteStartElement("methodCall");
            writer.WriteElementString("methodName", request.method);
            writer.WriteStartElement("params");
            foreach (object arg in request.args ?? new object[0])
            {
                writer.WriteStartElement("param");
                WriteValue(writer, arg);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
        }

        /// <summary>
        /// Reads a methodResponse. A fault is thrown as XmlRpcFaultException; a returnType other than
        /// null must match the value returned.
        /// </summary>
        public XmlRpcResponse DeserializeResponse(TextReader txtrdr, Type returnType)
        {
            XElement root = XDocument.Load(txtrdr).Root;
            if (root == null || root.Name != "methodResponse")
                throw new XmlException("Response is not an XML-RPC methodResponse.");

            XElement fault = root.Element("fault");
            if (fault != null)
            {
                var faultStruct = (XmlRpcStruct)ReadValue(fault.Element("value"));
                throw new XmlRpcFaultException(Convert.ToInt32(faultStruct["faultCode"]), (string)faultStruct["faultString"]);
            }

            XElement value = root.Element("params")?.Element("param")?.Element("value");
            if (value == null)
                throw new XmlException("Response holds no return value.");
            object retVal = ReadValue(value);
            // This only checks the type of the value already read, so a struct always arrives as
            // XmlRpcStruct and any class given as returnType fails with InvalidCastException;
            // XML-RPC.NET instead maps the response value onto returnType and its members.
            if (returnType != null && returnType != typeof(void) && !returnType.IsInstanceOfType(retVal))
                throw new InvalidCastException("Response holds " + (retVal?.GetType().Name ?? "no value") + ", not " + returnType.Name + ".");
            return new XmlRpcResponse(retVal);
        }

        internal XmlTextWriter CreateWriter(Stream stm)
        {
            var writer = new XmlTextWriter(stm, new UTF8Encoding(false));
            if (Indentation > 0)
            {
                writer.Formatting = Formatting.Indented;
                writer.Indentation = Indentation;
            }
            return writer;
        }

        /// <summary>Writes one value element: scalars by their type, dictionaries and objects as structs, lists as arrays.</summary>
        internal void WriteValue(XmlWriter writer, object value)
        {
            writer.WriteStartElement("value");
            switch (value)
            {
                case string s:
                    writer.WriteElementString("string", s);
                    break;
                case int i:
                    writer.WriteElementString("i4", i.ToString(CultureInfo.InvariantCulture));
                    break;
                case bool b:
                    writer.WriteElementString("boolean", b ? "1" : "0");
                    break;
                case double d:
                    writer.WriteElementString("double", d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case DateTime dt:
                    writer.WriteElementString("dateTime.iso8601", dt.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
                    break;
                case byte[] bytes:
                    writer.WriteElementString("base64", Convert.ToBase64String(bytes));
                    break;
                case IDictionary dictionary:
                    writer.WriteStartElement("struct");
                    foreach (DictionaryEntry entry in dictionary)
                        WriteMember(writer, entry.Key.ToString(), entry.Value);
                    writer.WriteEndElement();
                    break;
                case IEnumerable list:
                    writer.WriteStartElement("array");
                    writer.WriteStartElement("data");
                    foreach (object item in list)
                        WriteValue(writer, item);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;
                case null:
                    throw new ArgumentNullException(nameof(value), "XML-RPC has no null value.");
                default:
                    writer.WriteStartElement("struct");
                    foreach (MemberInfo member in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                                 .Where(m => m is FieldInfo || (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)))
                    {
                        string name = member.GetCustomAttribute<XmlRpcMemberAttribute>()?.Member ?? member.Name;
                        WriteMember(writer, name, member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member).GetValue(value));
                    }
                    writer.WriteEndElement();
                    break;
            }
            writer.WriteEndElement();
        }

        private void WriteMember(XmlWriter writer, string name, object value)
        {
            if (value == null)
            {
                if (NullMembers == MappingAction.Ignore)
                    return;
                throw new ArgumentException("Struct member " + name + " holds no value.");
            }
            writer.WriteStartElement("member");
            writer.WriteElementString("name", name);
            WriteValue(writer, value);
            writer.WriteEndElement();
        }

        private static object ReadValue(XElement value)
        {
            XElement typed = value.Elements().FirstOrDefault();
            if (typed == null)
                return value.Value;
            switch (typed.Name.LocalName)
            {
                case "string":
                    return typed.Value;
                case "i4":
                case "int":
                    return int.Parse(typed.Value.Trim(), CultureInfo.InvariantCulture);
                case "boolean":
                    return typed.Value.Trim() == "1";
                case "double":
                    return double.Parse(typed.Value.Trim(), CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    return DateTime.ParseExact(typed.Value.Trim(), DateTimeFormat, CultureInfo.InvariantCulture);
                case "base64":
                    return Convert.FromBase64String(typed.Value.Trim());
                case "struct":
                    var result = new XmlRpcStruct();
                    foreach (XElement member in typed.Elements("member"))
                        result[member.Element("name")?.Value ?? string.Empty] = ReadValue(member.Element("value"));
                    return result;
                case "array":
                    return (typed.Element("data")?.Elements("value") ?? Enumerable.Empty<XElement>()).Select(ReadValue).ToArray();
                default:
                    throw new XmlException("Unknown XML-RPC type " + typed.Name.LocalName + ".");
            }
        }
    }
}
