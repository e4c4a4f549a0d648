using System;
using System.Collections.Generic;
using System.Xml;
using SyneRa.Extensions;

namespace SyneRa
{
    // This class takes some XML that is known to produce multiple
    // instances of 'T' and fills a list with these types
    public class XmlListReader<T> : DalladexBaseClass<XmlListReader<T>> where T : DalladexBaseClass<T>, new()
    {
        // Read & write XML ************************
        public override string XmlTag { get { throw new NotImplementedException(); } }

        private readonly List<T> _list;
        public string SecondaryItemTag { get; set; }

        public XmlListReader() { }
        public XmlListReader(List<T> list) { _list = list; }

        public static void ProcessList(string xml, List<T> list, string secondaryItemTag)
        {
            if (list == null)
                return;

            // Items are appended to the caller's list, which is not cleared first.
            new XmlListReader<T>(list) { SecondaryItemTag = secondaryItemTag }.ReadXml(xml);
        }

        public static void ProcessList(string xml, IEnumerable<T> list)
        {
            if (list == null)
                return;

            // The items are read into a new list and then appended to the caller's sequence when it
            // is a writable collection; otherwise the results of this overload are discarded.
            var parsed = new List<T>();
            new XmlListReader<T>(parsed).ReadXml(xml);
            XmlSimpleListReader.AddToCollection(list, parsed);
        }

        public static void ProcessList(XmlReader reader, List<T> list)
        {
            if (list == null)
                return;

            new XmlListReader<T>(list).ReadXml(reader);
        }

        public static void ProcessList(XmlReader reader, IEnumerable<T> list)
        {
            if (list == null)
                return;

            // As with the string overload, the results go into a new list and are appended to the
            // caller's sequence only when it is a writable collection.
            var parsed = new List<T>();
            new XmlListReader<T>(parsed).ReadXml(reader);
            XmlSimpleListReader.AddToCollection(list, parsed);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // A fresh T is created for every element, even ones that do not match, because its
            // XmlTag is needed for the comparison.
            var item = new T();

            // Elements whose name is neither the item's XmlTag nor SecondaryItemTag are skipped; a
            // null SecondaryItemTag matches nothing.
            if (currentElement.Equals(item.XmlTag) ||
                (SecondaryItemTag != null && currentElement.Equals(SecondaryItemTag)))
            {
                item.ReadXml(reader);
                _list.Add(item);
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            throw new NotImplementedException();
        }
    }
}
