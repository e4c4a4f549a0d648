using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// COM wrapper around ReportFilterCardSources. Failures are handled inside and reported through
    /// fallback return values.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("111E712E-E7D3-4DF8-8DE2-03F6C9E0B352")]
    [ComVisible(true)]
    public class VbReportFilterCardSource : IVbReportFilterCardSource
    {
        /// <summary>
        /// The module level filter which is saved in this object.
        /// </summary>
        private ReportFilterCardSources _cardSourceFilter;

        /// <summary>
        /// The default constructor which creates the objects used by the caller.
        /// </summary>
        public VbReportFilterCardSource()
        {
            _cardSourceFilter = new ReportFilterCardSources();
        }

        /// <summary>
        /// This is called internally to get the kept object.
        /// </summary>
        /// <returns>a valid ReportFilterCardSource object.</returns>
        internal ReportFilterCardSources GetCardSourceFilter()
        {
            // Returns the shared inner object, not a copy.
            return _cardSourceFilter;
        }

        /// <summary>
        /// This method sets the kept object with data that it is passed - this is called internally.
        /// </summary>
        /// <param name="cardSourceFilter">The object to be set.</param>
        internal void SetCardSourceFilter(ReportFilterCardSources cardSourceFilter)
        {
            // Null becomes a new empty filter, so _cardSourceFilter is never null.
            if (cardSourceFilter == null)
            {
                _cardSourceFilter = new ReportFilterCardSources();
            }
            else
            {
                _cardSourceFilter = cardSourceFilter;
            }
        }

        /// <summary>
        /// This method assigns the current object with the contents of the passed object.
        /// </summary>
        /// <param name="cardSourceFilter">a valid VbReportFilterCardSource object</param>
        public void AssignObject(IVbReportFilterCardSource cardSourceFilter)
        {
            try
            {
                // Only the concrete type is accepted. A failed cast keeps the current filter.
                VbReportFilterCardSource tempCardSourceFilter = (VbReportFilterCardSource)cardSourceFilter;
                if (tempCardSourceFilter == null)
                {
                    _cardSourceFilter = new ReportFilterCardSources();
                }
                else
                {
                   // Deep clone, so the two wrappers are independent.
                   _cardSourceFilter = tempCardSourceFilter._cardSourceFilter.DeepClone();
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
                _cardSourceFilter.ReadXml(buffer);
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
                return _cardSourceFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public ReportFilterCardSources.LogChoiceCardSources CardSourceOption
        {
            get
            {
                try
                {
                    return _cardSourceFilter.CardSourceOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // AllCardholderGroups is returned only when the read fails.
                    return ReportFilterCardSources.LogChoiceCardSources.AllCardholderGroups;
                }
            }
            set
            {
                try
                {
                    _cardSourceFilter.CardSourceOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbStringList CardSourceList
        {
            get
            {
                try
                {
                    VbStringList tempList = new VbStringList();
                    foreach (int cardSourceId in _cardSourceFilter.CardSourceList)
                    {
                        // IDs are passed as invariant-culture strings. For example, 42 becomes
                        // "42".
                        tempList.Add(cardSourceId.ToString(CultureInfo.InvariantCulture));
                    }
                    return tempList;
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
                    // Cleared before the null check, so setting null leaves an empty list.
                    _cardSourceFilter.CardSourceList.Clear();
                    if (value == null) { return; }
                    foreach (string listItem in value.StringList)
                    {
                        int cardSource;
                        // Entries that are not integers, such as "abc", are dropped.
                        if (int.TryParse(listItem, out cardSource))
                        {
                            _cardSourceFilter.CardSourceList.Add(cardSource);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public bool AllowOverride
        {
            get
            {
                try
                {
                    return _cardSourceFilter.AllowOverride;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _cardSourceFilter.AllowOverride = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public bool IsSameAs(VbReportFilterCardSource cardSourceFilter)
        {
            try
            {
                // If cardSourceFilter is null, a NullReferenceException is raised, handled, and
                // false is returned.
                return _cardSourceFilter.IsSameAs(cardSourceFilter._cardSourceFilter);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public void AddCardSourceToSelection(int id)
        {
            try
            {
                _cardSourceFilter.AddCardSourceToSelection(id);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void SynchronizeSelection(VbStringList idList)
        {
            try
            {
                List<int> tempList = new List<int>();
                // A null idList throws, is handled, and the selection is left unsynchronized.
                // Entries that are not integers are skipped before syncing.
                foreach (string listItem in idList.StringList)
                {
                    int id;
                    if (int.TryParse(listItem, out id))
                    {
                        tempList.Add(id);
                    }
                }
                _cardSourceFilter.SynchronizeSelection(tempList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
    }
}
