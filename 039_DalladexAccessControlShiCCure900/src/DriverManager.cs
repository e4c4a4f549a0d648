/*
 * Runs one access-control command at a time against the C-CURE import folder, using files rather
 * than a network connection. ExecuteCommand parses the settings XML into the shared mapping and
 * advanced options. For visitor commands it loads the record values, merges them into a template
 * file beside the assembly, and writes the result as a uniquely named import file.
 * GetResponse.Parse then waits for the reply files and sets the outcome. All callers share one
 * instance and its CommandResult field, and the fields are only touched under _transferLock.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.AccessControl.ShiCCure9000
{
    /// <summary>
    /// Manager for the proxy driver.  This uses a file system interface to interact with the access control system.
    /// </summary>
    public sealed class DriverManager
    {
        /// <summary>
        /// Prefix of the template file names: "ccure-delete.xml" for DeleteVisitor,
        /// "ccure-addmod.xml" for the other visitor commands.
        /// </summary>
        private const string ConnectorName = @"ccure";

        #region Static

        /// <summary>
        /// The constructor is private, so every caller goes through Singleton&lt;DriverManager&gt;
        /// and the mapping and options objects are reused across calls.
        /// </summary>
        public static DriverManager Instance
        {
            get { return Singleton<DriverManager>.Instance; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// A new object replaces this at the start of each ExecuteCommand, and that object is
        /// handed back through the out parameter.
        /// </summary>
        public CommandResult CommandResult;

        /// <summary>
        /// Serialises commands so one call cannot overwrite CommandResult or the mapping while
        /// another is still parsing a response.
        /// </summary>
        private readonly object _transferLock = new object();
        private readonly SettingsMapping _settingsMapping;
        private readonly AcsAdvancedOptions _advancedOptions;

        #endregion

        #region Constructor

        private DriverManager()
        {
            if (CommandResult != null)
                return;

            CommandResult = new CommandResult();
            _settingsMapping = new SettingsMapping();
            _advancedOptions = new AcsAdvancedOptions();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Process the given command.
        /// </summary>
        /// <param name="command">The command to process.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="recordValuesXml">The record values in XML format, specifically:
        /// <para>&lt;recordvalues&gt;&lt;record&gt;&lt;value name="value1"&gt;value1&lt;/value&gt;
        /// &lt;value name="value2"&gt;value2&lt;/value&gt;
        /// &lt;value name="value3"&gt;value3&lt;/value&gt;&lt;/record&gt;&lt;/recordvalues&gt;</para>
        /// </param>
        /// <param name="commandResult">The returned command result.</param>
        /// <returns>Returns true on success, false on failure.</returns>
        public bool ExecuteCommand(AcsCommands command, string settingsXml,
            string recordValuesXml, out CommandResult commandResult)
        {
            using (new DalladexTracer(this, MethodInfo.GetCurrentMethod().Name))
            lock (_transferLock)
            {
                try
                {
                    lock (_transferLock)
                    {
                        DalladexFileLogger.Instance().Write("ExecuteCommand Command: " + command);
                        // Starts as Success; later steps only ever downgrade it to an error code.
                        CommandResult = new CommandResult
                        {
                            Command = command,
                            ResultCode = AcsCommandResultCodes.Success,
                        };

                        var xdoc = XmlUtilities.LoadXml(settingsXml);
                        // Accepts either a document rooted at accessmanager or a bare one, because
                        // the "settings/..." paths are resolved relative to whichever node is
                        // chosen.
                        var rootNode = xdoc.SelectSingleNode("accessmanager") ?? xdoc;
                        var settingsDataNode = rootNode.SelectSingleNode("settings/data");
                        _settingsMapping.LoadSettings(settingsDataNode);
                        // The settings window saves the advanced options beside the data element.
                        settingsDataNode = rootNode.SelectSingleNode("settings/" + _advancedOptions.XmlTag);
                        // When the advanced-options element is absent, ReadXml is skipped and the
                        // options object keeps what an earlier call loaded.
                        if (settingsDataNode != null)
                            _advancedOptions.ReadXml(settingsDataNode.OuterXml);

                        switch (command)
                        {
                            // Unknown is reported as UnknownError, so ExecuteCommand returns
                            // false.
                            case AcsCommands.Unknown:
                                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                                break;

                            case AcsCommands.AddVisitor:
                            case AcsCommands.ModifyVisitor:
                            case AcsCommands.DeactivateVisitor:
                            case AcsCommands.DeleteVisitor:
                                // Record values must be loaded after the settings, because
                                // CreateImportRecord merges both into the template.
                                _settingsMapping.LoadRecordValues(recordValuesXml, "/recordvalues");
                                CreateImportRecord();
                                break;

                            case AcsCommands.GetBadgeIdColumnName:
                                // Returns the name of the record field mapped to CardNumber, not a
                                // card value.
                                CommandResult.ResultText = _settingsMapping.GetRecordField("CardNumber");
                                break;

                            // Any other command does nothing and reports Success.
                            default:
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions that HandleException marks are rethrown; all others become
                    // UnknownError with their message.
                    if (ex.HandleException())
                        throw;
                    CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                    CommandResult.ErrorMessage = ex.Message;
                }

                commandResult = CommandResult;
                // True only if no step, including GetResponse.Parse, changed the code from
                // Success.
                return CommandResult.ResultCode == AcsCommandResultCodes.Success;
            }
        }

        #endregion

        private void CreateImportRecord()
        {
            // For DeleteVisitor this yields "<assembly directory>\ccure-delete.xml"; a missing
            // template throws, which the catch below turns into UnknownError.
            var filename = string.Format(Path.Combine(SystemUtils.AssemblyDirectory(), @"{0}-{1}.xml"),
                ConnectorName, CommandResult.Command == AcsCommands.DeleteVisitor ? @"delete" : "addmod");
            try
            {
                var template = File.ReadAllText(filename);
                var text = _settingsMapping.ToMergedXml(template);
                ApplyCommand(text);
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                    throw;
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// The file is written under the temp folder and then moved, so it shows up in the import
        /// folder only under its final name with its full contents.
        /// </summary>
        private void ApplyCommand(string command)
        {
            var path = _settingsMapping.GetRecordValue("ImportPath");
            // A new GUID per command keeps names unique, and the .error, .results and .completed
            // reply files are named from it.
            var importFileName = @"Import-" + Guid.NewGuid() + ".xml";
            var filename = Path.Combine(path, importFileName);
            var temp = Path.Combine(Path.GetTempPath(), importFileName);
            File.WriteAllText(temp, command);
            File.Move(temp, filename);
            var text = @"Wrote import file" + (File.Exists(filename) ? string.Empty : @" (missing)") + @": " + filename;
            DalladexFileLogger.Instance().Write(text);
            GetResponse.Parse(filename, this.CommandResult, true);
        }
    }
}
