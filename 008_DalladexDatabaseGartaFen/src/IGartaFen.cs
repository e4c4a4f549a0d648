/*
 * Declares the dual COM interface that GartaFen implements, so COM clients can reach ShowUi and
 * the three string properties either through IDispatch or through the vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.Database.GartaFen
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("52C0F06E-934B-47BA-B3A0-31DA3041E8A3")]
    [ComVisible(true)]
    public interface IGartaFen
    {
        #region Methods
        String DestinationServerName { get; set; }
        String UserId { get; set; }
        String Password { get; set; }
        bool ShowUi(object vbArgs);
        #endregion
    }
}
