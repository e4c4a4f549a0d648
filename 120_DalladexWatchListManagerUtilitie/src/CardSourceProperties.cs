/*
 * Reads a card source name and its database column names from XML elements. DeepClone copies the
 * name and gives the clone its own column list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;

namespace Dalladex.WatchListManager.Utilities
{
    [ComVisible(false)]
    public class CardSourceProperties : DalladexBaseClass<CardSourceProperties>
    {
        public CardSourceProperties()
        {     
            CardSourceDatabaseFields = new List<string>();
        }
   
        public string CardSourceName { get; private set; }
        /// <summary>
        /// Set only inside this class, by XML reading or by DeepClone.
        /// </summary>
        public List<string> CardSourceDatabaseFields { get; private set; }

        #region DalladexBaseClass
        public override string XmlTag
        {
            get { return "cardsourceproperties"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                // Reaching the outer element clears the list, so reading into the same object
                // twice does not keep columns from the earlier read.
                case "cardsourceproperties":
                    CardSourceDatabaseFields.Clear();
                    break;
                case "cardsourcename":
                    CardSourceName = reader.ReadString();
                    break;
                // Each databasecolumn element adds one entry, in document order, and duplicates
                // are kept.
                case "databasecolumn":
                    CardSourceDatabaseFields.Add(reader.ReadString());
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {

        }
        #endregion DalladexBaseClass

        #region DalladexBaseClass
        public CardSourceProperties DeepClone()
        {
            return new CardSourceProperties
            { 
                CardSourceName = CardSourceName, 
                CardSourceDatabaseFields = new List<string>(CardSourceDatabaseFields)
            };
        }
        #endregion DalladexBaseClass
    }
}
