/*
 * Decides the outcome of an import by waiting for the .results file that appears beside the import
 * file and reading its ImportResult counters. The result code is set to UnknownError first and
 * becomes Success only at the very end. Errors at any stage, such as no results file, an
 * unexpected schema, a rejected record, or nothing changed, leave it failed with a message. When
 * cleanup is requested, the import file and its three reply files are deleted before the counters
 * are examined.
 */
using System;
using System.IO;
using System.Xml;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.ShiCCure9000
{
    public static class GetResponse
    {
        /// <summary>
        /// The values are tested in declaration order, and the first whose
        /// "NoOfRecords&lt;name&gt;" element reads exactly "1" is taken.
        /// </summary>
        public enum EResult
        {
            Tbd,
            Deleted,
            Imported,
            Rejected,
            Updated,
        }

        /// <summary>
        /// Parse the response file, updating the command object.
        /// </summary>
        /// <param name="importFileName">Import filename.</param>
        /// <param name="commandResult">Current command information</param>
        /// <param name="isCleanup">Whether the import, error, results and completed files are removed.</param>
        public static void Parse(string importFileName, CommandResult commandResult, bool isCleanup)
        {
            // Downgrading first means every early return leaves a failure code unless the last
            // line is reached.
            if (commandResult.ResultCode == AcsCommandResultCodes.Success)
                commandResult.ResultCode = AcsCommandResultCodes.UnknownError;

            var errorFileName = importFileName + @".error";
            var resultsFileName = importFileName + @".results";
            var completedFileName = importFileName + @".completed";
            XmlNode resultsNode = null;

            // When Utilities.WaitForFile reports failure, the result is ConnectionTimeout rather
            // than UnknownError.
            if (!Utilities.WaitForFile(resultsFileName, 10000, 100))
            {
                commandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
                commandResult.ErrorMessage = @".results file missing or locked";
            }
            else
            {
                var xdoc = XmlUtilities.LoadXmlFile(resultsFileName);
                // An unloadable file or a missing ImportResult element keeps UnknownError and sets
                // a message that stops processing below.
                if ((xdoc == null) ||
                    ((resultsNode = xdoc.SelectSingleNode(@"/CrossFire/SoftwareHouse.CrossFire.Common.Objects.ImportResult")) == null))
                {
                    commandResult.ErrorMessage = @".results file missing, locked or has unexpected XML schema";
                }
            }

            // remove the temp files, if they exist
            if (isCleanup)
            {
                // Cleanup runs before the outcome is checked, so the files are removed after
                // failures as well.
                if (File.Exists(importFileName))
                    File.Delete(importFileName);
                if (File.Exists(errorFileName))
                    File.Delete(errorFileName);
                if (File.Exists(resultsFileName))
                    File.Delete(resultsFileName);
                if (File.Exists(completedFileName))
                    File.Delete(completedFileName);
            }

            // Any message at this point, whether set above or present on entry, ends the call with
            // the failure code already set.
            if (!string.IsNullOrEmpty(commandResult.ErrorMessage))
                return;

            var result = EResult.Tbd;
            try
            {
                if (resultsNode != null)
                {
                    // An ErrorLogFile entry only fills the message; processing continues, so an
                    // Imported record can still end as Success with this text attached.
                    var node = resultsNode.SelectSingleNode(@"ErrorLogFile");
                    if (node != null)
                        commandResult.ErrorMessage = node.InnerText;
                }

                if (!string.IsNullOrEmpty(commandResult.ErrorMessage))
                    commandResult.ErrorMessage = @"See C-CURE ImportLogs error log file: " + commandResult.ErrorMessage;

                // Example: NoOfRecordsTbd and NoOfRecordsDeleted are absent (treated as "0") and
                // NoOfRecordsImported is "1", so the result is Imported; a count of "2" would
                // match nothing.
                foreach (EResult value in Enum.GetValues(typeof(EResult)))
                {
                    var id = @"NoOfRecords" + value.ToString();
                    if (resultsNode != null)
                    {
                        var node = resultsNode.SelectSingleNode(id);
                        if ((node == null ? @"0" : node.InnerText) != @"1")
                            continue;
                    }
                    result = value;
                    break;
                }
            }
            catch (Exception ex)
            {
                // Marked exceptions are rethrown; others only set the message, and the result
                // stays at whatever was found before the error.
                if (ex.HandleException())
                    throw;
                commandResult.ErrorMessage = ex.Message;
            }

            if (result == EResult.Rejected)
                return;     // file exists and has errors

            // Tbd here means no counter read "1", so the command fails with an explanatory
            // message.
            if (result == EResult.Tbd)
            {
                commandResult.ErrorMessage = commandResult.Command + @" operation skipped: no record added, modified or deleted";
                return;
            }

            // A delete that reports Imported or Updated still ends as Success, but carries this
            // message.
            if ((commandResult.Command == AcsCommands.DeleteVisitor) && (result != EResult.Deleted))
                commandResult.ErrorMessage = @"Requested delete visitor operation did not complete as expected";

            commandResult.ResultCode = AcsCommandResultCodes.Success;
        }
    }
}
