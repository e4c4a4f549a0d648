/*
 * Lets a COM client edit a record filter in a modal FilterWindow and receive the result in its own
 * wrapper object.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Database.FilterUi.Views;

namespace Dalladex.Database.FilterUi
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8A7B17BF-DCB8-4565-91B5-C0F5C8D2604E")]
    [ComVisible(true)]
    public class VbFilterUiConnector : IVbFilterUiConnector
    {
        //Show the dialog form and return the parent record filter
        public bool ShowRecordFilterDialog(ref VbRecordFilter vbFilter, VbDalladexColumnList vbColumnList, int cardSourceId,
            int userId, bool canUserModifyFilters, bool showSaveAndLoad, bool showQuickOptions, bool showFilterName, bool showDescription, string description)
        {
            try
            {
                // The window starts from the caller's filter and columns; the flags choose which
                // optional sections it shows.
                var myWindow = new FilterWindow(vbFilter.GetRecordFilter(), vbColumnList.GetList(), cardSourceId, userId, canUserModifyFilters, showSaveAndLoad, showQuickOptions, showFilterName, showDescription, description);
                myWindow.ShowDialog();
                // Cancelling leaves the caller's vbFilter untouched and returns false.
                if (myWindow.DialogResult == false)
                {
                    return false;
                }

                // The wrapper stores the DeepClone result rather than the window's own filter
                // object.
                vbFilter.SetRecordFilter(myWindow.GetRecordFilter().DeepClone());

                return true;
            }
            catch (Exception ex)
            {
                // An exception is reported and also returns false, so the caller cannot tell a
                // failure from a cancel.
                ex.HandleException();
                
                return false;
            }
        }
    }
}
