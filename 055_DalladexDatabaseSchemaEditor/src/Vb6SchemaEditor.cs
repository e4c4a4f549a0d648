/*
 * Exposes two COM-callable entry points. Each parses the session XML string into connection info,
 * swaps in the linked Dalladex group tables connection when IsVeldaVio is set, and opens a modal
 * WPF window with that connection. It returns what the window reports about changes once the
 * dialog closes. If the window fails to initialize or anything throws, the method returns false,
 * with exceptions first passed to HandleException.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.SchemaEditor.Views;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.Database.SchemaEditor
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach these methods only through the ISchemaEditor
    /// interface. The fixed ProgId and Guid identify the class to COM.
    /// </summary>
    [ComVisible(true)]
    [ProgId("Dalladex.Database.SchemaEditor.SchemaEditor")]
    [GuidAttribute("7FCBDEDD-D292-4A0A-BBCA-61EAF754CAFC")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6SchemaEditor : ISchemaEditor
    {
        public bool ShowSchema(string jdoSessionXml, string selectedTable)
        {
            try
            {
                var connectionInfo = ConnectionInfoUtilities.ParseJdoSessionXml(jdoSessionXml);
                // The parsed info is replaced as a whole, so nothing read from the XML reaches the
                // window in this case.
                if (connectionInfo.IsVeldaVio)
                {
                    connectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
                }
                var databaseSchemaWindow = new DatabaseSchemaWindow();
                // A failed Initialize returns before ShowDialog, so the window is never displayed.
                if (!databaseSchemaWindow.Initialize(connectionInfo, selectedTable))
                {
                    return false;
                }
                databaseSchemaWindow.ShowDialog();
                // This is read after ShowDialog returns, so it reflects everything done while the
                // dialog was open.
                return databaseSchemaWindow.TableListChanged();
            }
            catch (Exception exception)
            {
                exception.HandleException();
                // False means both failure and no change, so callers cannot tell the two apart.
                return false;
            }
        }

        public bool ShowModifyTableDialog(string jdoSessionXml, string selectedTable)
        {
            try
            {
                var connectionInfo = ConnectionInfoUtilities.ParseJdoSessionXml(jdoSessionXml);
                if (connectionInfo.IsVeldaVio)
                {
                    connectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
                }
                var tableColumnsWindow = new TableColumnsWindow();
                if (!tableColumnsWindow.Initialize(connectionInfo, selectedTable))
                {
                    return false;
                }
                tableColumnsWindow.ShowDialog();
                return tableColumnsWindow.TableChanged();
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return false;
            }
        }
    }
}
