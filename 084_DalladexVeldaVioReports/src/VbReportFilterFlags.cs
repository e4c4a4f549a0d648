using System;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support to reading or writing an XML fragment containing a single integer representing an ActionTypeFlag enumerator.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("12D12A95-4076-4748-BF33-39D2CD423F56")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterFlags : IVbReportFilterFlags
    {
        /// <summary>
        /// Private: Flag filter
        /// </summary>
        private ReportFilterFlags _flagFilter;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterFlags()
        {
            // Starts with a fresh flag filter so the wrapper always has one to read and write.
            _flagFilter = new ReportFilterFlags();
        }

        /// <summary>
        /// Returns the flag filter.
        /// </summary>
        /// <returns>Reference to staged flag filter</returns>
        internal ReportFilterFlags GetFlagFilter()
        {
            return _flagFilter;
        }

        /// <summary>
        /// Stages a flag filter.
        /// </summary>
        /// <param name="flagFilter">Flag filter to stage</param>
        internal void SetFlagFilter(ReportFilterFlags flagFilter)
        {
            if (flagFilter == null)
            {
                _flagFilter = new ReportFilterFlags();
            }
            else
            {
                // Stores the caller's instance itself, so both sides share later changes.
                _flagFilter = flagFilter;
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="flagFilter">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterFlags flagFilter)
        {
            try
            {
                // Only a VbReportFilterFlags is accepted; any other implementation makes the cast
                // throw, which is handled and leaves the current filter unchanged.
                var vbReportFilterFlags = (VbReportFilterFlags)flagFilter;
                // A null argument resets to a default flag filter.
                if (vbReportFilterFlags == null)
                {
                    _flagFilter = new ReportFilterFlags();
                    return;
                }
                // Deep clones the source, so this wrapper and the source then change
                // independently.
                _flagFilter = vbReportFilterFlags._flagFilter.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Reads the contents of the report object into this object using XML.
        /// </summary>
        /// <param name="buffer">The object XML</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _flagFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Writes the contents of the report object using XML.
        /// </summary>
        /// <returns>The object XML</returns>
        public string WriteObject()
        {
            try
            {
                // Returns an empty string instead of throwing when writing fails.
                return _flagFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the flag option.
        /// </summary>
        /// <value>
        /// An index into the ActionTypeFlag enumeration.
        /// </value>
        public ActionTypeFlag FlagOption
        {
            get
            {
                try
                {
                    return _flagFilter.FlagOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the getter reports NoFlag rather than throwing to the scripting
                    // client.
                    return ActionTypeFlag.NoFlag;
                }
            }
            set
            {
                try
                {
                    _flagFilter.FlagOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
    }
}
