/*
 * Turns one DsxFieldMappings record into a DSX import script and places it in the configured
 * import folder as the next numbered "^Imp<n>.txt" file. ExecuteCommand sends each command to a
 * handler. A handler builds a script from a header line plus table blocks (names, UDF, images,
 * cards), passes it to WriteImportScript, and records a result code and DbColumnUpdates. All
 * results go to the CommandResult shared through DriverManager.Instance, not to return values. The
 * file is first written beside the assembly and then moved into the import folder under a number
 * one above the highest already present.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Dalladex.AccessConnector.Base;
using SyneRa.Exceptions;
using SyneRa.Logging;
using MessageType = SyneRa.Logging.MessageType;

namespace Dalladex.DsxConnector {
    class Driver {
        /// <summary>
        /// The logger is fetched from the DriverManager singleton on every access, so the driver
        /// holds no logger of its own.
        /// </summary>
        static Logger GetLogger => DriverManager.Instance.GetLogger;

        public void ExecuteCommand(DsxFieldMappings dataToTransfer, AcsCommands command) {
            GetLogger.RecordMessage("AccessControlDSX::ExecuteCommand: Start ", LogBase.MessageType.Header);

            try {
                // This return sits inside the try block, so a null record or a None command leaves
                // without logging the End header and without touching CommandResult.
                if (dataToTransfer == null || command == AcsCommands.None) return;

                GetLogger.RecordMessage($"ExecuteCommand::Command: {command}", LogBase.MessageType.Program);

                // Commands not listed here do nothing, and CommandResult keeps whatever it already
                // held.
                switch (command) {
                    case AcsCommands.Add:
                        AddVisitor(dataToTransfer);
                        break;
                    case AcsCommands.Deactivate:
                        DeactivateVisitor(dataToTransfer);
                        break;
                    case AcsCommands.Delete:
                        DeleteVisitor(dataToTransfer);
                        break;
                    case AcsCommands.Modify:
                        ModifyVisitor(dataToTransfer);
                        break;
                    case AcsCommands.BadgeIDColumnName:
                        GetBadgeIdColumnName();
                        break;
                }
            } catch (Exception exception) {
                GetLogger.RecordMessage("ExecuteCommand ", LogBase.MessageType.Exception);
                GetLogger.RecordMessage(exception, LogBase.MessageType.Exception);
            }

            GetLogger.RecordMessage("AccessControlDSX::ExecuteCommand: End ", LogBase.MessageType.Header);
        }

        /// <summary>
        /// Reports the configured card code column name as ResultText. If reading the settings
        /// throws, for example because Settings is null, the result becomes Failed with empty text.
        /// </summary>
        static void GetBadgeIdColumnName() {
            try {
                var mappings = DriverManager.Instance.Settings.FieldMappings;
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Successful;
                DriverManager.Instance.CommandResult.ResultText = mappings.CardCode;
            } catch (Exception) {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Failed;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }
        }

        void AddVisitor(DsxFieldMappings dataToTransfer) {
            GetLogger.RecordMessage("AddVisitor: Start ", LogBase.MessageType.Header);

            // With no card code, nothing is written. Earlier column updates are discarded and the
            // card code column is set to "", so the host clears its badge value.
            if (string.IsNullOrEmpty(dataToTransfer.CardCode)) {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.BadgeIDMissing;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                         "");
                return;
            }

            var addVisitorScript = GetAddVisitorScript(dataToTransfer);
            // WriteImportScript returns false when GetAddVisitorScript returned null (missing card
            // code, location, UDF or unique id) and when any file step fails. In the second case
            // SetResultException has already set Failed, and this line then replaces it with
            // BadgeIDMissing.
            if (!WriteImportScript(addVisitorScript, DriverManager.Instance.Settings.ImportFileFolder)) {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.BadgeIDMissing;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                         "");
            } else {
                // On success the sent card code is added to the existing updates without clearing
                // them first.
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                         dataToTransfer.CardCode);
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Successful;
            }

            GetLogger.RecordMessage("AddVisitor: End ", LogBase.MessageType.Header);
        }

        void DeactivateVisitor(DsxFieldMappings dataToTransfer) {
            try {
                DalladexFileLogger.Instance().Write("DeactivateVisitor : Start", MessageType.Program);

                var deactivateVisitorScript = GetDeactivateVisitorScript(dataToTransfer);
                // The write's return value is not checked here, so the result is Successful with a
                // blanked card code column whatever the write does.
                WriteImportScript(deactivateVisitorScript, DriverManager.Instance.Settings.ImportFileFolder);

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Successful;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings
                                                                             .CardCode, "");
            } catch (Exception exception) {
                exception.HandleException();
            } finally {
                DalladexFileLogger.Instance().Write("DeactivateVisitor : End", MessageType.Program);
            }
        }

        void ModifyVisitor(DsxFieldMappings dataToTransfer) {
            GetLogger.RecordMessage("ModifyVisitor: Start ", LogBase.MessageType.Header);

            // An empty card code turns a modify into a delete only when DeleteOnDeactivate is set.
            // Otherwise GetModifyVisitorScript returns null, the write fails, and the result is
            // BadgeIDMissing.
            if (string.IsNullOrEmpty(dataToTransfer.CardCode) &&
                DriverManager.Instance.Settings.AdvancedOptions.DeleteOnDeactivate) {
                DeleteVisitor(dataToTransfer);
                return;
            }

            var modifyVisitorScript = GetModifyVisitorScript(dataToTransfer);
            if (!WriteImportScript(modifyVisitorScript, DriverManager.Instance.Settings.ImportFileFolder)) {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.BadgeIDMissing;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                         "");
            } else {
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                         DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                         dataToTransfer.CardCode);
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Successful;
            }

            GetLogger.RecordMessage("ModifyVisitor: End ", LogBase.MessageType.Header);
        }

        void DeleteVisitor(DsxFieldMappings dsxFieldMappings) {
            GetLogger.RecordMessage("DeleteVisitor: Start ", LogBase.MessageType.Header);

            // The delete script holds only a names block ending in the delete command. Cards, UDF
            // and images get no blocks of their own.
            var deleteVisitorScript = GetDeleteVisitorScript(dsxFieldMappings);
            WriteImportScript(deleteVisitorScript, DriverManager.Instance.Settings.ImportFileFolder);

            DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Successful;
            DriverManager.Instance.CommandResult.DbColumnUpdates.Add(
                                                                     DriverManager.Instance.Settings.FieldMappings.CardCode,
                                                                     "");

            GetLogger.RecordMessage("DeleteVisitor: End ", LogBase.MessageType.Header);
        }

        /// <summary>
        /// Frame 1 of the new stack trace is the method that called this one, for example
        /// WriteImportScript. Its name is used as the log text.
        /// </summary>
        static void SetResultException(AcsCommandResultCodes resultCode, Exception exception) {
            var stackTrace = new StackTrace();
            var methodName = stackTrace.GetFrame(1).GetMethod().Name;

            DriverManager.Instance.CommandResult.ResultCode = resultCode;
            GetLogger.RecordMessage($"{methodName} ", LogBase.MessageType.Exception);

            if (exception != null) GetLogger.RecordMessage($"{methodName} ", LogBase.MessageType.Exception);
        }

        /// <summary>
        /// Removes every '^' and control character so that a value cannot end its "^value^^^"
        /// wrapper early or split a script line. For example, "Ann^e" followed by a newline becomes
        /// "Anne". Convert.ToString gives "" for null, and empty text is returned unchanged.
        /// </summary>
        static string ScriptValue(object value) {
            var text = Convert.ToString(value);
            if (string.IsNullOrEmpty(text)) return text;

            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
                if (c != '^' && !char.IsControl(c)) builder.Append(c);
            return builder.ToString();
        }

        string GetAddVisitorScript(DsxFieldMappings dataToTransfer) {
            if (dataToTransfer == null) return null;
            if (string.IsNullOrEmpty(dataToTransfer.CardCode) ||
                string.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                string.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                string.IsNullOrEmpty(dataToTransfer.UniqueId)) return null;

            // The header line names the record. For example, location 1, UDF 2 and unique id A7
            // give "I L1 U2 ^A7^^^". Location and UDF number are inserted without ScriptValue
            // filtering.
            var script = $"I L{dataToTransfer.DsxLocation} U{dataToTransfer.DsxUniqueIdUdf} " +
                $"^{ScriptValue(dataToTransfer.UniqueId)}^^^{Environment.NewLine}";
            // Blocks follow in the order names, UDF, optional images, then cards. Each builder
            // already ends its text with a newline, so the extra NewLine leaves an empty line
            // between blocks.
            script += BuildNamesTable(dataToTransfer, false) + Environment.NewLine;
            script += BuildUdfTable(dataToTransfer, false) + Environment.NewLine;
            // The images block is added only when an image path is set, so a record without an
            // image never sends image fields.
            if (!string.IsNullOrEmpty(dataToTransfer.ImageFilePath)) {
                script += BuildImagesTable(dataToTransfer, false) + Environment.NewLine;
            }

            script += BuildCardsTable(dataToTransfer, false) + Environment.NewLine;

            return script;
        }

        string GetDeactivateVisitorScript(DsxFieldMappings dataToTransfer) {
            if (dataToTransfer == null) return null;
            if (string.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                string.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                string.IsNullOrEmpty(dataToTransfer.UniqueId)) return null;

            var script = $"I L{dataToTransfer.DsxLocation} U{dataToTransfer.DsxUniqueIdUdf} " +
                $"^{ScriptValue(dataToTransfer.UniqueId)}^^^{Environment.NewLine}";
            // Deactivation sends only a cards block that names the card code and ends with the
            // delete command. The header line identifies the person, and no names or UDF data are
            // sent.
            script += BuildCardsTable(dataToTransfer, true) + Environment.NewLine;

            return script;
        }

        string GetModifyVisitorScript(DsxFieldMappings dataToTransfer) {
            if (dataToTransfer == null) return null;
            // Modify requires the same four fields as add and builds an identical script, so a
            // modify rewrites every block instead of sending only changed fields.
            if (string.IsNullOrEmpty(dataToTransfer.CardCode) ||
                string.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                string.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                string.IsNullOrEmpty(dataToTransfer.UniqueId)) return null;

            var script = $"I L{dataToTransfer.DsxLocation} U{dataToTransfer.DsxUniqueIdUdf} " +
                $"^{ScriptValue(dataToTransfer.UniqueId)}^^^{Environment.NewLine}";
            script += BuildNamesTable(dataToTransfer, false) + Environment.NewLine;
            script += BuildUdfTable(dataToTransfer, false) + Environment.NewLine;
            if (!string.IsNullOrEmpty(dataToTransfer.ImageFilePath))
                script += BuildImagesTable(dataToTransfer, false) + Environment.NewLine;

            script += BuildCardsTable(dataToTransfer, false) + Environment.NewLine;

            return script;
        }

        /// <summary>
        /// Only location, UDF and unique id are required here, so a record with no card code can
        /// still be deleted.
        /// </summary>
        string GetDeleteVisitorScript(DsxFieldMappings dataToTransfer) {
            if (dataToTransfer == null) return null;
            if (string.IsNullOrEmpty(dataToTransfer.DsxLocation) ||
                string.IsNullOrEmpty(dataToTransfer.DsxUniqueIdUdf) ||
                string.IsNullOrEmpty(dataToTransfer.UniqueId)) return null;

            var script = $"I L{dataToTransfer.DsxLocation} U{dataToTransfer.DsxUniqueIdUdf} " +
                $"^{ScriptValue(dataToTransfer.UniqueId)}^^^{Environment.NewLine}";
            script += BuildNamesTable(dataToTransfer, true) + Environment.NewLine;

            return script;
        }

        string BuildNamesTable(DsxFieldMappings dataToTransfer, bool deleteAcsData) {
            if (dataToTransfer == null) return null;

            var table = DsxConnector.Constants.DsxTableNames + Environment.NewLine;
            // First and last name are written in both modes, so a delete block still carries the
            // name fields.
            table += $"{DsxConnector.Constants.DsxFieldFirstName} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.FirstName)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table += $"{DsxConnector.Constants.DsxFieldLastName} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.LastName)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";

            // In delete mode the block ends right after the names. Company and visitor flag are
            // sent only with the write command.
            if (deleteAcsData) {
                table += DsxConnector.Constants.DsxTableCommandDelete + Environment.NewLine;
                return table;
            }

            table +=
                $"{DsxConnector.Constants.DsxFieldCompany} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.Company)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            // The visitor flag is sent as 1 or 0.
            table +=
                $"{DsxConnector.Constants.DsxFieldVisitor} {DsxConnector.Constants.DsxDataPrefix}{(dataToTransfer.IsVisitor ? 1 : 0)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table += $"{DsxConnector.Constants.DsxTableCommandWrite}{Environment.NewLine}";

            return table;
        }

        string BuildUdfTable(DsxFieldMappings dataToTransfer, bool deleteAcsData) {
            if (dataToTransfer == null) return null;

            var table = DsxConnector.Constants.DsxTableUdf + Environment.NewLine;
            // The UDF number is inserted unfiltered. The UDF text is the same unique id used in
            // the header line.
            table +=
                $"{DsxConnector.Constants.DsxFieldUdfNum} {DsxConnector.Constants.DsxDataPrefix}{dataToTransfer.DsxUniqueIdUdf}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table +=
                $"{DsxConnector.Constants.DsxfieldUdfText} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.UniqueId)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";

            if (deleteAcsData)
                table += $"{DsxConnector.Constants.DsxTableCommandDelete}{Environment.NewLine}";
            else table += $"{DsxConnector.Constants.DsxTableCommandWrite}{Environment.NewLine}";

            return table;
        }

        string BuildCardsTable(DsxFieldMappings dataToTransfer, bool deleteAcsData) {
            if (dataToTransfer == null) return null;

            // The card code is the only field sent when deleteAcsData is true. PIN, dates, card
            // number and access level appear only in write blocks.
            var table = DsxConnector.Constants.DsxTableCards + Environment.NewLine;
            table +=
                $"{DsxConnector.Constants.DsxFieldCardCode} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.CardCode)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";

            if (deleteAcsData) {
                table += DsxConnector.Constants.DsxTableCommandDelete + Environment.NewLine;
                return table;
            }

            table +=
                $"{DsxConnector.Constants.DsxFieldPin} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.Pin)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            // Start date, stop date and access level are inserted in their default string form
            // with no ScriptValue filtering, so their formatting comes from their own types.
            table +=
                $"{DsxConnector.Constants.DsxFieldStartDate} {DsxConnector.Constants.DsxDataPrefix}{dataToTransfer.StartDate}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table +=
                $"{DsxConnector.Constants.DsxFieldStopDate} {DsxConnector.Constants.DsxDataPrefix}{dataToTransfer.EndDate}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table +=
                $"{DsxConnector.Constants.DsxFieldCardNum} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.CardNumber)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table +=
                $"{DsxConnector.Constants.DsxFieldAccessLevel} {DsxConnector.Constants.DsxDataPrefix}{dataToTransfer.DsxAccessLevel}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table += $"{DsxConnector.Constants.DsxTableCommandWrite}{Environment.NewLine}";

            return table;
        }

        string BuildImagesTable(DsxFieldMappings dataToTransfer, bool deleteAcsData) {
            if (dataToTransfer == null) return null;

            var table = DsxConnector.Constants.DsxTableImages + Environment.NewLine;
            // The image type is inserted unfiltered. The file path goes through ScriptValue.
            table +=
                $"{DsxConnector.Constants.DsxFieldImgType} {DsxConnector.Constants.DsxDataPrefix}{dataToTransfer.ImageType}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";

            if (deleteAcsData) {
                table += $"{DsxConnector.Constants.DsxTableCommandDelete}{Environment.NewLine}";
                return table;
            }

            table +=
                $"{DsxConnector.Constants.DsxFieldFileName} {DsxConnector.Constants.DsxDataPrefix}{ScriptValue(dataToTransfer.ImageFilePath)}{DsxConnector.Constants.DsxDataSuffix}{Environment.NewLine}";
            table += $"{DsxConnector.Constants.DsxTableCommandWrite}{Environment.NewLine}";

            return table;
        }

        bool WriteImportScript(string importScriptText, string importFileFolder) {
            // A null script from any Get...Script method ends up here and counts as a failed write
            // without touching any file.
            if (string.IsNullOrEmpty(importScriptText)) return false;

            try {
                // The script is written to ImportFile.txt next to the executing assembly,
                // overwriting any earlier copy, and then moved. The import folder therefore
                // receives the file only once it is fully written.
                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(path)) return false;
                path = path + "\\ImportFile.txt";
                var logger = File.CreateText(path);
                logger.Write(importScriptText);
                logger.Close();

                // When the folder is unset or cannot be listed, this path is empty and File.Move
                // throws. The catch turns that into Failed and false, and the temporary file stays
                // beside the assembly.
                var importPath = GenerateImportFilePath(importFileFolder);
                // File.Move throws if the target already exists, which the catch also reports as a
                // failed write.
                File.Move(path, importPath);
            } catch (Exception exception) {
                SetResultException(AcsCommandResultCodes.Failed, exception);
                return false;
            }

            return true;
        }

        string GenerateImportFilePath(string importFileFolder) {
            if (string.IsNullOrEmpty(importFileFolder)) return string.Empty;

            string filePath;
            try {
                // Numbering starts at the count of matching files and rises to the highest numeric
                // suffix found. For example, ^Imp3, ^Imp7 and ^Impx give a count of 3, a maximum
                // of 7 and a next file of ^Imp8.txt. An empty folder gives ^Imp1.txt.
                var files = Directory.GetFiles(importFileFolder, "^Imp*.txt");
                var fileNameInt = files.Length;

                for (var i = 0; i < files.Length; i++) {
                    var fileName = files[i];
                    if (string.IsNullOrEmpty(fileName)) continue;

                    fileName = Path.GetFileNameWithoutExtension(fileName);
                    fileName = fileName.Replace("^Imp", "");

                    var stringToInt = 0;
                    // Suffixes that are not numbers, such as ^Impx, are skipped but still counted
                    // in the starting value.
                    if (int.TryParse(fileName, out stringToInt))
                        fileNameInt = stringToInt > fileNameInt ? stringToInt : fileNameInt;
                }

                fileNameInt++;
                filePath = importFileFolder + "\\^Imp" + fileNameInt + ".txt";
            } catch (Exception) {
                filePath = string.Empty;
            }

            return filePath;
        }
    }
}
