/*
 * Runs connector commands one at a time under a lock. Each call parses the settings XML, which may
 * have an accessmanager root or settings at the document root, and loads the field mappings and
 * advanced options. It then dispatches on the command. Visitor commands merge the record values
 * into a template file from the assembly directory, write the result under a GUID name into the
 * configured import directory, and pass that path to GetResponse.Parse, which sets the result
 * code. The shared CommandResult is replaced at the start of a call, and its XML is returned
 * through resultXml.
 */
using System;
using System.IO;
using System.Xml;

using Dalladex.AccessConnector.Base;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.ShiCCure9000Connector
{
    public sealed class DriverManager // SINGLETON!
    {
        /// <summary>
        /// Fills the first slot of the template file name: DeleteVisitor reads "ccure-delete.xml",
        /// and the other visitor commands read "ccure-addmod.xml".
        /// </summary>
        private const string ConnectorName = "ccure";

        /// <summary>
        /// Holds the outcome of the latest call only, because ExecuteCommand replaces it at the
        /// start of each call.
        /// </summary>
        public CommandResult CommandResult;

        /// <summary>
        /// Reused across calls. LoadSettings runs on every call, so the mappings follow the latest
        /// settings XML.
        /// </summary>
        private readonly SettingsMapping _settingsMapping;
        /// <summary>
        /// Only re-read when the settings contain its tag, so a later call without that tag keeps
        /// whatever an earlier call loaded.
        /// </summary>
        private readonly AcsAdvancedOptions _advancedOptions;

        // logger
        private Logger Logger { get; set; }

        /// <summary>
        /// Every caller gets this one instance, so all callers share the lock, the mappings and
        /// CommandResult.
        /// </summary>
        public static DriverManager Instance { get { return Singleton<DriverManager>.Instance; } }

        // for multi-threading locking
        private readonly object _transferLock = new object();

        /// <summary>
        /// CommandResult is still null here, so the branch runs and creates the shared objects and
        /// the logger once.
        /// </summary>
        private DriverManager() // private & final
        {
            // singleton pattern
            if( CommandResult == null )
            {
                CommandResult = new CommandResult();
                _settingsMapping = new SettingsMapping();
                _advancedOptions = new AcsAdvancedOptions();
                InitializeLogger();
            }
        }

        // public interface
        public bool ExecuteCommand( AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml )
        {
            // Serializes whole calls so concurrent threads cannot interleave the shared result,
            // the mappings or the import-file round trip. The inner lock on the same object
            // re-enters, because C# locks are reentrant for the owning thread.
            lock( _transferLock )
            {
            try
            {
                Logger.RecordMessage( "ExecuteCommand: Start", LogBase.MessageType.Info );
                lock( _transferLock )
                {
                    Logger.RecordMessage( "ExecuteCommand Command: " + command, LogBase.MessageType.Info );

                    CommandResult = new CommandResult();
                    CommandResult.Command = command;
                    CommandResult.ResultCode = AcsCommandResultCodes.Success;

                    XmlDocument settingsXmlDoc = XmlUtilities.LoadXml( settingsXml );

                    // for backwards-compatibility if no </accessmanager> assume new client uses <settings></settings> for top node
                    XmlNode topNode = settingsXmlDoc.SelectSingleNode( "accessmanager" );
                    // Fallback: when there is no accessmanager root, paths resolve from the
                    // document itself, so <settings><data>…</data></settings> also works.
                    if( topNode == null )
                        topNode = settingsXmlDoc;

                    XmlNode node = topNode.SelectSingleNode( "settings/data" );
                    _settingsMapping.LoadSettings( node );
                    // load advanced options data
                    node = topNode.SelectSingleNode( "settings/data/" + _advancedOptions.XmlTag );
                    if( node != null )
                        _advancedOptions.ReadXml( node.OuterXml );

                    // Commands not listed here leave ResultCode at Success with no result text.
                    switch( command )
                    {
                        case AcsCommands.Unknown:
                            CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                            break;
                        case AcsCommands.AddVisitor:
                        case AcsCommands.ModifyVisitor:
                        case AcsCommands.DeactivateVisitor:
                        case AcsCommands.DeleteVisitor:
                            // Record values are read from the /recordvalues root before
                            // CreateImportRecord merges them into the template.
                            _settingsMapping.LoadRecordValues( recordValuesXml, "/recordvalues" );
                            CreateImportRecord();
                            break;
                        case AcsCommands.GetBadgeIdColumnName:
                            // Returns the mapped source field name for CardNumber, not a card
                            // value.
                            CommandResult.ResultText = _settingsMapping.GetRecordField( "CardNumber" );
                            break;
                    }
                }
            }
            catch( Exception ex )
            {
                // Any failure in parsing or dispatch becomes UnknownError carrying the exception
                // message. The finally block still logs the end of the call.
                Logger.RecordMessage( "ExecuteCommand exception: " + ex.Message, LogBase.MessageType.Error );
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
            finally
            {
                Logger.RecordMessage( "ExecuteCommand: End", LogBase.MessageType.Info );
            }

            // Built after the catch, so callers get result XML on failure as well as on success.
            resultXml = CommandResult.GetResultXml();
            return ( CommandResult.ResultCode == AcsCommandResultCodes.Success );
            }
        }

        #region debug logging
        private void InitializeLogger()
        {
            if( Logger == null )
            {
                Logger = new Logger();

                // load common logger settings from config file if it exists
                var configFileName = Path.Combine( SystemUtils.AssemblyDirectory(), "ccure-config.xml" );
                ( (FileLog)Logger.GetLogger() ).LoadConfigFile( configFileName );
            }
            // for our connector; overide previous settings if any
            ( (FileLog)Logger.GetLogger() ).FileName = "ccure-connector.log";
            ( (FileLog)Logger.GetLogger() ).FileLocation = Path.GetTempPath();
        }
        #endregion

        /// <summary>
        /// Read, merge and file failures are recorded here as UnknownError and do not reach
        /// ExecuteCommand's catch.
        /// </summary>
        private void CreateImportRecord()
        {
            // sample output files located under the import dir:
            //  import1-addmod.xml (and .error, .results)

            string templateFile = Path.Combine( SystemUtils.AssemblyDirectory(), "{0}-{1}.xml" );
            string templateFileName = string.Format( templateFile, ConnectorName, ( CommandResult.Command == AcsCommands.DeleteVisitor ? "delete" : "addmod" ) );

            try
            {
                var xmlTemplate = File.ReadAllText( templateFileName );
                var command = _settingsMapping.ToMergedXml( xmlTemplate );
                ApplyCommand( command );
            }
            catch( Exception ex )
            {
                Logger.RecordMessage( "ExecuteCommand exception: " + ex.Message, LogBase.MessageType.Error );
                CommandResult.ResultCode = AcsCommandResultCodes.UnknownError;
                CommandResult.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// The command is written to the temp directory first and then moved, so the import
        /// directory only receives a file that is already fully written.
        /// </summary>
        private void ApplyCommand( string command )
        {
            // import files are either import#.xml or use mapped field name
            var importFileDir = _settingsMapping.GetRecordValue( "ImportPath" );

            // C-CURE requires a unique number (eg import#) as name; for us the name is never used, but it needs to follow the pattern
            const string pattern = "Import-{0}.xml";
            string importId = Guid.NewGuid().ToString();
            // Gives a name unique to each call, for example Import-<guid>.xml. GetResponse finds
            // the output files by appending .results, .error and .completed to this path.
            string fileName = string.Format(pattern, importId);

            var importFileName = Path.Combine( importFileDir, fileName ); // pattern changed: includes original so we don't have to know # to get .results, .error back and have to cleanup!
            var fileNamePath = Path.Combine( Path.GetTempPath(), fileName );   // we use temppath as subfolder doesn't exist in production and shouldn't!
            File.WriteAllText( fileNamePath, command );
            File.Move( fileNamePath, importFileName );

            Logger.RecordMessage( "Wrote import file" + ( File.Exists( importFileName ) ? string.Empty : " (missing)" ) + ": " + importFileName, LogBase.MessageType.Info );

            // Waits for the .results file, sets the final result code and message, and deletes the
            // import file and its output files.
            GetResponse.Parse( importFileName, CommandResult, isCleanup: true );
        }
    }
}
