/*
 * Holds one access level chosen for cardholders and gives it two XML forms. ReadXmlElement and
 * WriteXml store and restore all four properties under the class's own tag through the SyneRa base
 * class. BuildXml produces a separate CardAccessLevel fragment with differently cased element
 * names and fixed ID and State values. KantechFieldMappings keeps a deep copy of one of these as
 * its AccessLevel.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.AccessControl.Kantech
{
	public class KantechAccessLevel: DalladexBaseClass<KantechAccessLevel>
	{
		public string GatewaySiteId { get; set; }
		public string AccessLevelId { get; set; }
		public string Session { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// Description is not written here, and ID and State are always "-1" and "Added". The XML
		/// declaration is omitted so the returned string can be placed inside a larger document.
		/// </summary>
		public string BuildXml()
		{
			string retVal;
			using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
			{
				var xws = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
				using (var xw = XmlWriter.Create(stringWriter, xws))
				{
					xw.WriteStartElement("CardAccessLevel"); 
					xw.WriteElementString("GatewaySiteID", GatewaySiteId);
					xw.WriteElementString("AccessLevelID", AccessLevelId);
					// A null value writes an empty element.
					xw.WriteElementString("CardSecondaryAccessLevels", null);
					xw.WriteElementString("Session", Session);
					xw.WriteElementString("ID", "-1");
					xw.WriteElementString("State", "Added");
					xw.WriteEndElement();
					xw.Close();
					// The string is read only after Close, which flushes the writer's buffered
					// output into stringWriter. Read earlier, it could come back short or empty.
					retVal = stringWriter.ToString();
				}
			}
			return retVal;
		}

		#region Implementation of DalladexBaseClass

		public override string XmlTag
		{
			get { return "KantechAccessLevel"; }
		}

		/// <summary>
		/// Case labels must match the element names used in WriteXml. Any other element falls
		/// through the switch and leaves the properties unchanged.
		/// </summary>
		public override void ReadXmlElement(XmlReader reader, string currentElement)
		{
            switch (currentElement) {
                case "GatewaySiteId":
                    GatewaySiteId = reader.ReadString("0");
                    break;

                case "AccessLevelId":
                    AccessLevelId = reader.ReadString("0");
                    break;

                case "Session":
                    Session = reader.ReadString();
                    break;

                case "Description":
                    Description = reader.ReadString();
                    break;
            }

		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			xmlClassWriter.WriteString("GatewaySiteId", GatewaySiteId);
			xmlClassWriter.WriteString("AccessLevelId", AccessLevelId);
			xmlClassWriter.WriteString("Session", Session);
			xmlClassWriter.WriteString("Description", Description);
		}

		#endregion
	}
}
