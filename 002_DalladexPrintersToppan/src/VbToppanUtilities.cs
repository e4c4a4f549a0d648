using System;
using System.Runtime.InteropServices;

namespace Dalladex.Printers.Toppan
{
    /// <summary>
    ///   Provides COM interoperability for printing variables in Toppan printers.
    /// </summary>
    [Guid("94D7AE90-0532-43DC-9DC4-36236CB513F5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbToppanUtilities : IVbToppanUtilities
    {
        /// <summary>
        /// The store passed to the print manager; every COM property below reads or writes it.
        /// </summary>
        private ToppanPrintVariables _printVariables;

        /// <summary>
        ///   Initializes a new instance of the <see cref="Dalladex.Printers.Toppan.VbToppanUtilities"/> class.
        /// </summary>
        public VbToppanUtilities() 
        {
            _printVariables = new ToppanPrintVariables();

            // Every value starts as an empty string rather than null, so a client reading a
            // property before setting it gets an empty string. Empty file names also skip the UV
            // and colour steps when printing.
            FrontColorFileName = string.Empty;
            FrontUvFileName = string.Empty;
            BackColorFileName = string.Empty;
            BackUvFileName = string.Empty;

            Track1Data = string.Empty;
            Track2Data = string.Empty;
            Track3Data = string.Empty;

            PrintingUvPanels = false;
        }

        #region Properities -------------------------------------------------------------------------

        #region IVbToppanUtilities Members

        /// <summary>
        /// Gets or sets the front color file name.
        /// </summary>
        /// <value>
        /// The front color file name.
        /// </value>
        public string FrontColorFileName
        {
            // A getter never creates the store; while the store is null, every property reads as
            // an empty string.
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.FrontColorFileName; 
            }
            set 
            {
                // Recreates the store if needed so that a setter never fails on a null store.
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.FrontColorFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the front uv file name.
        /// </summary>
        /// <value>
        /// The front uv file name.
        /// </value>
        public string FrontUvFileName
        {
            get { return _printVariables == null ? string.Empty : _printVariables.FrontUvFileName; }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.FrontUvFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the back color file name.
        /// </summary>
        /// <value>
        /// The back color file name.
        /// </value>
        public string BackColorFileName
        {
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.BackColorFileName; }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.BackColorFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the back uv file name.
        /// </summary>
        /// <value>
        /// The back uv file name.
        /// </value>
        public string BackUvFileName
        {
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.BackUvFileName; 
            }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.BackUvFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the track1 data.
        /// </summary>
        /// <value>
        /// The track1 data.
        /// </value>
        public string Track1Data
        {
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.Track1Data;
            }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.Track1Data = value;
            }
        }

        /// <summary>
        /// Gets or sets the track2 data.
        /// </summary>
        /// <value>
        /// The track2 data.
        /// </value>
        public string Track2Data
        {
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.Track2Data; 
            }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.Track2Data = value;
            }
        }

        /// <summary>
        /// Gets or sets the track3 data.
        /// </summary>
        /// <value>
        /// The track3 data.
        /// </value>
        public string Track3Data
        {
            get 
            {
                return _printVariables == null ? string.Empty : _printVariables.Track3Data;
            }
            set 
            {
                if (_printVariables == null)
                    _printVariables = new ToppanPrintVariables();
                _printVariables.Track3Data = value;
            }
        }

        #endregion

        public bool PrintingUvPanels { get; set; }

        #endregion ------------------------------------------------------------------- Properities

        #region IVbToppanUtilities Members

        /// <summary>
        /// Prints the specified printer name.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>True if print has been performed, false otherwise.</returns>
        public bool PrintCard(string printerName)
        {
            // A new manager for each call, so no page state carries over from an earlier print.
            var printer = new ToppanPrintManager();
            // Failures come back as false rather than as an exception, because the manager handles
            // them itself.
            return printer.PrintCardsWithUv(printerName, _printVariables);
        }

        #endregion
    }
}
