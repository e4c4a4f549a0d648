/*
 * Turns one visitor record into a two-line, semicolon-separated import file and places it in a
 * configured folder for the access control system to pick up. ExecuteCommand sends add and modify
 * to AddVisitor and sends delete and deactivate to DeactivateVisitor. Each of these builds a
 * header line and a data line, writes them to a temporary file under the common application data
 * folder, and moves that file into the folder under the next free numbered name. No result is
 * returned: outcomes go into DriverManager.Instance.CommandResult, so the singleton's Settings and
 * CommandResult must be loaded before any call.
 */
namespace Dalladex.AccessControl.Primion
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Dalladex.AccessControl.Base;
    using SyneRa;
    using SyneRa.Exceptions;
    using SyneRa.Logging;

    class Driver
    {
        /// <summary>
        /// Entry point used by DriverManager under its TransferLock. The catch does not rethrow, so
        /// errors from AddVisitor, which has no handler of its own, stop here.
        /// </summary>
        public void ExecuteCommand(PrimionFieldMappings dataToTransfer, AcsCommands command)
        {
            try
            {
                // An Unknown command or missing data leaves CommandResult as Reset left it.
                if (dataToTransfer == null || command == AcsCommands.Unknown)
                {
                    return;
                }                
                DalladexFileLogger.Instance().Write($"ExecuteCommand::Command: {command}");                
                // Add and modify share one path, and so do delete and deactivate. Any other
                // command matches no case and leaves the result unchanged.
                switch (command)
                {
                    case AcsCommands.AddVisitor:
                    case AcsCommands.ModifyVisitor:
                        {
                            AddVisitor(dataToTransfer);
                            break;
                        }
                    case AcsCommands.DeleteVisitor:
                    case AcsCommands.DeactivateVisitor:
                        {
                            DeactivateVisitor(dataToTransfer);
                            break;
                        }
                    case AcsCommands.GetBadgeIdColumnName:
                        {
                            GetBadgeIdColumnName();                                                                                         
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Answers with the record column that the settings map to the RFID code, placed in
        /// ResultText, rather than with any visitor data.
        /// </summary>
        private static void GetBadgeIdColumnName()
        {
            try
            {
                var mappings = DriverManager.Instance.Settings.FieldMappings;

                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
                DriverManager.Instance.CommandResult.ResultText = mappings.RfidCode;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                DriverManager.Instance.CommandResult.ResultText = string.Empty;
            }            
        }

        /// <summary>
        /// Has no try block, so an exception thrown here reaches the catch in ExecuteCommand with
        /// the result only partly set.
        /// </summary>
        private void AddVisitor(PrimionFieldMappings dataToTransfer)
        {
            DalladexFileLogger.Instance().Write("AddVisitor: Start ", MessageType.Debug);
            // An empty RFID code is rejected before any file is written. The badge column is then
            // reported back as empty, replacing any updates already queued.
            if (string.IsNullOrEmpty(dataToTransfer.RfidCode))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.RfidCode, "");
                return;
            }

            var importScriptText = GetAddVisitorScript(dataToTransfer, DriverManager.Instance.Settings.FieldMappings);

            // A false return also covers a null script from GetAddVisitorScript, caused by a
            // missing end date or access type. In every failure case InvalidBadgeId overwrites the
            // UnknownError that WriteImportScript may have set.
            if (!WriteImportScript(importScriptText, true, DriverManager.Instance.Settings.AddImportFileFolder))
            {
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.InvalidBadgeId;
                DriverManager.Instance.CommandResult.DbColumnUpdates.Clear();
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.RfidCode, "");
            }
            else
            {
                // On success the mapped badge column is set to the RFID code that was sent, so the
                // calling system stores the same value that went into the file.
                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.RfidCode, dataToTransfer.RfidCode);
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;
            }
            DalladexFileLogger.Instance().Write("AddVisitor: End ", MessageType.Debug);

        }

        /// <summary>
        /// Writes a file that marks the person for deletion, and on success reports the badge
        /// column as cleared.
        /// </summary>
        private void DeactivateVisitor(PrimionFieldMappings dataToTransfer)
        {
            try
            {
                DalladexFileLogger.Instance().Write("DeactivateVisitor: Start", MessageType.Debug);
                var importScriptText = GetDeactivateVisitorScript(dataToTransfer, DriverManager.Instance.Settings.FieldMappings);

                // Only a written file clears the badge column and reports success; otherwise the
                // result keeps the failure code that Reset or WriteImportScript left.
                if (!WriteImportScript(importScriptText, false, DriverManager.Instance.Settings.DeactivateImportFileFolder))
                {
                    return;
                }
                DriverManager.Instance.CommandResult.ResultCode = AcsCommandResultCodes.Success;

                DriverManager.Instance.CommandResult.DbColumnUpdates.Add(DriverManager.Instance.Settings.FieldMappings.RfidCode, "");
            }
            catch (Exception ex)
            {
                ex.HandleException();                                
            }
            finally
            {
                DalladexFileLogger.Instance().Write("DeactivateVisitor: End", MessageType.Debug);
            }
        }

        /// <summary>
        /// Reads the caller's method name from the stack frame one level up, so the error log shows
        /// which method failed, for example WriteImportScript.
        /// </summary>
        static void SetResultException(AcsCommandResultCodes resultCode, Exception ex)
        {
            var method = new StackTrace().GetFrame(1).GetMethod().Name;
            DriverManager.Instance.CommandResult.ResultCode = resultCode;
            DalladexFileLogger.Instance().Write(method + " ", MessageType.Error);

            if (ex != null)
            {
                DalladexFileLogger.Instance().Write(method + " ", MessageType.Error);
            }

            ex.HandleException();
        }

        /// <summary>
        /// Returns null when either argument is null or when the RFID code, end date or access type
        /// is empty. Otherwise it returns the header line and the data line joined by
        /// Environment.NewLine.
        /// </summary>
        private string GetAddVisitorScript(PrimionFieldMappings dataToTransfer, PrimionFieldMappings mappings)
        {
            if (dataToTransfer == null || mappings == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(dataToTransfer.RfidCode)
                || string.IsNullOrEmpty(dataToTransfer.EndDate)
                || string.IsNullOrEmpty(dataToTransfer.AccessType))
            {
                return null;
            }

            // The header is built from mapped column names, not fixed titles. With mappings PNo,
            // Badge, End and Type the header reads PNo;Badge;End;Type. Each value then passes
            // through CsvWriter.Quote with the same separator.
            var header = mappings.ReferenceCode + ";" + mappings.RfidCode + ";" + mappings.EndDate + ";" + mappings.AccessType;
            var data = CsvWriter.Quote(dataToTransfer.ReferenceCode, ';') + ";" + CsvWriter.Quote(dataToTransfer.RfidCode, ';') + ";" + CsvWriter.Quote(dataToTransfer.EndDate, ';') + ";" + CsvWriter.Quote(dataToTransfer.AccessType, ';');

            // An optional field is added only when both the record value and its mapped column
            // name are non-empty. Header and data grow together, so both lines always have the
            // same number of columns.
            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField1) && !string.IsNullOrEmpty(mappings.AddInfoField1))
            {
                header += ";" + mappings.AddInfoField1;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField1, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField2) && !string.IsNullOrEmpty(mappings.AddInfoField2))
            {
                header += ";" + mappings.AddInfoField2;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField2, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField3) && !string.IsNullOrEmpty(mappings.AddInfoField3))
            {
                header += ";" + mappings.AddInfoField3;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField3, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField4) && !string.IsNullOrEmpty(mappings.AddInfoField4))
            {
                header += ";" + mappings.AddInfoField4;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField4, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField5) && !string.IsNullOrEmpty(mappings.AddInfoField5))
            {
                header += ";" + mappings.AddInfoField5;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField5, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField6) && !string.IsNullOrEmpty(mappings.AddInfoField6))
            {
                header += ";" + mappings.AddInfoField6;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField6, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField7) && !string.IsNullOrEmpty(mappings.AddInfoField7))
            {
                header += ";" + mappings.AddInfoField7;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField7, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField8) && !string.IsNullOrEmpty(mappings.AddInfoField8))
            {
                header += ";" + mappings.AddInfoField8;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField8, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField9) && !string.IsNullOrEmpty(mappings.AddInfoField9))
            {
                header += ";" + mappings.AddInfoField9;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField9, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.AddInfoField10) && !string.IsNullOrEmpty(mappings.AddInfoField10))
            {
                header += ";" + mappings.AddInfoField10;
                data += ";" + CsvWriter.Quote(dataToTransfer.AddInfoField10, ';');
            }

            return header + Environment.NewLine + data;
        }

        /// <summary>
        /// Applies the same null checks as the add script. It also requires an end date and an
        /// access type, even though neither is written to this file.
        /// </summary>
        private string GetDeactivateVisitorScript(PrimionFieldMappings dataToTransfer, PrimionFieldMappings mappings)
        {
            if (dataToTransfer == null || mappings == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(dataToTransfer.RfidCode)
                || string.IsNullOrEmpty(dataToTransfer.EndDate)
                || string.IsNullOrEmpty(dataToTransfer.AccessType)
                )
            {
                return null;
            }

            // Only the reference code and RFID code are fixed columns here; after them come any
            // non-empty deactivate fields.
            var header = mappings.ReferenceCode + ";" + mappings.RfidCode;
            var data = CsvWriter.Quote(dataToTransfer.ReferenceCode, ';') + ";" + CsvWriter.Quote(dataToTransfer.RfidCode, ';');
            
            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField1) && !string.IsNullOrEmpty(mappings.DeactivateInfoField1))
            {
                header += ";" + mappings.DeactivateInfoField1;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField1, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField2) && !string.IsNullOrEmpty(mappings.DeactivateInfoField2))
            {
                header += ";" + mappings.DeactivateInfoField2;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField2, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField3) && !string.IsNullOrEmpty(mappings.DeactivateInfoField3))
            {
                header += ";" + mappings.DeactivateInfoField3;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField3, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField4) && !string.IsNullOrEmpty(mappings.DeactivateInfoField4))
            {
                header += ";" + mappings.DeactivateInfoField4;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField4, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField5) && !string.IsNullOrEmpty(mappings.DeactivateInfoField5))
            {
                header += ";" + mappings.DeactivateInfoField5;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField5, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField6) && !string.IsNullOrEmpty(mappings.DeactivateInfoField6))
            {
                header += ";" + mappings.DeactivateInfoField6;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField6, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField7) && !string.IsNullOrEmpty(mappings.DeactivateInfoField7))
            {
                header += ";" + mappings.DeactivateInfoField7;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField7, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField8) && !string.IsNullOrEmpty(mappings.DeactivateInfoField8))
            {
                header += ";" + mappings.DeactivateInfoField8;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField8, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField9) && !string.IsNullOrEmpty(mappings.DeactivateInfoField9))
            {
                header += ";" + mappings.DeactivateInfoField9;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField9, ';');
            }

            if (!string.IsNullOrEmpty(dataToTransfer.DeactivateInfoField10) && !string.IsNullOrEmpty(mappings.DeactivateInfoField10))
            {
                header += ";" + mappings.DeactivateInfoField10;
                data += ";" + CsvWriter.Quote(dataToTransfer.DeactivateInfoField10, ';');
            }

            // The delete flag column always comes last. With no optional fields the two lines look
            // like PNo;Badge;Löschflag and ref;code;1, values quoted by CsvWriter.Quote.
            header += ";" + Constants.DeleteFlagColumnName;
            data += ";1";
            
                       
            return header + Environment.NewLine + data;
        }

        /// <summary>
        /// Returns false on empty text, on an empty data folder path, or on any exception; only the
        /// exception case sets UnknownError. The text is written in full to a temporary file first
        /// and then moved, so the import folder only ever receives a finished file.
        /// </summary>
        private bool WriteImportScript(string importScriptText, bool isForCheckin, string importFileFolder)
        {
            if (string.IsNullOrEmpty(importScriptText))
            {
                return false;
            }

            try
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }

                // The temporary name is fixed. File.CreateText overwrites any leftover file, and
                // concurrent calls depend on DriverManager's TransferLock.
                path += "\\ImportFile.txt";

                // If the folder is empty, GenerateImportFilePath returns an empty string and the
                // move throws, which is reported as UnknownError.
                var writer = File.CreateText(path);

                writer.Write(importScriptText);
                writer.Close();

                // create import file name in accordance with naming convetion
                // and pick the full import file path Primion has specified
                var importFile = GenerateImportFilePath(importFileFolder, isForCheckin);

                // move file from temporary to import file path
                File.Move(path, importFile);                
            }
            catch (Exception ex)
            {
                // SetResultException records UnknownError and logs the name of this method.
                SetResultException(AcsCommandResultCodes.UnknownError, ex);                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generates a unique import file path.
        /// </summary>
        /// <param name="importFileFolder">Path to the import file folder</param>
        /// <param name="isForCheckIn">Whether the import file is for check-in or
        /// check-out
        /// </param>
        private string GenerateImportFilePath(string importFileFolder, bool isForCheckIn)
        {
            if (string.IsNullOrEmpty(importFileFolder))
            {
                return string.Empty;
            }

            try
            {
                var importFilePrefix = isForCheckIn ? Constants.AddFileNamePrefix : Constants.DeactivateFileNamePrefix;
                // The search pattern limits the scan to .txt files that start with the chosen
                // prefix.
                var filesInFolder = Directory.GetFiles(importFileFolder,  importFilePrefix + "*.txt");
                // The count starts at the number of matching files, so files whose numbers can't
                // be parsed still push the result up. Three such files alone give 4.
                var fileCount = filesInFolder.Length;

                // Given a list of files in the import folder, iterate through and 
                // for every file that follows the  naming convention Primion has specified 
                // set the count accordingly. This will be the highest extension number followed by one.
                // For instance, if the prefixed file names of some random import files are
                // - Schnittstelle_luft_raumfahrt_2-0001.txt
                // - Schnittstelle_luft_raumfahrt_2-0002.txt
                // - Schnittstelle_luft_raumfahrt_2-0005.txt
                // - Schnittstelle_luft_raumfahrt_2-0003.txt
                // - Schnittstelle_luft_raumfahrt_2-0004.txt
                // The last import file is the 0005. Therefore the extension of the current import file
                // will be 6
                for (var i = 0; i < filesInFolder.Length; i++)
                {
                    var fileName = filesInFolder[i];

                    if (string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }

                    // remove the file extension
                    fileName = Path.GetFileNameWithoutExtension(fileName);

                    // remove prefix
                    fileName = fileName.Replace(importFilePrefix, "");
                    // remove hyphen
                    fileName = fileName.Replace("-", "");

                    // try to pick the file number
                    if (!int.TryParse(fileName, out int number))
                    {
                        continue;
                    }

                    // set the file count if this is the highest we have encountered so far
                    fileCount = number > fileCount ? number : fileCount;
                }

                // increment the file count
                fileCount++;

                // The number is written without padding, so after the 0005 example in the loop
                // above the new file is named with -6. Directory separators are joined with a
                // backslash.
                return importFileFolder + "\\" + importFilePrefix +  "-" + fileCount + ".txt";
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }            
        }
    }
}
