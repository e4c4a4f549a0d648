/*
 * Lets COM clients load, save, query and edit the full set of drop-down lists held in a private
 * DropDownLists. ReadObject fills the set either from the older XML layout through
 * DropDownLists.ReadXmlNode or with XmlSerializer from text that WriteObject produced. Lookups
 * wrap each DropDownListProperties in a new VbDropDownListProperties. ShowConfigurationDialog
 * passes the held object to the setup dialog for editing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;

namespace Dalladex.Database.DropDownList
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("EB162099-D073-4C36-A565-068ED7203FEF")]
    [ComVisible(true)]
    public class VbDropDownLists : IVbDropDownLists
    {
        private DropDownLists _lists;

        public VbDropDownLists()
        {
            _lists = new DropDownLists();
        }

        public string GetSaveTag()
        {
            return DropDownLists.SaveTag;
        }

        public void AssignObject(IVbDropDownLists dropDownLists)
        {
            // The cast throws for any other IVbDropDownLists implementation.
            var vbDDLists = (VbDropDownLists)dropDownLists;
            _lists = new DropDownLists(vbDDLists.GetLists());
        }

        public void ReadObject(string buffer, bool useClassicRead)
        {
            // A null or empty buffer leaves the current lists unchanged.
            if (string.IsNullOrEmpty(buffer))
                return;

            if (useClassicRead)
            {
                using (var reader = XmlReader.Create(new StringReader(buffer)))
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.Load(reader);
                    // The document node is passed, so the root element must be DropDownLists
                    // containing ArrayList, or ArrayList itself. The lists read are added to those
                    // already held.
                    _lists.ReadXmlNode(xmlDocument);
                    reader.Close();
                }
            }
            else
            {
                using (var reader = new StringReader(buffer))
                {
                    DeserializeData(reader);
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Produces unindented XML with no declaration: a NewDropDownLists element around the
        /// serialized lists, which ReadObject reads back when useClassicRead is false. If
        /// serialization throws and HandleException does not rethrow, the method returns an empty
        /// string.
        /// </summary>
        public string WriteObject()
        {
            string output;

            try
            {
                using (var writer = new StringWriter())
                {
                    SerializeData(writer);
                    output = writer.ToString();
                    writer.Close();
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
                return string.Empty;
            }

            return output;
        }

        public DropDownLists GetLists()
        {
            return _lists;
        }

        public VbDropDownListProperties GetDropDownList(string listName)
        {
            // Returns null for an empty or unknown name; otherwise it returns a new wrapper on
            // every call.
            if (string.IsNullOrEmpty(listName)) return null;
            if (!_lists.Lists.ContainsKey(listName)) return null;
            var properties = _lists.Lists[listName];
            if (properties == null) return null;
            var vbProperties = new VbDropDownListProperties();
            vbProperties.SetDropDownListProperties(properties);
            return vbProperties;
        }

        /// <summary>
        /// The index is zero-based, unlike DropDownLists.GetDropDownListDescAtIndex: index 0 is the
        /// first value in dictionary order, and out-of-range indexes return null.
        /// </summary>
        public VbDropDownListProperties GetDropDownListAtIndex(int index)
        {
            var listItems = new List<DropDownListProperties>(_lists.Lists.Values);
            if (index < 0 || index >= listItems.Count) return null;
            var properties = listItems[index];
            if (properties == null) return null;
            var vbProperties = new VbDropDownListProperties();
            vbProperties.SetDropDownListProperties(properties);
            return vbProperties;
        }

        public int GetListCount()
        {
            return _lists.Lists.Count;
        }

        public bool IsSameAs(IVbDropDownLists dropDownLists)
        {
            var vbDropDownLists = (VbDropDownLists)dropDownLists;
            return _lists.IsSameAs(vbDropDownLists.GetLists());
        }

        public bool ShowConfigurationDialog(int dbType, string connectionString, string selectedTable, string primaryField)
        {
            // The integer from COM is cast to DatabaseType, and the connection string is adjusted
            // before the dialog uses it.
            var adjustConnectionString = DatabaseUtilities.AdjustConnectionStringFromVb6((DatabaseType)dbType, connectionString);

            var res = ShowDialogs.ShowDropDownListSetupDialog(ref _lists, (DatabaseType)dbType, adjustConnectionString,
                selectedTable, primaryField);

            return res == System.Windows.Forms.DialogResult.OK;
        }

        #region Private Methods

        private void SerializeData(TextWriter writer)
        {
            try
            {
                var settings = new XmlWriterSettings {OmitXmlDeclaration = true, Indent = false};

                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    // Opens the outer wrapper element before the serializer writes its own
                    // DropDownLists element inside it.
                    xmlWriter.WriteStartElement(GetSaveTag());
                    var xmlSerializer = new XmlSerializer(typeof(DropDownLists));
                    xmlSerializer.Serialize(xmlWriter, _lists);
                    xmlWriter.Close();
                }
            }
            catch (Exception)
            {
                // WriteObject handles the exception and returns an empty string.
                throw;
            }
        }

        private void DeserializeData(StringReader reader)
        {
            try
            {
                using (var xmlReader = XmlReader.Create(reader))
                {
                    // Moves to the NewDropDownLists element and then one node further, onto the
                    // serialized content.
                    xmlReader.ReadToDescendant(GetSaveTag());
                    xmlReader.Read();
                    var xmlSerializer = new XmlSerializer(typeof(DropDownLists));
                    // The dictionary is cleared before deserializing. If Deserialize throws and
                    // the exception is not rethrown, _lists stays as this emptied object.
                    _lists.Lists.Clear();
                    _lists = xmlSerializer.Deserialize(xmlReader) as DropDownLists;
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
            }
        }

        #endregion
    }
}
