/*
 * Declares the dual COM interface VB6 uses for one cloud item descriptor: six read-write values,
 * XML reading and writing under a fixed tag, and copying from or comparing with another
 * descriptor.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Cloud.Interop
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("EDFB90A7-B648-4D4B-B611-EF2574901AE2")]    
    [ComVisible(true)]    
    public interface IVb6DalladexCloudItemDescriptor
    {
        int ItemId { get; set; }
        string ItemDisplayName { get; set; }        
        string LocalTableName { get; set; }
        string Email { get; set; }
        string EncryptedPassword { get; set; }
        bool SavePassword { get; set; }

        string XmlTag { get; }
        void ReadXml(string xml);
        string WriteXml();

        void Clone(Vb6DalladexCloudItemDescriptor vb6DalladexCloudItemDescriptor);
        bool IsSameAs(Vb6DalladexCloudItemDescriptor vb6DalladexCloudItemDescriptor);
    }
}
