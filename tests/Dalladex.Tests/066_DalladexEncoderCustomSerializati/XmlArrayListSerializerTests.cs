/*
 * Saves a mixed ArrayList with XmlArrayListSerializer and loads it back. It checks that each item
 * returns with its type and values, including when the saved XML names the assemblies with another
 * version number.
 */
using System.Collections;
using Dalladex.Encoder.CustomSerialization;
using Dalladex.Encoder.DataObjects;
using Xunit;

namespace Dalladex.Tests.Encoder
{
    public class XmlArrayListSerializerTests
    {
        [Fact]
        public void MixedListSavesAndLoadsBackAlsoWhenSavedByAnotherBuild()
        {
            // Two composite data objects and a plain string make up the list, so the serializer
            // must handle custom types and a primitive in the same list.
            var list = new ArrayList
            {
                new CompositeByte { ValueType = CompositeValueType.Fixed, DataType = DataType.Hex, FixedValue = 0xCA },
                new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "CardNumber", DataType = DataType.UInt32, FieldType = DataType.UInt32, FieldLength = 4 },
                "text"
            };

            string xml = XmlArrayListSerializer.SerializeArrayList(list);
            // Serializing must leave the source list untouched, still three items.
            Assert.Equal(3, list.Count);
            // Item types are written as assembly-qualified names, which is why a Version= part
            // appears in the XML.
            Assert.Contains("Dalladex.Encoder.DataObjects.CompositeByteArray, Dalladex.Encoder.DataObjects, Version=", xml);

            // a list saved by the shipped build names its assemblies with their version then
            foreach (string saved in new[] { xml, xml.Replace("Version=0.0.0.0", "Version=2.4.1.0") })
            {
                ArrayList loaded = XmlArrayListSerializer.DeserializeArrayList(saved);
                Assert.Equal(3, loaded.Count);
                Assert.Equal(0xCA, Assert.IsType<CompositeByte>(loaded[0]).FixedValue);
                var field = Assert.IsType<CompositeByteArray>(loaded[1]);
                Assert.Equal(CompositeValueType.Database, field.ValueType);
                Assert.Equal("CardNumber", field.FieldName);
                Assert.Equal(DataType.UInt32, field.FieldType);
                Assert.Equal(4, field.FieldLength);
                Assert.Equal("text", loaded[2]);
            }
        }
    }
}
