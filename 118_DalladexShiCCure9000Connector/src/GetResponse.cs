using System;
using System.IO;
using System.Xml;

using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.ShiCCure9000Connector
{
    public static class GetResponse
    {
        public enum EResult { Tbd, Deleted, Imported, Rejected, Updated };

        public static void Parse( string importFileName, CommandResult commandResult, bool isCleanup )
        {
            // A Success code is turned into UnknownError up front, so every early return below reports
            // failure; only the last line sets Success again.
            if( commandResult.ResultCode == AcsCommandResultCodes.Success )
                commandResult.ResultCode = AcsCommandResultCodes.UnknownError; // in case it doesn't get set to pass!

            // ccure generates 3 "output" files
            //   1. .completed: just indicates process completed
            //   2. .error: errors if encountered
            //   3. .results: summary of import results

            string pathErrorFile = importFileName + ".error";   // errors if encountered
            string pathResultsFile = importFileName + ".results";   // summary of import results
            string pathCompletedFile = importFileName + ".completed";   // process completed

            string xmlTopNode = "/CrossFire/SoftwareHouse.CrossFire.Common.Objects.ImportResult";

            XmlNode xmlNodeResult = null;
            // Waits up to 10000 ms, checking every 100 ms, for C-CURE to write the .results file;
            // a timeout leaves the code at ConnectionTimeout.
            if( !Utilities.WaitForFile( pathResultsFile, 10000, 100 ) )
            {
                commandResult.ResultCode = AcsCommandResultCodes.ConnectionTimeout;
                commandResult.ErrorMessage = ".results file missing or locked";
            }
            else
            {
                var docResults = XmlUtilities.LoadXmlFile( pathResultsFile );
                if( docResults == null || ( xmlNodeResult = docResults.SelectSingleNode( xmlTopNode ) ) == null )
                    commandResult.ErrorMessage = ".results file missing, locked or has unexpected XML schema";
            }

            // Cleanup runs before the error check so the import file and its outputs are removed
            // even when the results could not be read.
            if( isCleanup )
            {
                if( File.Exists( importFileName ) )
                    File.Delete( importFileName );

                if( File.Exists( pathErrorFile ) )
                    File.Delete( pathErrorFile );

                if( File.Exists( pathResultsFile ) )
                    File.Delete( pathResultsFile );

                if( File.Exists( pathCompletedFile ) )
                    File.Delete( pathCompletedFile );
            }

            // Any message set above means xmlNodeResult is unusable, so parsing stops with the
            // failure code already in place.
            if( !string.IsNullOrEmpty( commandResult.ErrorMessage ) )
                return;

            var result = EResult.Tbd;
            try
            {
                // check for errors
                commandResult.ErrorMessage = xmlNodeResult.SelectSingleNode( "ErrorLogFile" ).InnerText;
                if( !string.IsNullOrEmpty( commandResult.ErrorMessage ) )
                    commandResult.ErrorMessage = "See C-CURE ImportLogs error log file: " + commandResult.ErrorMessage;

                // check command result
                foreach( var enumResult in Enum.GetValues( typeof( EResult ) ) )
                {
                    string xmlTag = ( "NoOfRecords" + enumResult );
                    XmlNode xmlNode = xmlNodeResult.SelectSingleNode( xmlTag );
                    bool isMatch = ( xmlNode == null ? "0" : xmlNode.InnerText ) == "1";
                    if( isMatch )
                    {
                        result = (EResult)enumResult;
                        break;
                    }
                }
            }
            catch( Exception ex )
            {
                // A missing ErrorLogFile node throws here; result stays Tbd, and the Tbd branch
                // below then replaces this message.
                commandResult.ErrorMessage = ex.Message;
            }

            // Rejected returns with the UnknownError code and the ErrorLogFile message set above.
            if( result == EResult.Rejected )
                return;

            if( result == EResult.Tbd )
            {
                commandResult.ErrorMessage = commandResult.Command + " operation skipped: no record added, modified or deleted";
                return;
            }

            // A delete that reports Imported or Updated still passes, but carries this message.
            if( commandResult.Command == AcsCommands.DeleteVisitor && result != EResult.Deleted )
                commandResult.ErrorMessage = "Requested delete visitor operation did not complete as expected";

            commandResult.ResultCode = AcsCommandResultCodes.Success;
        }

    }
}
