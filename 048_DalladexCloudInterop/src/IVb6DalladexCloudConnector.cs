/*
 * Declares the dual COM interface VB6 calls to open the import and sync wizards; each takes the
 * current descriptor and returns one, and sync also reports whether records were imported.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Cloud.Interop
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4A583D41-6EDA-4C55-812A-365D58D7BD2D")]    
    [ComVisible(true)]    
    public interface IVb6DalladexCloudConnector
    {
        Vb6DalladexCloudItemDescriptor ShowDalladexEventImportWizard(Vb6DalladexCloudItemDescriptor origDalladexCloudItemDescriptor);
        Vb6DalladexCloudItemDescriptor ShowDalladexEventSyncWizard(Vb6DalladexCloudItemDescriptor origDalladexCloudItemDescriptor, out bool newRecordsImported);
    }
}
