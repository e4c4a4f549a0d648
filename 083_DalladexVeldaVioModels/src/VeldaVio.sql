-- Visitor-server (VeldaVio) tables, with the table and column names of the *Table classes beside this file.
-- MySQL / MariaDB. ActivitySessionSyncItem is not here: it lives in the handheld's SQLite file.
CREATE TABLE IF NOT EXISTS accUser (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    FullName VARCHAR(255), UserName VARCHAR(255), IsBuiltIn BOOLEAN, ExternalUserName VARCHAR(255),
    Content LONGBLOB, UserPreferences LONGTEXT
);
CREATE TABLE IF NOT EXISTS dataLock (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    TableName VARCHAR(255), RowID INT, UserID INT, HardwareID VARCHAR(255), WorkstationName VARCHAR(255)
);
CREATE TABLE IF NOT EXISTS defAction (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Action VARCHAR(255)
);
CREATE TABLE IF NOT EXISTS defResult (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Result VARCHAR(255)
);
CREATE TABLE IF NOT EXISTS prdServerConfiguration (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Configuration LONGBLOB
);
CREATE TABLE IF NOT EXISTS resCardSource (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255), Contents LONGBLOB, Document LONGBLOB, Visibility LONGTEXT, LastModified DATETIME
);
CREATE TABLE IF NOT EXISTS resFilter (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    CardSourceId INT, Name VARCHAR(255), FilterData LONGTEXT
);
CREATE TABLE IF NOT EXISTS resLocation (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255), Description LONGTEXT, Content LONGBLOB
);
CREATE TABLE IF NOT EXISTS logPerson (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    ActionID INT, ResultID INT, DateOfEvent DATETIME, UserID INT, LocationID INT, CardSourceID INT,
    CardHolderID VARCHAR(255),
    HostBorrowerID VARCHAR(255),
    HostBorrowerLookupField1 VARCHAR(255), HostBorrowerLookupField2 VARCHAR(255),
    HostBorrowerLookupField3 VARCHAR(255), HostBorrowerLookupField4 VARCHAR(255),
    HostBorrowerReportField1 VARCHAR(255), HostBorrowerReportField2 VARCHAR(255),
    HostBorrowerReportField3 VARCHAR(255), HostBorrowerReportField4 VARCHAR(255),
    HostBorrowerReportField5 VARCHAR(255), HostBorrowerReportField6 VARCHAR(255),
    HostBorrowerReportField7 VARCHAR(255), HostBorrowerReportField8 VARCHAR(255),
    LookupField1 VARCHAR(255), LookupField2 VARCHAR(255), LookupField3 VARCHAR(255), LookupField4 VARCHAR(255),
    ReportField1 VARCHAR(255), ReportField2 VARCHAR(255), ReportField3 VARCHAR(255), ReportField4 VARCHAR(255),
    ReportField5 VARCHAR(255), ReportField6 VARCHAR(255), ReportField7 VARCHAR(255), ReportField8 VARCHAR(255),
    Comments LONGTEXT, FlagID INT, SessionName VARCHAR(255), VisitId INT, NdaSignedOn DATETIME
);
CREATE TABLE IF NOT EXISTS logAttendance (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    DateIn DATETIME, DateOut DATETIME, CardSourceID INT, CardHolderID VARCHAR(255),
    LookupField1 VARCHAR(255), LookupField2 VARCHAR(255), LookupField3 VARCHAR(255), LookupField4 VARCHAR(255),
    ReportField1 VARCHAR(255), ReportField2 VARCHAR(255), ReportField3 VARCHAR(255), ReportField4 VARCHAR(255),
    ReportField5 VARCHAR(255), ReportField6 VARCHAR(255), ReportField7 VARCHAR(255), ReportField8 VARCHAR(255),
    HoursWorked DOUBLE
);
CREATE TABLE IF NOT EXISTS Visit (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    LocationId INT, CardSourceId INT,
    VisitorPrimaryKey VARCHAR(255),
    VisitorLookupField1 VARCHAR(255), VisitorLookupField2 VARCHAR(255),
    VisitorLookupField3 VARCHAR(255), VisitorLookupField4 VARCHAR(255),
    VisitorReportField1 VARCHAR(255), VisitorReportField2 VARCHAR(255), VisitorReportField3 VARCHAR(255),
    VisitorReportField4 VARCHAR(255), VisitorReportField5 VARCHAR(255), VisitorReportField6 VARCHAR(255),
    VisitorReportField7 VARCHAR(255), VisitorReportField8 VARCHAR(255),
    HostPrimaryKey VARCHAR(255),
    HostLookupField1 VARCHAR(255), HostLookupField2 VARCHAR(255), HostLookupField3 VARCHAR(255), HostLookupField4 VARCHAR(255),
    HostReportField1 VARCHAR(255), HostReportField2 VARCHAR(255), HostReportField3 VARCHAR(255), HostReportField4 VARCHAR(255),
    HostReportField5 VARCHAR(255), HostReportField6 VARCHAR(255), HostReportField7 VARCHAR(255), HostReportField8 VARCHAR(255),
    ArrivalDate DATETIME, DepartureDate DATETIME, Notes LONGTEXT, ArrivalStatus INT,
    ActualArrivalDate DATETIME, ActualDepartureDate DATETIME, GroupId VARCHAR(255), PreRegCode VARCHAR(255)
);
CREATE TABLE IF NOT EXISTS Borrow (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    LocationId INT, CardSourceId INT,
    AssetPrimaryKey VARCHAR(255), AssetBarcode VARCHAR(255),
    AssetLookupField1 VARCHAR(255), AssetLookupField2 VARCHAR(255), AssetLookupField3 VARCHAR(255), AssetLookupField4 VARCHAR(255),
    BorrowerPrimaryKey VARCHAR(255),
    BorrowerLookupField1 VARCHAR(255), BorrowerLookupField2 VARCHAR(255),
    BorrowerLookupField3 VARCHAR(255), BorrowerLookupField4 VARCHAR(255),
    BorrowerReportField1 VARCHAR(255), BorrowerReportField2 VARCHAR(255), BorrowerReportField3 VARCHAR(255),
    BorrowerReportField4 VARCHAR(255), BorrowerReportField5 VARCHAR(255), BorrowerReportField6 VARCHAR(255),
    BorrowerReportField7 VARCHAR(255), BorrowerReportField8 VARCHAR(255),
    BorrowDate DATETIME, ExpectedReturnDate DATETIME, ReturnDate DATETIME
);
CREATE TABLE IF NOT EXISTS ActivitySessionItem (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    SessionName VARCHAR(255), CardSourceId INT, ItemPrimaryKey VARCHAR(255), ItemId VARCHAR(255),
    LookupField1 VARCHAR(255), LookupField2 VARCHAR(255), LookupField3 VARCHAR(255), LookupField4 VARCHAR(255),
    ReportField1 VARCHAR(255), ReportField2 VARCHAR(255), ReportField3 VARCHAR(255), ReportField4 VARCHAR(255),
    ReportField5 VARCHAR(255), ReportField6 VARCHAR(255), ReportField7 VARCHAR(255), ReportField8 VARCHAR(255),
    ManualUpdateField1 VARCHAR(255), ManualUpdateField2 VARCHAR(255),
    ManualUpdateField3 VARCHAR(255), ManualUpdateField4 VARCHAR(255),
    ManualUpdateField1OriginalValue VARCHAR(255), ManualUpdateField2OriginalValue VARCHAR(255),
    ManualUpdateField3OriginalValue VARCHAR(255), ManualUpdateField4OriginalValue VARCHAR(255),
    IsUpdated BOOLEAN, ScanDateTime DATETIME, StatusId INT
);
