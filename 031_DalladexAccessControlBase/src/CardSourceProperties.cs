using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Exposes a list of the database fields available in a card source.
    /// </summary>
    [ComVisible(false)]
    public class CardSourceProperties : DalladexBaseClass<CardSourceProperties>
    {
        /// <summary>
        /// Gets the name of the card source that identifies the type of connector that could be used to pull data out of a host system.
        /// </summary>
        /// <value>
        /// The name of the card source.
        /// </value>
        public string CardSourceName { get; private set; }

        /// <summary>
        /// Gets list of the database fields that are exposed from the card source.
        /// </summary>
        /// <value>
        /// The card source database fields.
        /// </value>
        public List<string> CardSourceDatabaseFields { get; private set; }

        /// <summary>
        /// Constructs a new instance of CardSourceProperties.
        /// </summary>
        public CardSourceProperties() { CardSourceDatabaseFields = new List<string>(); }

        /// <summary>
        /// Gets the top level configuration tag for XML serialization and de-serialization.
        /// </summary>
        /// <returns>Top level tag for the XML configuration.</returns>
        public override string XmlTag { get { return "cardsourceproperties"; } }

        /// <summary>
        /// Write data to the specified xml writer stream.
        /// </summary>
        /// <param name="xmlClassWriter">The xml writer object.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The name comes first, then one databasecolumn element per field in list order;
            // ReadXmlElement reads the same element names back.
            xmlClassWriter.WriteString("cardsourcename", CardSourceName);

            foreach (var userfieldname in CardSourceDatabaseFields)
            { xmlClassWriter.WriteString("databasecolumn", userfieldname); }
        }

        /// <summary>
        /// Read an element into this object's instance data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">A string representation of the Xml currentElement.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Other elements are ignored. CardSourceName and the field list change only through
            // this method.
            switch (currentElement)
            {
                case "cardsourcename":
                    CardSourceName = reader.ReadString();
                    break;
                case "databasecolumn":
                    // A field named more than once is kept once, at the position of its first
                    // occurrence.
                    string fieldName = reader.ReadString();

                    if (!CardSourceDatabaseFields.Contains(fieldName))
                        CardSourceDatabaseFields.Add(fieldName);
                    break;
            }
        }
    }
}
