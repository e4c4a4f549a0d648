/*
 * COM-visible interface through which VB6 or script callers drive a record lookup connector: save
 * and reload its settings as XML, clone another connector, check or edit its configuration, and
 * read the lookup database's connection details, columns, LDAP field list and single column
 * values.
 */
using SyneRa;
using Dalladex.RecordLookup.Settings;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup.Vb6Connectors
{
    /// <summary>
    /// Declared dual, so clients may bind early through the vtable or late by name through
    /// IDispatch; the order of the members fixes the vtable slots that early-bound clients use.
    /// </summary>
    [ComVisible(true)]
    [Guid("36002A37-784F-4F11-8F15-DF4CA7A15E4A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRecordLookupVb6Connector
    {
        string SaveTag();
        void ReadXml(string xml);
        string WriteXml();
        void Clone(RecordLookupVb6Connector recordLookupVb6Connector);
        bool IsRecordLookupConfigured();
        bool ShowConfigurationForm();
        bool IsRecordLookupConfiguredForDatabase();
        int GetDatabaseType();
        string GetDatabaseConnectionString();
        string GetLinkedTable();
        string GetUserName();
        string GetPassword();
        VbRecordLookupLogFields GetLookupLogFields();
        VbStringList GetDatabaseColumns();
        TokenValueDictionary GetLdapFieldList();
        string GetColumnValueFromLookupDatabase(int lookupTableId, string fieldName, RecordLookupSettings.UsageOptions usageOption);
    }
}
