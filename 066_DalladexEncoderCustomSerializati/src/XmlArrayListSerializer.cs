/*
 * Converts an ArrayList to an XML string and back. Serializing appends a string[] of the
 * assembly-qualified names of the item types to the list, writes the list inside a ListBlock
 * element, then removes that entry from the caller's list. Deserializing reads the XML once,
 * knowing only string and string[], to recover that trailing names array. It then resolves the
 * names, reads the XML again with those types, and drops the trailing entry.
 */
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Dalladex.Encoder.CustomSerialization
{
    public class XmlArrayListSerializer       
    {
        /// <summary>
        /// Serializza un arrayList in una stringa contenente XML
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string SerializeArrayList(ArrayList list)
        {
            // Raccolgo i tipi delle classi presenti nella collection
            var col = new ArrayList();

            foreach (object item in list)
            {
                // Each runtime type is recorded once; for items {1, "a", 2} this gives Int32 and
                // String.
                var customTypes = col.Contains(item.GetType());
                if (!customTypes)
                    col.Add(item.GetType());
            }

            if (!col.Contains(typeof(string)))
                col.Add(typeof(string));

            // The names array is itself a list item, so string[] must be a known type; string
            // matches the pair the reader starts with.
            if (!col.Contains(typeof(string[])))
                col.Add(typeof(string[]));

            var names = new string[col.Count];

            for (var i = 0; i < col.Count; i++)
                names[i] = ((System.Type)col[i]).AssemblyQualifiedName;

            // Aggiungere i nomi delle classi
            list.Add(names);

            // Recupera i tipi dalle classi del collettore
            var classes = (System.Type[])col.ToArray(typeof(System.Type));

            var xws = new XmlWriterSettings();

            // Without a declaration, the output begins at the ListBlock element.
            xws.OmitXmlDeclaration = true;
            xws.Indent = false;

            var sw = new StringWriter();

            using (XmlWriter xw = XmlWriter.Create(sw, xws))
            {
                if (xw != null)
                {
                    xw.WriteStartElement("ListBlock");

                    // The extra types let XmlSerializer write items of those types inside the
                    // ArrayList.
                    var ser = new XmlSerializer(typeof(ArrayList), classes);

                    ser.Serialize(xw, list);

                    xw.WriteEndElement();
                    xw.Close();
                }
            }

            // Removing the names entry leaves the caller's list as it was passed in.
            list.RemoveAt(list.Count - 1);

            return sw.ToString();
        }

        /// <summary>
        /// Deserializza una stringa contenente xml in un array list
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public static ArrayList DeserializeArrayList(string xmlString)
        {
            ArrayList list;

            var types = new[]
                        {
                            typeof(string),
                            typeof(string[])
                        };

            xmlString = $"{xmlString}<?xml version=\"1.0\" encoding=\"utf-16\"?>{xmlString}";

            var ser = new XmlSerializer(typeof(ArrayList), types);

            using (XmlReader xr = XmlReader.Create(new StringReader(xmlString)))
            {
                xr.ReadToFollowing("ListBlock");

                // Moves from ListBlock onto its first child, the serialized ArrayList.
                xr.Read();

                list = ser.Deserialize(xr) as ArrayList;

                xr.Close();
            }

            if (list == null)
                return null;

            // The last item must be the names array; otherwise null is returned.
            if (!(list[list.Count - 1] is string[] names))
                return null;

            types = new System.Type[names.Length];

            for (var i = 0; i < types.Length; i++)
                types[i] = System.Type.GetType(names[i]);

            ser = new XmlSerializer(typeof(ArrayList), types);

            ArrayList clist;

            // A fresh reader is needed because the first pass consumed its reader.
            using (XmlReader xr = XmlReader.Create(new StringReader(xmlString)))
            {
                xr.ReadToFollowing("ListBlock");

                xr.Read();

                clist = ser.Deserialize(xr) as ArrayList;

                xr.Close();
            }

            if (clist == null)
                return null;

            clist.RemoveAt(clist.Count - 1);

            return clist;
        }
    }
}
