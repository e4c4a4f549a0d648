/*
 * Waits for the .results file that C-CURE produces beside an import file, reads its ImportResult
 * node, optionally deletes the import file and its companion files, and then sets the
 * CommandResult code and error message. A Success code is first lowered to UnknownError, so every
 * early return leaves a failure code. Success is set again only at the end, once a record count of
 * exactly "1" is found for an outcome other than Rejected.
 */
using System;

namespace Dalladex.ShiCCureConnector
{
    public static class GetResponse
    {
        public enum EResult {TBD, Deleted, Imported, Rejected, Updated}

        public static void Parse(String sImportFile, AccessConnector.Base.CommandResult commandResult, bool bCleanupFiles)
        {
            if (commandResult.ResultCode == AccessConnector.Base.CommandResultCodes.Success)
            {
                commandResult.ResultCode = AccessConnector.Base.CommandResultCodes.UnknownError;
            }

            // Get filenames of expected output (failure cases)
            var sErrorFile = sImportFile + ".error"; // Missing if import file contains no data records (so nothing to ingest)
            // The three companion names are the import path plus a suffix, for example
            // "Import-<guid>.xml.results".
            var sResultsFile = sImportFile + ".results"; // Missing if processing of import file fails in any way
            var sCompletedFile = sImportFile + ".completed"; // Missing on success since it is renamed by processing .results file

            const string sImportResultNode = "/CrossFire/SoftwareHouse.CrossFire.Common.Objects.ImportResult";
            System.Xml.XmlNode resultsNode = null;

            // When WaitForFile reports false, ConnectorNotReady is set and the node is never read.
            if (!AccessConnector.Base.Utilities.WaitForFile(sResultsFile, 10000, 100))
            {
                commandResult.ResultCode = AccessConnector.Base.CommandResultCodes.ConnectorNotReady;
                commandResult.ErrorMessage = ".results file missing or locked";
            }
            else
            {
                System.Xml.XmlDocument resultsDoc = null;
                if ((resultsDoc = AccessConnector.Base.Utilities.LoadXmlFile(sResultsFile)) == null 
                    || ((resultsNode = resultsDoc.SelectSingleNode(sImportResultNode)) == null))
                {
                    commandResult.ErrorMessage = ".results file missing, locked or has unexpected XML schema";
                }
            }

            // Cleanup runs before the result is read. The results XML is already loaded in memory,
            // so deleting the files does not affect parsing.
            if (bCleanupFiles)
            {
                // If processing went smoothly, XSI_ImportResult renames .results file to .completed during upsert activity
                if (System.IO.File.Exists(sImportFile))
                    System.IO.File.Delete(sImportFile);

                if (System.IO.File.Exists(sErrorFile))
                    System.IO.File.Delete(sErrorFile);

                if (System.IO.File.Exists(sResultsFile))
                    System.IO.File.Delete(sResultsFile);

                if (System.IO.File.Exists(sCompletedFile))
                    System.IO.File.Delete(sCompletedFile);
            }

            // Any message set above means resultsNode may be null, so parsing stops here.
            if (!String.IsNullOrEmpty(commandResult.ErrorMessage))
                return; // no information available to ascertain results; errors logged locally

            EResult eResult = EResult.TBD;
            try
            {
                // A missing ErrorLogFile element throws here. The catch stores the exception
                // message, but eResult stays TBD, so that message is overwritten below.
                commandResult.ErrorMessage = resultsNode.SelectSingleNode("ErrorLogFile").InnerText;
                if (!String.IsNullOrEmpty(commandResult.ErrorMessage))
                {
                    commandResult.ErrorMessage =
                        "See C-CURE ImportLogs error log file: " + commandResult.ErrorMessage;
                }

                bool bImportResult;
                // Enum.GetValues yields TBD, Deleted, Imported, Rejected, Updated in that order,
                // and the first NoOfRecords<name> equal to "1" wins. For example,
                // NoOfRecordsImported=1 gives Imported. A count of "2", or a missing node (treated
                // as "0"), does not match.
                foreach (var eEnum in Enum.GetValues(typeof(EResult)))
                {
                    String sField = "NoOfRecords" + eEnum;
                    var fieldNode = resultsNode.SelectSingleNode(sField);
                    bImportResult = (fieldNode == null ? "0" : fieldNode.InnerText) == "1";
                    if (!bImportResult)
                        continue;

                    eResult = (EResult) eEnum;
                    break;
                }
            }
            catch (Exception ex)
            {
                commandResult.ErrorMessage = ex.Message;
            }

            // A rejected import keeps its failure code.
            if (eResult == EResult.Rejected)
                return; // commandResult.ErrorMessage contains error log path

            if (eResult == EResult.TBD)
            {
                commandResult.ErrorMessage = commandResult.Command + " operation skipped: no record added, modified or deleted";
                return;
            }

            // On a delete that reports another outcome, this message is recorded, while the result
            // code below still becomes Success.
            if ((commandResult.Command == AccessConnector.Base.AcsCommands.Delete) && (eResult != EResult.Deleted))
            {
                commandResult.ErrorMessage = "Requested delete visitor operation did not complete as expected";
            }

            commandResult.ResultCode = AccessConnector.Base.CommandResultCodes.Success;
            return;
        }
    }
}
