/*
 * Represents one lookup field mapping: a field name plus its display caption. It reads and writes
 * itself as XML through overrides of its DalladexBaseClass base and can copy itself.
 */
namespace Dalladex.RecordLookup
{
	using System;
	using System.Runtime.InteropServices;
	using System.Xml;
	using SyneRa;
	using SyneRa.Exceptions;
	using SyneRa.Extensions;

	[ClassInterface(ClassInterfaceType.None)]
	public class RecordLookupField : DalladexBaseClass<RecordLookupField>
	{
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool IsBinaryField { get; set; }

		public RecordLookupField()
		{
			FieldName = string.Empty;
			Caption = string.Empty;
		}

		public RecordLookupField(string fieldName, string caption)
		{
			FieldName = fieldName;
			Caption = caption;
		}

		public override string XmlTag
		{
			get { return nameof(RecordLookupField); }
		}

		public override void ReadXmlElement(XmlReader reader, string currentElement)
		{
			try
			{
				// Get the current XML element
				switch (currentElement)
				{
					case "FieldName":
					// A "Token" element is read into FieldName exactly like a "FieldName" element.
					case "Token":
						FieldName = reader.GetElementValue();
						break;

					case "Caption":
						Caption = reader.GetElementValue();
						break;

					case "Value":
						// A "Value" element fills Caption in lower case. Elements with any other
						// name are ignored.
						Caption = reader.GetElementValue().ToLower();
						break;
				}
			}
			catch (Exception e)
			{
				// HandleException's result decides the outcome: true rethrows the original
				// exception, while false swallows it and leaves this field partly read.
				if (e.HandleException())
					throw;
			}
		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			// Only FieldName and Caption are written, so IsBinaryField is not part of the XML.
			xmlClassWriter.WriteString(nameof(FieldName), FieldName);
			xmlClassWriter.WriteString(nameof(Caption), Caption);
		}

		public override RecordLookupField DeepClone()
		{
			// The copy takes FieldName and Caption only, so its IsBinaryField starts false.
			return new RecordLookupField { FieldName = FieldName, Caption = Caption };
		}
	}
}
