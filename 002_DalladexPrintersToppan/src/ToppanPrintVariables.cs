namespace Dalladex.Printers.Toppan
{
    /// <summary>
    ///   Holds information related to printing.
    /// </summary>
    public class ToppanPrintVariables
    {
        #region Properities -------------------------------------------------------------------------

        /// <summary>
        /// Gets or sets the front color file name.
        /// </summary>
        /// <value>
        /// The front color file name.
        /// </value>
        public string FrontColorFileName { get; set; }

        /// <summary>
        /// Gets or sets the front uv file name.
        /// </summary>
        /// <value>
        /// The front uv file name.
        /// </value>
        public string FrontUvFileName { get; set; }

        /// <summary>
        /// Gets or sets the back color file name.
        /// </summary>
        /// <value>
        /// The back color file name.
        /// </value>
        public string BackColorFileName { get; set; }

        /// <summary>
        /// Gets or sets the back uv file name.
        /// </summary>
        /// <value>
        /// The back uv file name.
        /// </value>
        public string BackUvFileName { get; set; }

        /// <summary>
        /// Gets or sets the track1 data.
        /// </summary>
        /// <value>
        /// The track1 data.
        /// </value>
        public string Track1Data { get; set; }

        /// <summary>
        /// Gets or sets the track2 data.
        /// </summary>
        /// <value>
        /// The track2 data.
        /// </value>
        public string Track2Data { get; set; }

        /// <summary>
        /// Gets or sets the track3 data.
        /// </summary>
        /// <value>
        /// The track3 data.
        /// </value>
        public string Track3Data { get; set; }

        #endregion ------------------------------------------------------------------- Properities
    }
}
