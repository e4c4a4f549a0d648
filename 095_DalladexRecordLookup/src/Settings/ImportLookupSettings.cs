using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using SyneRa;
using Dalladex.Database;
using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Settings
{
   /// <summary>
   /// Class that holds information about the behavior of record lookup for
   /// the purpose of import lookup.  Import lookup describes a situation in which
   /// the user enters data in fields indicated by a page definition, and as those
   /// fields are entered, something triggers a database lookup.  The original 
   /// scenario that triggered such lookups was enterprise barcodes.  An enterprise
   /// barcode might imply everything about a file that is sent to a bulk processing
   /// vendor for imaging and OCRing, and the contract with that vendor might be based
   /// on the number of records that the vendor processes.
   /// 
   /// Import lookup in general can be triggered any time some particular page definition
   /// field, called the primary key in import files and in this software help file,
   /// is modified.  Other fields may be modified as well; if that is the case, the information
   /// retrieved from the database will be applied after the page data is saved.  There will
   /// be data flowing in both directions.
   /// </summary>
   internal class ImportLookupSettings : RecordLookupSettings
   {
      #region Constants

      /// <summary>
      /// Tag describing how this subordinate class serializes settings.
      /// </summary>
      private const string ImportLookupSettingsTag = "ImportLookupSettings";
      /// <summary>
      /// Tag describing how this subordinate class serializes settings for an import
      /// field mapping, a field to import and the field to which the import column is
      /// mapped.
      /// </summary>
      private const string ImportFieldMappingTag = "ImportFieldMapping";

      #endregion

      #region Properties

      /// <summary>
      /// Each RecordLookupField instance in this list denotes a lookup or database
      /// field, and a field in the form to populate using field data as supplied in the
      /// import file to which this setup pertains.
      /// </summary>
      public List<RecordLookupField> ImportFieldMappings { get; set; }
      #endregion

      #region Ctor


      /// <summary>
      /// Sets the list of import field mappings to an empty List of RecordLookupField instances.
      /// </summary>
      public ImportLookupSettings()
      {
          // The list starts empty so later loops never meet a null list.
          ImportFieldMappings = new List<RecordLookupField>();
      }
      #endregion

      #region Overrides of RecordLookupSettings

      /// <summary>
      /// Implements a property that identifies the XML tag this type of configuration class uses when
      /// serializing.
      /// </summary>
      public override string XmlTag
      {
         // This tag is written to and matched in the XML, so changing it breaks settings already
         // saved.
         get { return ImportLookupSettingsTag; }
      }

      /// <summary>
      /// Adds the captions of the import field mappings to the list of fields to retrieve from the
      /// import lookup database.
      /// </summary>
      /// <returns> A dictionary of fields to retrieve.</returns>
      public override TokenValueDictionary GetListOfFieldsToRetrieve()
      {
         // The base fields come first and the mapped captions are then added to the same
         // dictionary.
         TokenValueDictionary fieldsToRetrieve = base.GetListOfFieldsToRetrieve();

         foreach (RecordLookupField fieldMapping in ImportFieldMappings)
         {
            // Unmapped entries, those with an empty caption, are skipped; the caption serves as
            // both key and value.
            if(!string.IsNullOrEmpty(fieldMapping.Caption))
               fieldsToRetrieve.Add(fieldMapping.Caption, fieldMapping.Caption);
         }

         return fieldsToRetrieve;
      }
      #endregion

      #region Methods

      /// <summary>
      /// Chuck whatever fields are mapped when this lookup corresponds to one type of
      /// import layout and another is applied, for example.
      /// </summary>
      public void ClearMappedFields()
      {
          // Only the captions are cleared; the field names and binary flags stay, so the list of
          // fields is kept.
          foreach (RecordLookupField fieldMapping in ImportFieldMappings)
          {
              fieldMapping.Caption = "";
          }
      }

      /// <summary>
      /// Synchronizes the import field mappings with the supplied database fields: mappings whose
      /// field is no longer present are removed, the binary flag of existing mappings is updated
      /// and mappings for new fields are added.
      /// </summary>
      /// <param name="destinationDatabaseFields"> A dictionary with keys and values
      /// describing field names and whether they're binary, respectively
      /// </param>
      public void SynchronizeFieldMappings(TokenValueDictionary destinationDatabaseFields)
      {
         // Null leaves the mappings unchanged, but an empty dictionary below clears them all.
         if (destinationDatabaseFields == null)
            return;

         if (destinationDatabaseFields.Count < 1)
         {
            ImportFieldMappings = new List<RecordLookupField>();
            return;
         }

         // The loop runs over a copy because removing items from a list while looping over it with
         // foreach throws.
         List<RecordLookupField> toRemove = ImportFieldMappings.ToList();

         foreach (RecordLookupField item in toRemove)
         {
            // The key lookup follows the dictionary's own comparer, while the matching below
            // ignores case; if the dictionary is case-sensitive, a mapping whose name differs only
            // by case is removed and then added again with its caption lost.
            if (!destinationDatabaseFields.ContainsKey(item.FieldName))
               ImportFieldMappings.Remove(item);
         }

         foreach (KeyValuePair<string, string> keyValuePair in destinationDatabaseFields)
         {
            bool isBinary;
            // A value that does not parse as a boolean, such as "1", counts as not binary.
            if (!bool.TryParse(keyValuePair.Value, out isBinary))
               isBinary = false;

            bool hasBeenAdded = false;
            foreach (RecordLookupField item in ImportFieldMappings)
            {
               // Names match ignoring case, so "Name" and "NAME" count as the same field.
               if (String.Compare(item.FieldName, keyValuePair.Key, StringComparison.OrdinalIgnoreCase) == 0)
               {
                  item.IsBinaryField = isBinary;
                  hasBeenAdded = true;
                  break;
               }
            }

            if (!hasBeenAdded)
            {
               // New fields start with no caption, which means they are not mapped.
               ImportFieldMappings.Add(new RecordLookupField { FieldName = keyValuePair.Key, IsBinaryField = isBinary });
            }

         }
      }

      /// <summary>
      /// Convert the import lookup settings from VB6-style connection information into the
      /// database settings and import field mappings of this instance.
      /// </summary>
      /// <param name="xml"> Stream containing settings information in the V6 format.</param>
      public void ReadV6Xml(string xml)
      {
         // Null or empty input changes nothing, so the current data source and mappings are kept.
         if (string.IsNullOrEmpty(xml))
            return;

         //Use the JDO table name if there's a value.
         string JDOSession = StringHelper.ReadTagValue(xml, "JDOSession");

         DalladexSchemaTable table = new DalladexSchemaTable();
         table.LoadTableInfoFromVb6Xml(JDOSession);

         // V6 settings always describe a database source, so any LDAP choice is overwritten.
         DataSourceOption = DataSourceOptions.Database;
         DatabaseSettings = new DalladexDatabaseSettings
         {
             DatabaseConnectionInfo = Dalladex.Database.ConnectionInfo.ConnectionInfoUtilities.ParseJdoSessionXml(JDOSession),

             TableInfo = table
         };

         // The primary key is worked out only when the V6 table did not supply one.
         if (string.IsNullOrEmpty(table.PrimaryKey))
         {
            DatabaseSettings.DetermineAndSetPrimaryKey();
         }

         // Items are added to the existing list without clearing it first, so reading twice gives
         // duplicate mappings.
         XmlListReader<RecordLookupField>.ProcessList("<TokenValuePairList>" + StringHelper.ReadTagValue(xml, "TokenValuePairList") + "</TokenValuePairList>", ImportFieldMappings, "Item");
      }

      /// <summary>
      /// Publish own settings/configuration members in XML form using the argument XmlClassWriter to
      /// perform the write.  Write out the list of import fields mapping instances.
      /// </summary>
      /// <param name="xmlClassWriter">XmlClassWriter used to assemble the final XmlDocument.</param>
      public override void WriteXml(XmlClassWriter xmlClassWriter)
      {
         // The mappings are written before the base settings; ReadXmlElement finds them by tag, so
         // the order does not matter when reading.
         xmlClassWriter.WriteList(ImportFieldMappingTag, ImportFieldMappings);
         base.WriteXml(xmlClassWriter);
      }

      /// <summary>
      /// Handle reading configuration elements specific to this type of instance, namely the
      /// list of import field mappings.
      /// </summary>
      /// <param name="reader">Xml reader positioned at the next element</param>
      /// <param name="currentElement">The element at which the reader is positioned</param>
      public override void ReadXmlElement(XmlReader reader, string currentElement)
      {
         // Tags this class does not know go to the base class, which reads the shared settings.
         if (currentElement == ImportFieldMappingTag)
         {
            XmlListReader<RecordLookupField>.ProcessList(reader, ImportFieldMappings);
            return;
         }

         base.ReadXmlElement(reader, currentElement);
      }

      /// <summary>
      /// Make a deep copy of this instance.
      /// </summary>
      /// <returns>The target of the deep copy.</returns>
      public override RecordLookupSettings DeepClone()
      {
         ImportLookupSettings clone = new ImportLookupSettings();

         // The base copies the shared members; only the mappings list is copied below.
         base.DeepClone(clone);

          List<RecordLookupField> importFieldMappings = new List<RecordLookupField>();

          foreach (RecordLookupField importFieldMapping in ImportFieldMappings)
          {
              // Each mapping is copied field by field, so any RecordLookupField property not
              // listed here is lost in the clone.
              RecordLookupField clonedImportFieldMapping = new RecordLookupField {FieldName = importFieldMapping.FieldName, Caption = importFieldMapping.Caption, IsBinaryField = importFieldMapping.IsBinaryField};
              importFieldMappings.Add(clonedImportFieldMapping);
          }

         clone.ImportFieldMappings = importFieldMappings;

         return clone;
      }
      #endregion
   }
}
