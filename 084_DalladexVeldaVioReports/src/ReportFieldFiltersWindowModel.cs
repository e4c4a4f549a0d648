/*
 * Carries the settings a report field filter window is opened with and the values read back from
 * it. FieldFilters is deep-cloned on every assignment, while LogFieldList keeps the instance it is
 * given. Both properties replace null with a new empty object, so code that reads the model never
 * gets null from them.
 */
using System;
using Dalladex.RecordLookup;

namespace Dalladex.VeldaVio.Reports
{
    public class ReportFieldFiltersWindowModel
    {
        public Boolean IsForHostBorrower { get; set; }

        public String Title { get; set; }

        public String Description { get; set; }

        private ReportFilterLookupSearchFields _fieldFilters;
        public ReportFilterLookupSearchFields FieldFilters
        {
            get
            {
                return _fieldFilters;
            }
            set
            {
                if (value == null)
                {
                    _fieldFilters = new ReportFilterLookupSearchFields();
                }
                else
                {
                    _fieldFilters = value.DeepClone();
                }
            }
        }

        private VbRecordLookupLogFields _logFieldList;
        public VbRecordLookupLogFields LogFieldList
        {
            get
            {
                return _logFieldList;
            }
            set
            {
                // Unlike FieldFilters, a non-null list is not cloned, so the model and whoever
                // assigned the list hold the same object.
                if (value == null)
                {
                    _logFieldList = new VbRecordLookupLogFields();
                }
                else
                {
                    _logFieldList = value;
                }
            }
        }
    }
}
