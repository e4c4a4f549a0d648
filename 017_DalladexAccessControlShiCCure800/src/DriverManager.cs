/*
 * Turns access-control commands into rows appended to an import.csv file in a folder taken from
 * the settings. ExecuteCommand parses the settings XML into the shared mapping and advanced
 * options. For add, modify, delete and deactivate it loads the record values and calls AppendCsv,
 * which builds a one-row table from SetupTable and AddCsvRecord and writes it through CsvWriter.
 * One instance serves the process, so its mapping, options and CommandResult carry over between
 * calls, and the lock keeps calls from interleaving. Any failure that HandleException does not
 * rethrow becomes UnknownError on the returned result.
 */
using System;
using System.IO;
using System.Reflection;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.AccessControl.ShiCCure800
{
	public sealed class DriverManager
	{
		private const string ImportFileName = "import.csv";

		/// <summary>
		/// The object handed back through the out parameter; each call replaces it with a new
		/// instance, so a result returned earlier is not changed by later calls.
		/// </summary>
		public CommandResult CommandResult;
		private readonly SettingsMapping _settingsMapping;
		private readonly AcsAdvancedOptions _advancedOptions;

		public static DriverManager Instance { get { return Singleton<DriverManager>.Instance; } }

		private readonly object _transferLock = new object();

		DriverManager()
		{
			if (CommandResult != null)
				return;

			CommandResult = new CommandResult();
			_settingsMapping = new SettingsMapping();
			_advancedOptions = new AcsAdvancedOptions();
		}

		public bool ExecuteCommand(AcsCommands command, string settingsXml, string recordValuesXml, out CommandResult commandResult)
		{
			// Path of the element in recordValuesXml that holds the record, used for every command
			// that writes a row.
			const string xmlRecordValuesTag = "/recordvalues";

            using (var tracer = new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
			lock (_transferLock)
			{
				try
				{
					lock (_transferLock)
					{
						DalladexFileLogger.Instance().Write("ExecuteCommand Command: " + command, MessageType.Info);
						// Each call starts from a fresh Success result. Only Unknown or
						// the catch block changes the code, and the return value is true only for
						// Success.
						CommandResult = new CommandResult
							{
								Command = command,
								ResultCode = AcsCommandResultCodes.Success
							};

                        // The settings may arrive wrapped in an accessmanager element, as the
                        // settings dialog saves them, or with settings at the root; e.g.
                        // "<settings><data>…</data></settings>" has no accessmanager node, so the
                        // document itself is the root and settings/data still resolves.
                        var document = XmlUtilities.LoadXml(settingsXml);
						var root = document.SelectSingleNode("accessmanager");
						if (root == null)
							root = document;

						var node = root.SelectSingleNode("settings/data");
						_settingsMapping.LoadSettings(node);

						// Advanced options are optional; the settings window saves them beside
						// the data element. When the node is absent, values from an earlier call
						// stay in place because this instance lives for the whole process.
						node = root.SelectSingleNode("settings/" + _advancedOptions.XmlTag);
						if (node != null)
							_advancedOptions.ReadXml(node.OuterXml);

						switch (command)
						{
							case AcsCommands.Unknown:
								// A test message always reports UnknownError, so ExecuteCommand returns
								// false for it.
								CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
								break;

							case AcsCommands.AddVisitor:
							case AcsCommands.ModifyVisitor:
								// Record values must be loaded before AppendCsv, because
								// AddCsvRecord reads every column through GetRecordValue.
								_settingsMapping.LoadRecordValues(recordValuesXml, xmlRecordValuesTag);
								AppendCsv(false);
								break;

							case AcsCommands.DeleteVisitor:
							case AcsCommands.DeactivateVisitor:
								// Delete and Deactivate still append a row, flagged Deleted,
								// carrying only the entry date and the card number.
								_settingsMapping.LoadRecordValues(recordValuesXml, xmlRecordValuesTag);
								AppendCsv(true);
								break;

							case AcsCommands.GetBadgeIdColumnName:
								// Answers with the record field mapped to the card number in the
								// settings, so no record values are loaded and no row is written.
								CommandResult.ResultText = _settingsMapping.GetRecordField("CardNumber");
								break;
						}
					}
				}
				catch (Exception exception)
				{
					// HandleException decides whether the exception propagates; when it returns
					// false, the failure is recorded and the method returns false.
					if (exception.HandleException())
						throw;

					CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
					CommandResult.ErrorMessage = exception.Message;
				}

				commandResult = CommandResult;
				return CommandResult.ResultCode == AcsCommandResultCodes.Success;
			}
		}

		/// <summary>
		/// Appends one row to import.csv in the configured folder. An exception that
		/// HandleException does not rethrow is reported through the result, and the command
		/// does not count as Success.
		/// </summary>
		void AppendCsv(bool isDeleteRecord)
		{
			try
			{
				// ImportPath is a plain value saved from the dialog's text box; the dialog refuses
				// to save unless that folder exists.
				var fileName = Path.Combine(_settingsMapping.GetRecordValue("ImportPath"), ImportFileName);
				var fileExists = File.Exists(fileName);
				// The CsvWriter flag is true only when the file did not exist before this append,
				// that is, for the first row of a new file.
				var appendFile = !fileExists;
				var fileMode = fileExists ? FileMode.Append : FileMode.OpenOrCreate;
				using (var stream = new FileStream(fileName, fileMode))
				{
					using (var csvWriter = new CsvWriter(stream, appendFile))
					{
						// A new table is built on every append; only its schema is used, since the
						// row from NewRow is never added to it.
						var table = SetupTable();
						AddCsvRecord(csvWriter, table, isDeleteRecord);
					}
				}

				// The check after the streams are closed adds "(missing)" to the log line if the
				// file is not found.
				var msg = "Wrote import file" + (File.Exists(fileName) ? String.Empty : " (missing)") + ": " + fileName;
                DalladexFileLogger.Instance().Write(msg, MessageType.Info);
			}
			catch (Exception exception)
			{
				if (exception.HandleException())
					throw;

				CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
				CommandResult.ErrorMessage = exception.Message;
			}
		}

        static System.Data.DataTable SetupTable()
        {
			var table = new System.Data.DataTable();
			// Eleven columns; AddCsvRecord fills them by these names, and the DateTime typing
			// makes the row reject text that cannot be converted to a date.
			var column = new System.Data.DataColumn { DataType = System.Type.GetType("System.DateTime"), ColumnName = "EntryDate" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.Boolean"), ColumnName = "Deleted" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "CardNumber" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "PersonnelType" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "FirstName" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "MiddleName" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "LastName" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "PIN" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.DateTime"), ColumnName = "ActivationDateTime" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.DateTime"), ColumnName = "ExpirationDateTime" };
			table.Columns.Add(column);
			column = new System.Data.DataColumn { DataType = System.Type.GetType("System.String"), ColumnName = "ClearanceKey" };
			table.Columns.Add(column);
            return table;
        }

		void AddCsvRecord(CsvWriter csvWriter, System.Data.DataTable table, bool isDeleteRecord)
		{
			var row = table.NewRow();

			// EntryDate is the local time of the append, not any date from the record.
			row["EntryDate"] = DateTime.Now;
			row["Deleted"] = isDeleteRecord;
			row["CardNumber"] = _settingsMapping.GetRecordValue("CardNumber");

			// For a delete row the other eight columns stay DBNull; e.g. DeactivateVisitor for
			// card 1234 gives only EntryDate, Deleted = true and CardNumber = 1234.
			if (!isDeleteRecord)
            {
                row["PersonnelType"] = _settingsMapping.GetRecordValue("PersonnelType");
                row["FirstName"] = _settingsMapping.GetRecordValue("FirstName");
                row["MiddleName"] = _settingsMapping.GetRecordValue("MiddleName");
                row["LastName"] = _settingsMapping.GetRecordValue("LastName");
                row["PIN"] = _settingsMapping.GetRecordValue("PIN");
                // A date string that the DateTime column cannot convert throws here, and the catch
                // in AppendCsv turns it into UnknownError.
                row["ActivationDateTime"] = DateValue(_settingsMapping.GetRecordValue("ActivationDateTime"));
                row["ExpirationDateTime"] = DateValue(_settingsMapping.GetRecordValue("ExpirationDateTime"));
                row["ClearanceKey"] = _settingsMapping.GetRecordValue("ClearanceKey");
            }
            
            csvWriter.WriteLine(row);
        }

        /// <summary>
        /// An unmapped or empty date stays DBNull and gives an empty field; a DateTime column
        /// refuses an empty string.
        /// </summary>
        static object DateValue(string value)
        {
            return string.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
        }
	}
}
