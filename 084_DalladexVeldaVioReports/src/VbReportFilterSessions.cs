using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// COM wrapper around ReportFilterSessions. Failures are handled inside and reported through
    /// fallback return values.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("04551ED3-D71D-4B9E-BCA2-94F1D507C8EF")]
    [ComVisible(true)]
    public class VbReportFilterSessions : IVbReportFilterSessions
    {
        /// <summary>
        /// The module level filter which is saved in this object.
        /// </summary>
        private ReportFilterSessions _sessionFilter;

        /// <summary>
        /// The default constructor which creates the objects used by the caller.
        /// </summary>
        public VbReportFilterSessions()
        {
            _sessionFilter = new ReportFilterSessions();
        }

        /// <summary>
        /// This is called internally to get the kept object.
        /// </summary>
        /// <returns>a valid ReportFilterSessions object.</returns>
        internal ReportFilterSessions GetSessionFilter()
        {
            // Returns the inner object itself. Callers that store it share it with this wrapper.
            return _sessionFilter;
        }

        /// <summary>
        /// This method sets the kept object with data that it is passed - this is called internally.
        /// </summary>
        /// <param name="sessionFitler">The object to be set.</param>
        internal void SetSessionFilter(ReportFilterSessions sessionFitler)
        {
            // Null is replaced with a new empty filter, so _sessionFilter is never null.
            if (sessionFitler == null)
            {
                _sessionFilter = new ReportFilterSessions();
            }
            else
            {
                // Stored by reference, not cloned.
                _sessionFilter = sessionFitler;
            }
        }

        /// <summary>
        /// This method assigns the current object with the contents of the passed object.
        /// </summary>
        /// <param name="sessionFilter">a valid VbReportFilterSessions object</param>
        public void AssignObject(IVbReportFilterSessions sessionFilter)
        {
            try
            {
                // Only the concrete type is accepted. Another implementation makes the cast throw,
                // and the current filter is kept.
                VbReportFilterSessions tempSessionFilter = (VbReportFilterSessions)sessionFilter;
                if (tempSessionFilter == null)
                {
                    _sessionFilter = new ReportFilterSessions();
                }
                else
                {
                   // Deep clone, so the two wrappers stay independent.
                   _sessionFilter = tempSessionFilter._sessionFilter.DeepClone();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This method gets the Xml from the buffer to fill the object.
        /// </summary>
        /// <param name="buffer">A string buffer with the Xml</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _sessionFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This method transforms the object into its Xml buffer.
        /// </summary>
        /// <returns>a valid string that contains the Xml with the object information.  If the Xml is an empty string, the object data are invalid.</returns>
        public string WriteObject()
        {
            try
            {
                return _sessionFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public ReportFilterSessions.LogChoiceSession SessionOption
        {
            get
            {
                try
                {
                    return _sessionFilter.SessionOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // AllSessions is returned only when the read fails.
                    return ReportFilterSessions.LogChoiceSession.AllSessions;
                }
            }
            set
            {
                try
                {
                    _sessionFilter.SessionOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbStringList SessionList
        {
            get
            {
                try
                {
                    // The getter returns a new VbStringList, so editing it does not change the
                    // filter until it is assigned back.
                    return new VbStringList(_sessionFilter.SessionList);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return new VbStringList();
                }
            }
            set
            {
                try
                {
                    // Setting null empties the existing list, unlike the filter setters, which
                    // ignore null.
                    if (value == null)
                    {
                        _sessionFilter.SessionList.Clear();
                    }
                    else
                    {
                        // Copied into a new List so that later changes to the caller's
                        // VbStringList do not reach the filter.
                        _sessionFilter.SessionList = value.StringList.ToList();
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
    }
}
