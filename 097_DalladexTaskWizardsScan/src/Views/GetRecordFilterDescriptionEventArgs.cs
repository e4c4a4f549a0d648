using System;
using System.Runtime.InteropServices;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Define the get record filter description event arguments.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("F2C2C6E3-AAD3-45F9-B593-20E78D3019A0")]
    public class GetRecordFilterDescriptionEventArgs : EventArgs, IGetRecordFilterDescriptionEventArgs
    {
        #region IGetRecordFilterDescriptionEventArgs Members

        /// <summary>
        /// Defines the search filter string
        /// </summary>
        public string SearchFilterString { get; set; }

        #endregion
    }
}
