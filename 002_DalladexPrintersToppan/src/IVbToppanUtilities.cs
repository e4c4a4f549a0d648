using System;
using System.Runtime.InteropServices;

namespace Dalladex.Printers.Toppan
{
    /// <summary>
    ///  IVbToppanUtilities interface definition.
    /// </summary>
    [Guid("72FCE975-DBCC-4743-A14F-25BDA9917825")]
    [ComVisible(true)]
    public interface IVbToppanUtilities
    {
        #region Properities -------------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the front color file name.
        /// </summary>
        /// <value>
        /// The front color file name.
        /// </value>
        string FrontColorFileName { get; set; }

        /// <summary>
        /// Gets or sets the front uv file name.
        /// </summary>
        /// <value>
        /// The front uv file name.
        /// </value>
        string FrontUvFileName { get; set; }

        /// <summary>
        /// Gets or sets the back color file name.
        /// </summary>
        /// <value>
        /// The back color file name.
        /// </value>
        string BackColorFileName { get; set; }

        /// <summary>
        /// Gets or sets the back uv file name.
        /// </summary>
        /// <value>
        /// The back uv file name.
        /// </value>
        string BackUvFileName { get; set; }

        /// <summary>
        /// Gets or sets the track1 data.
        /// </summary>
        /// <value>
        /// The track1 data.
        /// </value>
        string Track1Data { get; set; }

        /// <summary>
        /// Gets or sets the track2 data.
        /// </summary>
        /// <value>
        /// The track2 data.
        /// </value>
        string Track2Data { get; set; }

        /// <summary>
        /// Gets or sets the track3 data.
        /// </summary>
        /// <value>
        /// The track3 data.
        /// </value>
        string Track3Data { get; set; }

        /// <summary>
        /// COM clients bind to this interface by its GUID and by the order of its members. Adding,
        /// removing or reordering members changes the layout that existing clients were built
        /// against, so new members belong after the last one.
        /// </summary>
        bool PrintingUvPanels { get; set; }


        /// <summary>
        /// Prints the specified printer name.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>True if print has been performed, false otherwise.</returns>
        bool PrintCard(string printerName);

        #endregion ------------------------------------------------------------------- Properities
    }
}
