using System;
using System.Runtime.InteropServices;
using Dalladex.Cloud.TaskWizard;
using Dalladex.Cloud.TaskWizard.Controllers;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Cloud.Interop
{
    /// <summary>
    /// Exposed to COM only through IVb6DalladexCloudConnector; ClassInterfaceType.None means
    /// members added here but not to that interface stay invisible to the VB6 caller.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A75B0B77-E0A8-4A9B-8AFF-8489106AD95E")]	
    [ComVisible(true)]	
    public class Vb6DalladexCloudConnector : IVb6DalladexCloudConnector
    {
        /// <summary>
        /// Shows the DalladexCloudImport dialog
        /// </summary>
        /// <param name="origDalladexCloudItemDescriptor">The initial/original DalladexCloudItemDescriptor</param>
        /// <returns>
        /// - NULL on error
        /// - The updated Vb6DalladexCloudItemDescriptor if the import finished, e.g. informations on the impoerted table
        /// - The original/initial Vb6DalladexCloudItemDescriptor if the user canceled the import
        /// </returns>
        public Vb6DalladexCloudItemDescriptor ShowDalladexEventImportWizard(Vb6DalladexCloudItemDescriptor origDalladexCloudItemDescriptor)
        {
            try
            {
                ImportEventWindow importEventWindow = new ImportEventWindow();

                // The controller is a shared singleton, so these assignments seed the wizard and
                // also overwrite whatever a previous wizard run left behind.
                ImportEventController.Instance.Email = origDalladexCloudItemDescriptor.Email;
                // The dialog works with the plain password; it is encrypted again only when the
                // result is built below.
                ImportEventController.Instance.Password = Encryption.DecryptString(origDalladexCloudItemDescriptor.EncryptedPassword);
                ImportEventController.Instance.SavePassword = origDalladexCloudItemDescriptor.SavePassword;

                // Must run before ShowDialog so the window opens with the controller values just
                // set.
                importEventWindow.WriteValuesToUi();
                importEventWindow.ShowDialog();

                string localTableName = ImportEventController.Instance.LocalTableName;

                // A null or empty table name is taken as a cancel, so the caller gets back the
                // very object it passed in.
                if (String.IsNullOrEmpty(localTableName))
                {
                    //If the import was canceled the local table name is null: Return the original table name
                    return origDalladexCloudItemDescriptor;
                }

                // Read once so the EncryptedPassword and SavePassword fields below always agree;
                // with saving off the stored password is an empty string.
                bool savePassword = ImportEventController.Instance.SavePassword;

                // A new descriptor is returned on success, so the caller must replace its own
                // reference rather than expect its object to change.
                return new Vb6DalladexCloudItemDescriptor()
                {
                    ItemDisplayName = ImportEventController.Instance.SelectedEventModel.EventName,
                    LocalTableName = localTableName,
                    ItemId = ImportEventController.Instance.SelectedEventModel.EventId,
                    Email = ImportEventController.Instance.Email,
                    EncryptedPassword = savePassword ? Encryption.EncryptString(ImportEventController.Instance.Password) : String.Empty,
                    SavePassword = savePassword,
                };
            }
            catch (Exception exc)
            {
                // Errors are reported here and never reach COM as a failure; the caller sees only
                // the null return.
                exc.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Shows the DalladexCloudSync dialog
        /// </summary>
        /// <param name="origDalladexCloudItemDescriptor">The initial/original DalladexCloudItemDescriptor</param>
        /// <param name="newRecordsImported">Out: Tells if new records were imported from Dalladex Cloud</param>
        /// <returns>
        /// - NULL on error
        /// - The updated Vb6DalladexCloudItemDescriptor if the sync finished 
        /// - The original/initial Vb6DalladexCloudItemDescriptor if the user canceled the import
        /// </returns>
        public Vb6DalladexCloudItemDescriptor ShowDalladexEventSyncWizard(Vb6DalladexCloudItemDescriptor origDalladexCloudItemDescriptor, out bool newRecordsImported)
        {
            // An out parameter must be assigned on every path, including the catch below, which
            // leaves it false.
            newRecordsImported = false;

            try
            {
                SyncAttendeesWindow syncAttendeesWindow = new SyncAttendeesWindow();

                // A null descriptor fails on this dereference and ends in the catch, which then
                // returns that same null.
                ImportEventController.Instance.InitializeForSync(origDalladexCloudItemDescriptor.ItemId,
                    origDalladexCloudItemDescriptor.LocalTableName, 
                    origDalladexCloudItemDescriptor.Email,
                    Encryption.DecryptString(origDalladexCloudItemDescriptor.EncryptedPassword),
                    origDalladexCloudItemDescriptor.SavePassword);

                syncAttendeesWindow.WriteValuesToUi();
                syncAttendeesWindow.ShowDialog();

                bool savePassword = ImportEventController.Instance.SavePassword;
                // True only when the dialog reports at least one imported record, so a cancelled
                // sync yields false.
                newRecordsImported = ImportEventController.Instance.ImportedRecordsCount > 0;

                // Unlike the import wizard, the sync always builds a new descriptor, even when the
                // user cancelled.
                Vb6DalladexCloudItemDescriptor vb6DalladexCloudItemDescriptor = new Vb6DalladexCloudItemDescriptor()
                {
                    LocalTableName = ImportEventController.Instance.LocalTableName,
                    Email = ImportEventController.Instance.Email,
                    EncryptedPassword = savePassword ? Encryption.EncryptString(ImportEventController.Instance.Password) : String.Empty,
                    SavePassword = savePassword
                };

                var selectedEventModel = ImportEventController.Instance.SelectedEventModel;

                // With no event selected the original name and id are kept so the descriptor still
                // points at the synced event.
                if (selectedEventModel != null)
                {
                    vb6DalladexCloudItemDescriptor.ItemDisplayName = selectedEventModel.EventName;
                    vb6DalladexCloudItemDescriptor.ItemId = selectedEventModel.EventId;
                }
                else
                {
                    //Try to keep initial/original values...
                    vb6DalladexCloudItemDescriptor.ItemDisplayName = origDalladexCloudItemDescriptor.ItemDisplayName;
                    vb6DalladexCloudItemDescriptor.ItemId = origDalladexCloudItemDescriptor.ItemId;
                }

                return vb6DalladexCloudItemDescriptor;
            }
            catch (Exception exc)
            {
                exc.HandleException();
                // On error the sync returns the original descriptor, not null as the import wizard
                // does.
                return origDalladexCloudItemDescriptor;
            }
        }
    }
}
