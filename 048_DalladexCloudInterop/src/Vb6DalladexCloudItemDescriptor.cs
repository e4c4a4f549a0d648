/*
 * Holds the six values the VB6 side keeps about one imported cloud item, and moves them between
 * COM callers and XML. The constructor calls Reset, so every string starts empty rather than null.
 * ReadXmlElement and WriteXml share the same six element names, so written XML reads back into the
 * same values. Clone copies into an existing instance and IsSameAs compares field by field; the
 * connector fills these from wizard results and leaves EncryptedPassword empty unless SavePassword
 * is true.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.Cloud.Interop
{
    /// <summary>
    /// Exposed to COM only through IVb6DalladexCloudItemDescriptor; properties must be added to
    /// both.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("78812FEB-EF66-4E74-B83D-72002FD71001")]	
    [ComVisible(true)]	
    public class Vb6DalladexCloudItemDescriptor : DalladexBaseClass<Vb6DalladexCloudItemDescriptor>, IVb6DalladexCloudItemDescriptor
    {
        //PROPERTIES:
        // - General
        public int ItemId { get; set; }
        public string ItemDisplayName { get; set; }                
        public string LocalTableName { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Stored exactly as given; this class never encrypts or decrypts it, the connector does
        /// that with Encryption.
        /// </summary>
        public string EncryptedPassword { get; set; }
        public bool SavePassword { get; set; }

        public Vb6DalladexCloudItemDescriptor()
        {
            Reset();
        }

        /// <summary>
        /// Returns the same constant for every instance; the COM interface exposes only the getter.
        /// </summary>
        public override string XmlTag { get { return "Vb6DalladexCloudItemDescriptor"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            try
            {
                // Names not listed fall through and are ignored; if a read throws, the error is
                // handled here and that property keeps its earlier value, which after construction
                // is the Reset default.
                switch (currentElement)
                {
                    case "ItemId": ItemId = reader.ReadInt(0); break;
                    case "ItemDisplayName": ItemDisplayName = reader.ReadString(); break;                    
                    case "LocalTableName": LocalTableName = reader.ReadString(); break;
                    case "Email": Email = reader.ReadString(); break;
                    case "EncryptedPassword": EncryptedPassword = reader.ReadString(); break;
                    case "SavePassword": SavePassword = reader.ReadBool(false); break;
                }
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            try
            {
                // Element names must match the cases in ReadXmlElement, or a written value will
                // not read back; an exception stops the remaining writes and is only handled, not
                // rethrown.
                xmlClassWriter.WriteNumber("ItemId", ItemId);
                xmlClassWriter.WriteString("ItemDisplayName", ItemDisplayName);                
                xmlClassWriter.WriteString("LocalTableName", LocalTableName);
                xmlClassWriter.WriteString("Email", Email);
                xmlClassWriter.WriteString("EncryptedPassword", EncryptedPassword);
                xmlClassWriter.WriteBool("SavePassword", SavePassword);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        public void Clone(Vb6DalladexCloudItemDescriptor vb6DalladexCloudItemDescriptor)
        {
            try
            {
                //Calling Clone with Nothing from VB6 resets the values instead of failing
                if (vb6DalladexCloudItemDescriptor == null)
                {
                    Reset();
                    return;
                }

                // Copies into this instance instead of returning a new one, so a VB6 reference
                // already held to it sees the new values.
                ItemId = vb6DalladexCloudItemDescriptor.ItemId;
                ItemDisplayName = vb6DalladexCloudItemDescriptor.ItemDisplayName;                
                LocalTableName = vb6DalladexCloudItemDescriptor.LocalTableName;
                Email = vb6DalladexCloudItemDescriptor.Email;
                EncryptedPassword = vb6DalladexCloudItemDescriptor.EncryptedPassword;
                SavePassword = vb6DalladexCloudItemDescriptor.SavePassword;
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        public bool IsSameAs(Vb6DalladexCloudItemDescriptor vb6DalladexCloudItemDescriptor)
        {
            try
            {
                if (vb6DalladexCloudItemDescriptor == null)
                {
                    return false;
                }

                // Plain == on strings is ordinal and case-sensitive, so Email "Abc" against "abc"
                // gives false, and a null string does not equal an empty one.
                return
                    ItemId == vb6DalladexCloudItemDescriptor.ItemId &&
                    ItemDisplayName == vb6DalladexCloudItemDescriptor.ItemDisplayName &&                    
                    LocalTableName == vb6DalladexCloudItemDescriptor.LocalTableName &&
                    Email == vb6DalladexCloudItemDescriptor.Email &&
                    EncryptedPassword == vb6DalladexCloudItemDescriptor.EncryptedPassword &&
                    SavePassword == vb6DalladexCloudItemDescriptor.SavePassword; 
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Uses String.Empty rather than null, so two newly built descriptors, or one cleared by
        /// Clone with Nothing, compare equal in IsSameAs.
        /// </summary>
        private void Reset()
        {            
            ItemId = 0;
            ItemDisplayName = String.Empty;            
            LocalTableName = String.Empty;
            Email = String.Empty;
            EncryptedPassword = String.Empty;
            SavePassword = false;
        }
    }
}
