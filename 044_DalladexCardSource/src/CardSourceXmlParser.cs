/*
 * Fills a CardSourceSettings from the two blobs of a stored card source record. The Contents blob
 * is read as XML by the settings object itself, and the JDOSession section of the Document blob
 * supplies the database connection, table schema, key-field captions and column attributes.
 * LoadFromXml runs the contents step before the document step, because the document step reads the
 * lookup and barcode field names that the contents step loaded, and it replaces
 * CustomerDatabaseSettings and ColumnAttributesList. Column data is scanned in sequence by tag
 * name with a moving offset. Lookup settings objects are created from a type loaded out of an
 * assembly file at run time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.VeldaVio.Models;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     Utility class to read legacy CardSource xml files
    /// </summary>
    public static class CardSourceXmlParser
    {
        internal static void LoadFromXml(CardSourceSettings cardSourceSettings, Dalladex.VeldaVio.Models.CardSource cardSource)
        {
            LoadCardSourceContents(cardSourceSettings, cardSource);
            LoadCardSourceDocument(cardSourceSettings, cardSource);

            // The record's own Id is only a fallback: if the contents XML gave Id 5 it stays 5,
            // and if it left Id at 0 and the record carries 12, Id becomes 12.
            if (cardSource.Id.HasValue && cardSourceSettings.Id == 0)
            {
                cardSourceSettings.Id = cardSource.Id.Value;
            }
        }


        private static void LoadCardSourceContents(CardSourceSettings cardSourceSettings, Dalladex.VeldaVio.Models.CardSource cardSource)
        {
            // The blob is converted to text and handed to the settings object's ReadXml, which
            // fills the fields that ReadXmlElement recognises.
            StringHelper.DalladexBlobToString(cardSource.Contents, out var rawXml);
            cardSourceSettings.ReadXml(rawXml);
        }


        private static void LoadCardSourceDocument(CardSourceSettings cardSourceSettings, Dalladex.VeldaVio.Models.CardSource cardSource)
        {
            StringHelper.DalladexBlobToString(cardSource.Document, out var xml);
            // This one section feeds both the schema loader and the connection-info parser below.
            var jdoSessionXml = StringHelper.ReadTagValue(xml, "JDOSession");
            var tableInfo = new DalladexSchemaTable();
            tableInfo.LoadTableInfoFromVb6Xml(jdoSessionXml);

            cardSourceSettings.CustomerDatabaseSettings = new DalladexDatabaseSettings
                                                          {
                                                              DatabaseConnectionInfo = ConnectionInfoUtilities.ParseJdoSessionXml(jdoSessionXml),
                                                              TableInfo = tableInfo
                                                          };

            // If the stored schema names no primary key, the new database settings are asked to
            // determine and set one.
            if (string.IsNullOrEmpty(tableInfo.PrimaryKey))
            {
                cardSourceSettings.CustomerDatabaseSettings.DetermineAndSetPrimaryKey();
            }

            var jdoColumnAttributesListXml = StringHelper.ReadTagValue(jdoSessionXml, "JDOColumnAttributesList");
            // Exactly four lookup fields are read, so LookupField and LookupFieldCaption must each
            // have at least four entries. Each caption falls back to the field name itself.
            for (var i = 0; i < 4; i++)
            {
                cardSourceSettings.PgKeyFields.LookupFieldCaption[i] = GetColumnCaption(jdoColumnAttributesListXml, cardSourceSettings.PgKeyFields.LookupField[i]);
            }

            cardSourceSettings.PgKeyFields.BarcodeFieldCaption = GetColumnCaption(jdoColumnAttributesListXml, cardSourceSettings.PgKeyFields.BarcodeField);
            // The result replaces the dictionary created by Initialize. Keys are lower-cased, and
            // the comparer also ignores case.
            cardSourceSettings.ColumnAttributesList = GetColumnAttributesList(jdoColumnAttributesListXml);
        }


        /// <summary>
        /// Walks the ColumnName tags in order, each read moving the offset forward, so a Caption
        /// read after a match is the first one following that column name. It returns that caption,
        /// or columnName when the caption is empty, when no column matches, or when the list is
        /// empty, because the loop stops at the first empty name.
        /// </summary>
        private static string GetColumnCaption(string jdoColumnAttributeListXml, string columnName)
        {
            var currentOffset = 0;
            var columnNameRead = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "ColumnName", ref currentOffset);

            while (!string.IsNullOrEmpty(columnNameRead))
            {
                if (columnNameRead == columnName)
                {
                    var caption = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "Caption", ref currentOffset);

                    return string.IsNullOrEmpty(caption) ?
                               columnName :
                               caption;
                }

                columnNameRead = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "ColumnName", ref currentOffset);
            }

            return columnName;
        }

        /// <summary>
        /// Each column is read as ColumnName, then ColumnType, then Caption on one shared offset,
        /// so every column must list its tags in that order. A second column whose name differs
        /// only in case makes Dictionary.Add throw.
        /// </summary>
        private static Dictionary<string, ColumnAttributes> GetColumnAttributesList(string jdoColumnAttributeListXml)
        {
            Dictionary<string, ColumnAttributes> columnAttributesDictionary = new Dictionary<string, ColumnAttributes>(StringComparer.OrdinalIgnoreCase);

            var currentOffset = 0;
            var columnNameRead = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "ColumnName", ref currentOffset);

            while (!string.IsNullOrEmpty(columnNameRead))
            {
                var columnType = (AdoDataTypes)Convert.ToInt32(StringHelper.ReadTagValue(jdoColumnAttributeListXml, "ColumnType", ref currentOffset));
                var caption = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "Caption", ref currentOffset);
                caption = string.IsNullOrEmpty(caption) ?
                              columnNameRead :
                              caption;
                columnAttributesDictionary.Add(columnNameRead.ToLower(), new ColumnAttributes(columnNameRead, columnType, caption));

                columnNameRead = StringHelper.ReadTagValue(jdoColumnAttributeListXml, "ColumnName", ref currentOffset);
            }

            return columnAttributesDictionary;
        }

        /// <summary>
        /// Creates an instance of typeName from assemblyName with its parameterless constructor and
        /// fills it from xml only when xml is non-empty. It returns null if the type is not in the
        /// assembly or the assembly file is not found.
        /// </summary>
        public static IDalladexSerializableObject LoadIDalladexSerializableObject(string assemblyName, string typeName, string xml)
        {

            try
            {
                var currentDirectory = Environment.CurrentDirectory;

                // for Web site, current directory maps to DalladexCardSource folder of DalladexUser site
                if (System.Web.HttpRuntime.AppDomainAppId != null)
                {
                    // Under ASP.NET, AppDomainAppId is non-null, and the folder of the executing
                    // assembly's code base is used instead of the process's current directory.
                    currentDirectory = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                }

                var assemblyFolder = currentDirectory;
                if (!File.Exists(Path.Combine(currentDirectory, assemblyName)))
                {
                    // When the assembly file is not in that folder, the common library folder is
                    // tried.
                    assemblyFolder = AppFolderPaths.GetCommonLibraryFolder();
                }

                // Assembly.GetType returns null for an unknown type name rather than throwing,
                // which the check below relies on.
                var objType = Assembly.LoadFrom(Path.Combine(assemblyFolder, assemblyName)).GetType(typeName);

                if (objType == null)
                {
                    return null;
                }

                var iDalladexObject = (IDalladexSerializableObject)Activator.CreateInstance(objType);

                if (xml.Length > 0)
                {
                    iDalladexObject.ReadXml(xml);
                }

                return iDalladexObject;
            }
            catch (FileNotFoundException e)
            {
                // Only a missing file is caught here: it is handled and null is returned, and
                // other exceptions propagate to the caller.
                e.HandleException();
                return null;
            }
        }
    }
}
