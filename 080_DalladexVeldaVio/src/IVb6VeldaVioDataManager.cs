/*
 * Declares the dual COM interface that VB6 clients use to insert, update and delete mapped table
 * records, and to read visits and NDA-signing status.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;
using Dalladex.VeldaVio.Models;

namespace Dalladex.VeldaVio
{
    /// <summary>
    /// A dual interface lets clients call either through IDispatch late binding or through the
    /// vtable.
    /// </summary>
    [ComVisible(true)]
    [Guid("12B1BA94-A39F-479F-82FB-D9B9F810E464")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IVb6VeldaVioDataManager
    {
        bool Insert(Database.IVb6MapsToTable vb6MapsToTable);
        bool Update(Database.IVb6MapsToTable vb6MapsToTable);
        bool Delete(Database.IVb6MapsToTable vb6MapsToTable, VbStringList matchColumnNames);
        Vb6Visit GetVisit(int id);
        Vb6Visit GetVisitFromPreRegCode(string preRegCode);
        void SetNdaSignedOnDate(int logPersonId);
        bool DoesNdaNeedToBeSigned(int cardSourceId, string cardholderId, bool signNdaOnceAYear, bool isRepeatVisitor);
    }
}
