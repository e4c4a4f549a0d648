using System.Runtime.InteropServices;  
using System;
using SyneRa.Exceptions;  
using SyneRa;
using Dalladex.RecordLookup;
using Dalladex.RecordLookup.Vb6Connectors;

namespace Dalladex.TaskWizards.LibraryCheckOut
{
    /// <summary>
    /// Interface to be implemented with a ComVisible DUAL interface.  This interfcae will be implemented by the Library CheckOut VB6 Connector
    /// </summary>
    [Guid("946D4AD5-37F9-4C13-8772-1FAA9BA5332D"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
    public interface ILibraryCheckOutVb6Connector
    {
        /// <summary>
        /// Saves the workstation task settings in an encrypted string to be persisted in the DDF file.
        /// </summary>
        /// <returns>The encrypted string of the workstation task settings.</returns>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        string SaveTag();

        /// <summary>
        /// This method reads the workstation task settings from an encrypted XML string read from a DDF file.
        /// </summary>
        /// <param name="xml">The encrypted XML string to read from.</param>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        void ReadXml(string xml);

        /// <summary>
        /// This method writes the workstation task settings to an encrypted XML string to be persisted in the DDF file.
        /// </summary>
        /// <returns>The encrypted XML string.</returns>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        string WriteXml();

        /// <summary>
        /// This method clones the settings object.
        /// </summary>
        /// <param name="libraryCheckOutVb6Connector">The connector whose settings are cloned.</param>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        void Clone(LibraryCheckOutVb6Connector libraryCheckOutVb6Connector);

        /// <summary>
        /// This method calles the borrower look settings window.
        /// </summary>
        /// <returns>True, or False</returns>
        bool ShowBorrowerLookupSettingsWindow();

        /// <summary>
        /// This method shows the manual update settings window.
        /// </summary>
        /// <param name="columns">Columns</param>
        /// <returns>true if settings were saved; false otherwise.</returns>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        bool ShowManualUpdatesSettingsWindow(VbStringList columns);

        /// <summary>
        /// This method shows the configuration settings window.
        /// </summary>
        /// <returns>True or false</returns>
        bool ShowSettingsWindow();

        /// <summary>
        /// Boolean indicating if borrower lookup is enabled.
        /// </summary>
        bool EnableBorrowerLookup { get; set; }

        /// <summary>
        /// Boolean indicating if manual updating is enabled.
        /// </summary>
        bool EnableManualUpdates { get; set; }

        /// <summary>
        /// Boolean indicating if loan period check is enabled.
        /// </summary>
        bool EnableLoanPeriod { get; set; }

        /// <summary>
        /// This method gets the borrower lookup log field.
        /// </summary>
        /// <returns>The borrower lookup log field</returns>
        VbRecordLookupLogFields GetBorrowerLookupLogFields();

        /// <summary>
        /// This metod determines if borrower lookup is configured.
        /// </summary>
        /// <returns>True if configured false otherwise</returns>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
        bool IsBorrowerLookupConfigured();

        /// <summary>
        /// This method determines if manual updating is configured.
        /// </summary>
        /// <returns>True if configured false otherwise</returns>
        /// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>   
        bool IsManualUpdatesConfigured();

        /// <summary>
        /// This method determines if loan period setting is configured.
        /// </summary>
        /// <returns>True/false</returns>
        bool IsLoanPeriodConfigured();

        /// <summary>
        /// This method gets the borrower lookup settings for VB
        /// </summary>
        /// <returns>borrower lookup settings</returns>
        BorrowerLookupVb6Connector GetBorrowerLookupSettings();
    }
}
