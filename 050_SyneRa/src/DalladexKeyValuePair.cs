/*
 * A generic key/value pair that serializes itself under a configurable element tag and sorts by
 * the text of its value. The tag is fixed at construction and returned as XmlTag, which the base
 * class uses when writing; Key and Value are written as strings and read back through ReadObject
 * with a cast to the type parameters.
 */
using System;
using System.Xml;
using SyneRa.Extensions;

namespace SyneRa
{
    public class DalladexKeyValuePair<TK, TV> : DalladexBaseClass<DalladexKeyValuePair<TK, TV>>, IComparable<DalladexKeyValuePair<TK, TV>>
    {
        #region ConstStrings
        
        public const string DalladexKeyValuePairTag = "DalladexKeyValuePair";
        #endregion

        private readonly string _tagName;

        #region PublicProperties

        public TK Key { get; set; }

        public TV Value { get; set; }

        #endregion

        #region constructors

        public DalladexKeyValuePair() : base()
        {
            _tagName = DalladexKeyValuePairTag;
        }

        public DalladexKeyValuePair(TK key, TV value) : base()
        {
            Key = key;
            Value = value;
            _tagName = DalladexKeyValuePairTag;
        }

        /// <summary>
        /// A call with only a key and value binds to the two-argument constructor above, since it
        /// needs no omitted optional argument; both give the default tag.
        /// </summary>
        public DalladexKeyValuePair(TK key, TV value, string tagName = DalladexKeyValuePairTag) : base()
        {
            Key = key;
            Value = value;
            _tagName = tagName;
        }

        /// <summary>
        /// Copies Key and Value from the other pair but not its tag, so the copy uses tagName or
        /// the default.
        /// </summary>
        public DalladexKeyValuePair(DalladexKeyValuePair<TK, TV> dalladexKeyValuePair, string tagName = DalladexKeyValuePairTag)
            : base()
        {
            Key = dalladexKeyValuePair.Key;
            Value = dalladexKeyValuePair.Value;
            _tagName = tagName;
        }
        #endregion

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Ordinal comparison of the values' ToString text, so "10" sorts before "9"; Key plays no
        /// part in the order.
        /// </summary>
        public int CompareTo(DalladexKeyValuePair<TK, TV> other)
        {
            return string.Compare(Value.ToString(), other.Value.ToString(), StringComparison.Ordinal);
        }

        #region XML Serialization
        public override string XmlTag
        {
            get { return _tagName; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Element names other than "Key" and "Value" are ignored.
            switch (currentElement)
            {
                case "Key":
                    Key = (TK)reader.ReadObject();
                    break;
                case "Value":
                    Value = (TV)reader.ReadObject();
                    break;
            }
        }
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Both parts are written as ToString text, while reading casts ReadObject's result
            // back to TK and TV.
            xmlClassWriter.WriteString("Key", Key.ToString());
            xmlClassWriter.WriteString("Value", Value.ToString());
        }
        #endregion
    }
}
