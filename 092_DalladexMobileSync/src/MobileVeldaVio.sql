-- The handheld's database (mobile-veldavio.sqlite, SQLite) as its app installs it in its program folder: the tables
-- that the sync writes (card sources, filters) and reads back (log entries, manual updates), with the column names of
-- 083's *Table classes. The customer records go to a database of their own per card source (mobile-customer-<id>.sqlite).
CREATE TABLE IF NOT EXISTS resCardSource (
    ID INTEGER PRIMARY KEY,
    Name TEXT, Contents BLOB, Document BLOB, Visibility TEXT, LastModified DATETIME
);
CREATE TABLE IF NOT EXISTS resFilter (
    Id INTEGER PRIMARY KEY,
    CardSourceId INTEGER, Name TEXT, FilterData TEXT
);
CREATE TABLE IF NOT EXISTS logPerson (
    ID INTEGER PRIMARY KEY,
    ActionID INTEGER, ResultID INTEGER, DateOfEvent DATETIME, UserID INTEGER, LocationID INTEGER, CardSourceID INTEGER,
    CardHolderID TEXT,
    HostBorrowerID TEXT,
    HostBorrowerLookupField1 TEXT, HostBorrowerLookupField2 TEXT, HostBorrowerLookupField3 TEXT, HostBorrowerLookupField4 TEXT,
    HostBorrowerReportField1 TEXT, HostBorrowerReportField2 TEXT, HostBorrowerReportField3 TEXT, HostBorrowerReportField4 TEXT,
    HostBorrowerReportField5 TEXT, HostBorrowerReportField6 TEXT, HostBorrowerReportField7 TEXT, HostBorrowerReportField8 TEXT,
    LookupField1 TEXT, LookupField2 TEXT, LookupField3 TEXT, LookupField4 TEXT,
    ReportField1 TEXT, ReportField2 TEXT, ReportField3 TEXT, ReportField4 TEXT,
    ReportField5 TEXT, ReportField6 TEXT, ReportField7 TEXT, ReportField8 TEXT,
    Comments TEXT, FlagID INTEGER, SessionName TEXT, VisitId INTEGER, NdaSignedOn DATETIME
);
CREATE TABLE IF NOT EXISTS ActivitySessionSyncItem (
    Id INTEGER PRIMARY KEY,
    CardSourceId INTEGER, ItemPrimaryKey TEXT, ItemId TEXT,
    ManualUpdateField1 TEXT, ManualUpdateField2 TEXT, ManualUpdateField3 TEXT, ManualUpdateField4 TEXT,
    ScanDateTime DATETIME
);
