/*
 * Exposes add, update and delete of activity session items to COM clients. Each method builds an
 * ActivitySessionItemTable, runs one write method on it and reports true only when that method
 * returns a number above zero. Any exception goes to HandleException, which chooses between
 * rethrowing it and returning false.
 */
using SyneRa.Exceptions;
using Dalladex.VeldaVio.Models;
using System;
using System.Runtime.InteropServices;
using Dalladex.VeldaVio;

namespace Dalladex.VeldaVio.ActivitySessionItem
{
    /// <summary>
    /// Dual lets COM clients call through either late-bound dispatch or the vtable; the fixed Guid
    /// is the identity registered clients bind to.
    /// </summary>
    [ComVisible(true)]
    [Guid("482D4E01-262F-49CD-816C-87C5F49C4043")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IVeldaVioActivitySessionItem
    {
        bool Add(Vb6ActivitySessionItem activitySessionItem);

        bool Update(Vb6ActivitySessionItem vb6ActivitySessionItem);

        bool Delete(int activitySessionItemId);
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only IVeldaVioActivitySessionItem and not the class's
    /// own members.
    /// </summary>
    [ComVisible(true)]
    [Guid("C119ABDE-E7DD-4559-8144-E7E2C552D6E3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VeldaVioActivitySessionItem : IVeldaVioActivitySessionItem
    {
        public bool Add(Vb6ActivitySessionItem activitySessionItem)
        {
            try
            {
                // A result of zero or below gives false, just as a handled exception does, so
                // callers cannot tell the two apart.
                return new ActivitySessionItemTable(activitySessionItem).AddToVeldaVio() > 0;
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace when HandleException returns true.
                if (ex.HandleException()) throw;
                return false;
            }
        }

        public bool Update(Vb6ActivitySessionItem vb6ActivitySessionItem)
        {
            try
            {
                return new ActivitySessionItemTable(vb6ActivitySessionItem).UpdateOnVeldaVio() > 0;
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
                return false;
            }
        }

        public bool Delete(int activitySessionItemId)
        {
            try
            {
                // Only Id is set here; every other property keeps its default value.
                var activitySessionItem = new ActivitySessionItemTable
                {
                    Id = activitySessionItemId
                };
                return activitySessionItem.DeleteFromVeldaVio() > 0;
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
                return false;
            }
        }
    }
}
