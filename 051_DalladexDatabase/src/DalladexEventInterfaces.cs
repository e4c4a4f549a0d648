/*
 * Declares delegate types for table, column and VeldaVio connection-settings events, each taking
 * one argument object.
 */
namespace Dalladex.Database
{

    public delegate void GetTablesEventHandler(TablesEventArgs e);
    public delegate void GetColumnsEventHandler(ColumnsEventArgs e);
    public delegate void GetVeldaVioConnectionSettingsEventHandler(GetVeldaVioConnectionSettingsEventArgs e);

}
