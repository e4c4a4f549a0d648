/*
 * Turns one visitor command into a text import script and drops it as a numbered file into the
 * configured import folder. ExecuteCommand dispatches on the command, and each handler asks a
 * Get...Script method for the whole script. That method writes an identifying header line and then
 * table blocks from the Build...Table helpers. WriteImportScript stages the text beside the
 * assembly and moves it under the name GenerateImportFilePath picks. Outcomes are written into
 * DriverManager.Instance.CommandResult, so the manager must have reset that result and loaded
 * Settings first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalladex.AccessControl.Base;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.AccessControl.Dsx
{
    /// <summary>
    /// Holds no state of its own; every result goes to the shared DriverManager instance.
    /// </summary>
    class Driver
    {
        public void ExecuteCommand(DsxFieldMappings dataToTransfer, AcsCommands command)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Returning here leaves the result as the caller's reset left it. Commands
                    // outside the five handled cases fall through the switch the same way.
                    if (dataToTransfer == null || command == AcsCommands.Unknown)
                        return;

                    DalladexFileLogger.Instance().Write("ExecuteCommand::Command: " + command, MessageType.Info);
                    switch (command)
                    {
                        case AcsCommands.AddVisitor:
                            AddVisitor(dataToTransfer);
                            break;
                        case AcsCommands.DeactivateVisitor:
                            DeactivateVisitor(dataToTransfer);
                            break;
                        case AcsCommands.DeleteVisitor:
                            DeleteVisitor(dataToTransfer);
                            break;
                        case AcsCommands.ModifyVisitor:
                            ModifyVisitor(dataToTransfer);
                            break;
                        case AcsCommands.GetBadgeIdColumnName:
                            GetBadgeIdColumnName();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // An exception escaping a handler is rethrown only when HandleException
                    // returns true. Otherwise it is absorbed and the result keeps what the handler
                    // had set before failing.
                    if (ex.HandleException())
                        throw;
                }
            }
        }

        /// <summary>
        /// Answers with the name of the record column mapped to the card code, carried in
        /// ResultText rather than in a column update.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                var fieldMappings = DriverManager.Instance.Settings.FieldMappings;

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = fieldMappings.CardCode;
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;

                // Reached only when HandleException returns false, reporting UnknownError with no
                // column name.
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = String.Empty;
            }
        }

        /// <summary>
        /// Adds a cardholder with a card. On success the card code goes into the badge column
        /// update. An empty code or a failed write instead reports InvalidBadgeId with the badge
        /// column blanked.
        /// </summary>
        private void AddVisitor(DsxFieldMappings dataToTransfer)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                if (string.IsNullOrEmpty(dataToTransfer.CardCode))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                    // Clearing first leaves the blank badge column as the single update reported
                    // for this command.
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, "");
                    return;
                }
                string script = GetAddVisitorScript(dataToTransfer);

                // GetAddVisitorScript returns null when location, UDF number or unique id is
                // empty, which also lands here because WriteImportScript rejects empty text.
                // InvalidBadgeId then replaces any UnknownError the write set.
                if (!WriteImportScript(script, DriverManager.Instance.Settings.ImportFileFolder))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, "");
                    return;
                }
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, dataToTransfer.CardCode);
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// Removes only the card: its script deletes the Cards entry and writes no names or UDF
        /// block. When the script cannot be built or written, the method returns without setting
        /// Success or a column update.
        /// </summary>
        private void DeactivateVisitor(DsxFieldMappings dataToTransfer)
        {
            try
            {
                DalladexFileLogger.Instance().Write("DeactivateVisitor : Start", MessageType.Debug);
                string script = GetDeactivateVisitorScript(dataToTransfer);
                if (!WriteImportScript(script, DriverManager.Instance.Settings.ImportFileFolder))
                    return;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, "");
                return;
            }
            catch (Exception exception)
            {
                // The return value of HandleException is ignored, so no exception leaves this
                // method, and the finally block still logs the end.
                exception.HandleException();
            }
            finally
            {
                DalladexFileLogger.Instance().Write("DeactivateVisitor : End", MessageType.Debug);
            }

        }

        /// <summary>
        /// Rewrites names, UDF, optional image and card data with the same script layout as
        /// AddVisitor and reports the same results.
        /// </summary>
        private void ModifyVisitor(DsxFieldMappings dataToTransfer)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                // An empty card code on modify means the card was taken away. When DeleteOnDeactivate
                // is set, the whole cardholder is removed; otherwise no script is built, as the card
                // cannot be named without its code, and the command ends with InvalidBadgeId.
                if (String.IsNullOrEmpty(dataToTransfer.CardCode) && DriverManager.Instance.Settings.AdvancedOptions.DeleteOnDeactivate)
                {
                    DeleteVisitor(dataToTransfer);
                    return;
                }
                string script = GetModifyVisitorScript(dataToTransfer);
                if (!WriteImportScript(script, DriverManager.Instance.Settings.ImportFileFolder))
                {
                    DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                    DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, "");
                    return;
                }
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, dataToTransfer.CardCode);
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
        }

        /// <summary>
        /// Deletes the cardholder through its Names block. The script needs only location, UDF
        /// number and unique id, not the card code.
        /// </summary>
        private void DeleteVisitor(DsxFieldMappings dsxFieldMappings)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var script = GetDeleteVisitorScript(dsxFieldMappings);
                if (!WriteImportScript(script, DriverManager.Instance.Settings.ImportFileFolder))
                    return;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                // Success and the cleared badge column are reported only once the script file is
                // in the import folder.
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.CardCode, "");
            }
        }

        /// <summary>
        /// Sets the result code and logs a warning under the caller's name. Frame 0 of a new
        /// StackTrace is this method and frame 1 is its caller, here WriteImportScript.
        /// </summary>
        private static void SetResultException(AcsCommandResultCodes resultCode, Exception exception)
        {
            var stackTrace = new StackTrace();
            var methodName = stackTrace.GetFrame(1).GetMethod().Name;

            DriverManager.Instance.CommandResult.ResultCode = resultCode;

            DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Warning);
            if (exception != null)
            {
                DalladexFileLogger.Instance().Write(methodName + " ", MessageType.Warning);
            }
        }

        #region String Manipulation

        /// <summary>
        /// Returns null unless card code, location, UDF number and unique id are all set, and that
        /// null makes WriteImportScript return false.
        /// </summary>
        private string GetAddVisitorScript(DsxFieldMappings dataToTransfer)
        {
            if(dataToTransfer == null)
                return null;

            if (String.IsNullOrEmpty(dataToTransfer.CardCode) ||
                String.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                String.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                String.IsNullOrEmpty(dataToTransfer.UniqueId))
            {
                return null;
            }
            // The header line selects the cardholder: location after L, UDF number after U, then
            // the wrapped unique id. For example, location 1, UDF 2 and id V100 give I L1 U2
            // ^V100^^^.
            var script = "I L" + dataToTransfer.DsxLocation + " U" + dataToTransfer.DsxUniqueIdUdf + " " + FormatDataValue(dataToTransfer.UniqueId) + Environment.NewLine;

            // Each builder ends its block with a line break and another is appended here, so
            // blocks are separated by a blank line. Names come first, then UDF, optional images
            // and cards.
            script += BuildNamesTable(dataToTransfer) + Environment.NewLine;

            script += BuildUdfTable(dataToTransfer) + Environment.NewLine;

            // The images block is written only when the record names an image path.
            if (!String.IsNullOrEmpty(dataToTransfer.ImageFilePath))
            {
                script += BuildImagesTable(dataToTransfer) + Environment.NewLine;
            }

            script += BuildCardsTable(dataToTransfer) + Environment.NewLine;

            return script;
        }

        /// <summary>
        /// Needs no card code, because the delete-mode cards block only names the card. An empty
        /// code is still written as the value ^^^^.
        /// </summary>
        private string GetDeactivateVisitorScript(DsxFieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
                return null;

            if (String.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                String.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                String.IsNullOrEmpty(dataToTransfer.UniqueId))
            {
                return null;
            }
            return "I L" + dataToTransfer.DsxLocation + " U" + dataToTransfer.DsxUniqueIdUdf + " " + FormatDataValue(dataToTransfer.UniqueId) + Environment.NewLine + BuildCardsTable(dataToTransfer, true) + Environment.NewLine;
        }

        /// <summary>
        /// Same checks and block order as GetAddVisitorScript.
        /// </summary>
        private string GetModifyVisitorScript(DsxFieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
                return null;

            if (String.IsNullOrEmpty(dataToTransfer.CardCode) ||
                String.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                String.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                String.IsNullOrEmpty(dataToTransfer.UniqueId))
            {
                return null;
            }
            var script = "I L" + dataToTransfer.DsxLocation + " U" + dataToTransfer.DsxUniqueIdUdf + " " + FormatDataValue(dataToTransfer.UniqueId) + Environment.NewLine + BuildNamesTable(dataToTransfer) + Environment.NewLine;

            script += BuildUdfTable(dataToTransfer) + Environment.NewLine;

            if (!String.IsNullOrEmpty(dataToTransfer.ImageFilePath))
            {
                script += BuildImagesTable(dataToTransfer) + Environment.NewLine;
            }

            script += BuildCardsTable(dataToTransfer) + Environment.NewLine;

            return script;
        }

        private string GetDeleteVisitorScript(DsxFieldMappings dataToTransfer)
        {
            if (dataToTransfer == null)
                return null;

            if (String.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                String.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                String.IsNullOrEmpty(dataToTransfer.UniqueId))
            {
                return null;
            }

            // Only a delete-mode Names block follows the header: first and last name lines then D,
            // with no company, visitor, UDF or card lines.
            return "I L" + dataToTransfer.DsxLocation + " U" + dataToTransfer.DsxUniqueIdUdf + " " + FormatDataValue(dataToTransfer.UniqueId) + Environment.NewLine + BuildNamesTable(dataToTransfer, true) + Environment.NewLine;
        }

        /// <summary>
        /// Wraps a value for a field line: null becomes empty, every caret is removed, and CR and
        /// LF each become a space so the value stays on one line. For example, Ann\r\nLee gives
        /// ^Ann  Lee^^^ with two spaces, and null gives ^^^^.
        /// </summary>
        private static string FormatDataValue(string value)
        {
            var text = (value ?? String.Empty)
                .Replace(Constants.DsxDataPrefix, String.Empty)
                .Replace("\r", " ")
                .Replace("\n", " ");
            return Constants.DsxDataPrefix + text + Constants.DsxDataSuffix;
        }

        /// <summary>
        /// Writes first and last names, then either D, or company, the visitor flag and W.
        /// IsVisitor true gives F Visitor ^1^^^.
        /// </summary>
        private static string BuildNamesTable(DsxFieldMappings dataToTransfer, bool deleteAcsData = false)
        {
            if (dataToTransfer == null)
                return null;

            var namesScript = Constants.DsxTableNames + Environment.NewLine +
                              Constants.DsxFieldFirstName + " " + FormatDataValue(dataToTransfer.FirstName) + Environment.NewLine +
                              Constants.DsxFieldLastName + " " + FormatDataValue(dataToTransfer.LastName) + Environment.NewLine;
            if (deleteAcsData)
            {
                namesScript += Constants.DsxTableCommandDelete + Environment.NewLine;
                return namesScript;
            }

            namesScript += Constants.DsxFieldCompany + " " + FormatDataValue(dataToTransfer.Company) + Environment.NewLine +
                           Constants.DsxFieldVisitor + " " + Constants.DsxDataPrefix + (dataToTransfer.IsVisitor ? "1" : "0") + Constants.DsxDataSuffix + Environment.NewLine +
                           Constants.DsxTableCommandWrite + Environment.NewLine;
            return namesScript;
        }

        /// <summary>
        /// Records the unique id in the configured UDF, writing the UDF number and the id text. The
        /// block ends with W, or with D in delete mode.
        /// </summary>
        private static string BuildUdfTable(DsxFieldMappings dataToTransfer, bool deleteAcsData = false)
        {
            if (dataToTransfer == null)
                return null;

            var udfScript = Constants.DsxTableUdf + Environment.NewLine +
                            Constants.DsxFieldUdfNum + " " + FormatDataValue(dataToTransfer.DsxUniqueIdUdf) + Environment.NewLine +
                            Constants.DsxfieldUdfText + " " + FormatDataValue(dataToTransfer.UniqueId) + Environment.NewLine;
            if (deleteAcsData)
            {
                udfScript += Constants.DsxTableCommandDelete + Environment.NewLine;
            }
            else
            {
                udfScript += Constants.DsxTableCommandWrite + Environment.NewLine;
            }
            return udfScript;
        }

        /// <summary>
        /// The card code line comes first in both modes, since delete needs only it. In write mode
        /// PIN, start and stop date, card number and access level follow, with dates passed as the
        /// record text.
        /// </summary>
        private static string BuildCardsTable(DsxFieldMappings dataToTransfer, bool deleteAcsData = false)
        {
            if (dataToTransfer == null)
                return null;

            var cardsScript = Constants.DsxTableCards + Environment.NewLine +
                              Constants.DsxFieldCardCode + " " + FormatDataValue(dataToTransfer.CardCode) + Environment.NewLine;
            if (deleteAcsData)
            {
                cardsScript += Constants.DsxTableCommandDelete + Environment.NewLine;
                return cardsScript;
            }

            cardsScript += Constants.DsxFieldPin + " " + FormatDataValue(dataToTransfer.Pin) + Environment.NewLine +
                           Constants.DsxFieldStartDate + " " + FormatDataValue(dataToTransfer.StartDate) + Environment.NewLine +
                           Constants.DsxFieldStopDate + " " + FormatDataValue(dataToTransfer.EndDate) + Environment.NewLine +
                           Constants.DsxFieldCardNum + " " + FormatDataValue(dataToTransfer.CardNumber) + Environment.NewLine +
                           Constants.DsxFieldAccessLevel + " " + Constants.DsxDataPrefix + dataToTransfer.DsxAccessLevel + Constants.DsxDataSuffix + Environment.NewLine +
                           Constants.DsxTableCommandWrite + Environment.NewLine;
            return cardsScript;
        }

        private string BuildImagesTable(DsxFieldMappings dataToTransfer, bool deleteAcsData = false)
        {
            if (dataToTransfer == null)
                return null;

            var imagesScript = Constants.DsxTableImages + Environment.NewLine +
                                Constants.DsxFieldImgType + " " + Constants.DsxDataPrefix + dataToTransfer.ImageType + Constants.DsxDataSuffix + Environment.NewLine;
            if (deleteAcsData)
            {
                imagesScript += Constants.DsxTableCommandDelete + Environment.NewLine;
                return imagesScript;
            }
            imagesScript += Constants.DsxFieldFileName + " " + FormatDataValue(dataToTransfer.ImageFilePath) + Environment.NewLine +
                            Constants.DsxTableCommandWrite + Environment.NewLine;
            return imagesScript;
        }

        /// <summary>
        /// Writes a string to the ImportFile.txt in the current
        /// application location. Then moves this file to the defined import file folder
        /// with an updated filename.
        /// </summary>
        /// <param name="importScriptText"></param>
        /// <param name="importFileFolder"></param>
        /// <returns>True if successful, False if not</returns>
        private bool WriteImportScript(string importScriptText, string importFileFolder)
        {
            // Builders return null when required fields are missing, and that null ends here as
            // false without any file being written.
            if (String.IsNullOrEmpty(importScriptText))
                return false;

            try
            {
                var currentExecutingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (String.IsNullOrEmpty(currentExecutingPath))
                {
                    return false;
                }

                // The script is first written in full to ImportFile.txt beside the assembly,
                // replacing any earlier one. Only then is it moved into the import folder under
                // its ^Imp name.
                var tempImportFile = currentExecutingPath + "\\ImportFile.txt";
                var tempSw = File.CreateText(tempImportFile);
                tempSw.Write(importScriptText);
                tempSw.Close();

                // An empty folder setting yields an empty path, so File.Move throws and the catch
                // reports UnknownError. A target file that already exists also makes the move
                // throw.
                var importFilePath = GenerateImportFilePath(importFileFolder);
                System.IO.File.Move(tempImportFile, importFilePath);
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                {
                    throw;
                }
                // Reached only when HandleException returns false, and the calling handler may
                // replace this UnknownError with its own code.
                SetResultException(AcsCommandResultCodes.UnknownError, exception);
                return false;
            }
            return true;
        }

        //Return ^Impn.txt where n is one more than the highest existing number or file count
        private static string GenerateImportFilePath(string importFileFolder)
        {
            if (String.IsNullOrEmpty(importFileFolder))
                return String.Empty;

            try
            {
                var files = Directory.GetFiles(importFileFolder, Constants.ImportFileNamePrefix + "*.txt");
                // Starting from the file count means names that do not parse still push the number
                // up. For example, files ^Imp3.txt and ^Imp7.txt give 2, then 3, then 7, and the
                // new name is ^Imp8.txt; an empty folder gives ^Imp1.txt.
                int num = files.Length;
                foreach (var fileName in files.Where(filename => !string.IsNullOrEmpty(filename))
                    .Select(Path.GetFileNameWithoutExtension))
                {
                    if (fileName == null)
                        return String.Empty;

                    int fileCount;
                    // Names whose remainder is not an integer fail TryParse and are only counted.
                    if (Int32.TryParse(fileName.Replace(Constants.ImportFileNamePrefix, ""), out fileCount))
                        num = (fileCount > num) ? fileCount : num;
                }
                num++;
                return Path.Combine(importFileFolder, Constants.ImportFileNamePrefix + num + ".txt");
            }
            catch (Exception exception)
            {
                if (exception.HandleException())
                    throw;

                // An empty path here makes the later File.Move throw, which WriteImportScript
                // reports as a failed write.
                return String.Empty;
            }
        }

        #endregion String Manipulation

    }
}
