/*
 * Identifies the fixed administration tables (access control, logs, locks, product configuration
 * and resources) by exact, case-sensitive name, so callers can tell them apart from ordinary data
 * tables. The names are held as private constants, and one switch checks them.
 */
using System;

namespace Dalladex.Database
{
    static class VeldaVioTableTypeUtils
    {
        // admAcc: Dalladex Administration Access Control tables
        const string AdmAccTblAccFunctionalGroup = "accFunctionalGroup";
        const string AdmAccTblAccFunctionalGroupMembership = "accFunctionalGroupMembership";
        const string AdmAccTblAccUser = "accUser";
        const string AdmAccTblDefAction = "defAction";
        
        // admLog, Dalladex administration transaction tables
        const string AdmLogTblDefResult = "defResult";

        // admTbl, Dalladex administration support tables
        const string AdmTblDataLock = "dataLock";

        // admLog, Dalladex administration transaction tables
        const string AdmLogTblAttendance = "logAttendance";
        const string AdmLogTblLogPerson = "logPerson";

        // admPrd, Dalladex administration product configuration tables
        const string AdmPrdTblPrdBlock = "prdBlock";
        const string AdmPrdTblServerConfiguration = "prdServerConfiguration";
        const string AdmPrdTblServerProperties = "serverProperties";
        const string AdmPrdTblWorkstationProfiles = "prdWorkstationProfiles";

        // admres, Dalladex administration resource tables
        const string AdmResTblResCardSource = "resCardSource";
        const string AdmResTblFilter = "resFilter";
        const string AdmResTblResLocation = "resLocation";
        const string AdmResTblReportDefinition = "resReportDefinition";

        /// <summary>
        /// Returns true only for one of the sixteen listed names written exactly as stored. For
        /// example, "accUser" matches but "AccUser" and " accUser" do not, because Trim is used
        /// only to reject blank input. A null name throws when Trim is called.
        /// </summary>
        public static bool IsVeldaVioTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            switch (tableName)
            {
                case AdmAccTblAccFunctionalGroup:
                case AdmAccTblAccFunctionalGroupMembership:
                case AdmAccTblAccUser:
                case AdmAccTblDefAction:
                case AdmLogTblDefResult:
                case AdmTblDataLock:
                case AdmLogTblAttendance:
                case AdmLogTblLogPerson:
                case AdmPrdTblPrdBlock:
                case AdmPrdTblServerConfiguration:
                case AdmPrdTblServerProperties:
                case AdmPrdTblWorkstationProfiles:
                case AdmResTblResCardSource:
                case AdmResTblFilter:
                case AdmResTblResLocation:
                case AdmResTblReportDefinition:
                    return true;

            }
            return false;
        }
    }
}
