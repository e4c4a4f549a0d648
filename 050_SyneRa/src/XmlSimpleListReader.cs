/*
 * Collects the text of repeated item elements into a list of ints or a list of strings, chosen by
 * the constructor that built the reader. Each static ProcessList overload builds a reader and
 * calls the inherited ReadXml. ReadXmlElement keeps only elements named by the item tag. Overloads
 * that take an IEnumerable read into a temporary list and pass it to AddToCollection, which
 * XmlListReader also uses.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyneRa.Extensions;


namespace SyneRa
{
    public class XmlSimpleListReader : DalladexBaseClass<XmlSimpleListReader>
    {
        // Read & write XML ************************
        public override string XmlTag { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Each list constructor sets exactly one of these flags; the parameterless constructor
        /// leaves both false, so such a reader collects nothing.
        /// </summary>
        private readonly bool _useIntList;
        private readonly bool _useStringList;

        private readonly List<int> _intList;
        private readonly List<string> _stringList;

        private readonly string _itemTag;

        public XmlSimpleListReader() { }

        public XmlSimpleListReader(List<int> list, string itemTag)
        {
            _intList = list;
            _useIntList = true;
            _useStringList = false;

            _itemTag = itemTag;
        }

        public XmlSimpleListReader(List<string> list, string itemTag)
        {
            _stringList = list;
            _useIntList = false;
            _useStringList = true;

            _itemTag = itemTag;
        }

        public static void ProcessList(XmlReader reader, List<int> list, string itemTag)
        {
            // A null list makes the call a no-op, and the reader is not advanced.
            if (list == null)
                return;

            new XmlSimpleListReader(list, itemTag).ReadXml(reader);
        }

        public static void ProcessList(XmlReader reader, List<string> list, string itemTag)
        {
            if (list == null)
                return;

            new XmlSimpleListReader(list, itemTag).ReadXml(reader);
        }

        public static void ProcessList(XmlReader reader, IEnumerable<int> list, string itemTag)
        {
            if (list == null)
                return;

            // The int and string values are read into a new list and then added to the caller's
            // sequence when it is a writable collection.
            var items = new List<int>();
            new XmlSimpleListReader(items, itemTag).ReadXml(reader);
            AddToCollection(list, items);
        }

        public static void ProcessList(XmlReader reader, IEnumerable<string> list, string itemTag)
        {
            if (list == null)
                return;

            var items = new List<string>();
            new XmlSimpleListReader(items, itemTag).ReadXml(reader);
            AddToCollection(list, items);
        }

        internal static void AddToCollection<T>(IEnumerable<T> list, List<T> items)
        {
            // A sequence that is not a writable ICollection, such as an array or a read-only
            // wrapper, silently drops the parsed items.
            var collection = list as ICollection<T>;
            if (collection == null || collection.IsReadOnly)
                return;

            foreach (var item in items)
                collection.Add(item);
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // The comparison is exact and case-sensitive; elements with any other name are
            // ignored.
            if (currentElement.Equals(_itemTag))
            {
                if (_useIntList)
                    _intList.Add(Convert.ToInt32(reader.GetElementValue()));

                if (_useStringList)
                    _stringList.Add(reader.GetElementValue());
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            throw new NotImplementedException();
        }
    }
}
