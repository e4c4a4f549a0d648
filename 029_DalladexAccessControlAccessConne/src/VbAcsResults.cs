using System;
using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// VB6 wrapper class - AcsResults
    /// </summary>
    [Guid("0973E214-1215-4D62-AE30-B43A27DDC0B5")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbAcsResults : IVbAcsResults
    {
        #region Internal used fields

        /// <summary>
        /// The command result
        /// </summary>
        private CommandResult _result;
        #endregion

        #region Constructor & Set method

        /// <summary>
        /// Initializes a new instance of the <see cref="VbAcsResults"/> class.
        /// </summary>
        public VbAcsResults()
        {
            // Starts with an empty result so every getter has an object to read before
            // SetCommandResult is called.
            _result = new CommandResult();
        }

        /// <summary>
        /// Sets the command result.
        /// </summary>
        /// <param name="results">The results.</param>
        public void SetCommandResult(CommandResult results)
        {
            // Keeps a deep copy, so later changes to the caller's CommandResult do not show
            // through this COM object; a null argument throws here.
            _result = results.DeepClone();
        }
        #endregion

        #region IVbAcsResults implementation

        /// <summary>
        /// Gets the result code.
        /// </summary>
        public AcsCommandResultCodes ResultCode
        {
            get
            {
                // Each getter catches everything, so no managed exception crosses the COM boundary
                // into the VB6 caller.
                try
                {
                    return _result.ResultCode;
                }
                catch (Exception exp)
                {
                    exp.HandleException();
                    // On failure the caller sees UnknownError instead of an error raised in
                    // VB6.
                    return AcsCommandResultCodes.UnknownError;
                }
            }
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        public AcsCommands Command
        {
            get
            {
                try
                {
                    return _result.Command;
                }
                catch (Exception exp)
                {
                    exp.HandleException();
                    // Unknown is the fallback when the command cannot be read.
                    return AcsCommands.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                try
                {
                    return _result.ErrorMessage;
                }
                catch (Exception exp)
                {
                    exp.HandleException();
                    // An empty string stands in for a message that could not be read.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the result text.
        /// </summary>
        public string ResultText
        {
            get
            {
                try
                {
                    return _result.ResultText;
                }
                catch (Exception exp)
                {
                    exp.HandleException();
                    // As with ErrorMessage, failure gives an empty string, not null.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the db column updates.
        /// </summary>
        public IVb6TokenValueDictionary DbColumnUpdates
        {
            get
            {
                try
                {
                    // Hands VB6 the column-update view built by GetColumnUpdates, not the managed
                    // collection itself.
                    return _result.DbColumnUpdates.GetColumnUpdates();
                }
                catch (Exception exp)
                {
                    exp.HandleException();
                }
                // VB6 receives Nothing when the updates could not be read, so callers must test
                // for it.
                return null; 
            }
        }
        #endregion
    }
}
