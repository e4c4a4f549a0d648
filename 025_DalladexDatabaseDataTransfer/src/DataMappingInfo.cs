/*
 * Gathers the source and destination tables to transfer and, for each side, lists of mapped
 * columns grouped under string keys.
 */
using System.Collections.Generic;

namespace Dalladex.Database.DataTransfer
{
    public class DataMappingInfo
    {
        public List<DataTableMappingInfo> SourceTablesToTransfer { get; set; }
        public Dictionary<string, List<DataColumnMappingInfo>> SourceMappedFields { get; set; }
        public List<DataTableMappingInfo> DestinationTablesToTransfer { get; set; }
        public Dictionary<string, List<DataColumnMappingInfo>> DestinationMappedFields { get; set; }

        #region Constructors

        /// <summary>
        /// Starts all four collections empty so callers can add to them at once; the public setters
        /// can still replace them.
        /// </summary>
        public DataMappingInfo()
        {
            this.SourceTablesToTransfer = new List<DataTableMappingInfo>();
            this.SourceMappedFields = new Dictionary<string, List<DataColumnMappingInfo>>();

            this.DestinationTablesToTransfer = new List<DataTableMappingInfo>();
            this.DestinationMappedFields = new Dictionary<string, List<DataColumnMappingInfo>>();
        }

        #endregion
    }
}
