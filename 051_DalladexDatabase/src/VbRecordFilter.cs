/*
 * Exposes a RecordFilter to COM as a dual interface, together with a CanFilterBeRun event that COM
 * clients can sink. The inner filter holds an ordered list of criteria, checks them against a
 * VbDalladexColumnList, renames tables and columns, and builds SQL match conditions using
 * VbLiterals. Every time the inner filter is replaced, this wrapper subscribes to its
 * CanFilterRunEvent. When that event fires, the handler wraps the raised filter in a fresh
 * VbRecordFilter and forwards it to COM subscribers, so their answer flows back through the ref
 * flag. Failures go to HandleException and are answered with defaults such as "", false, -1 or
 * null.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A720B97B-3126-45E7-BF48-4CD764AC51D2")]
    [ComSourceInterfaces(typeof(IVbRecordFilterEvents))]
    [ComVisible(true)]
    public class VbRecordFilter : IVbRecordFilter
    {

        #region >>Events<<
        /// <summary>
        /// canBeRun is passed by ref, so a subscriber's change to it is seen by the code that
        /// raised the event.
        /// </summary>
        public delegate void CanFilterBeRunHandler(VbRecordFilter recordFilter, ref bool canBeRun);
        public event CanFilterBeRunHandler CanFilterBeRun;
        #endregion


        #region >>Fields<<
        /// <summary>
        /// Replaced by SetRecordFilter and AssignObject; each replacement subscribes the new
        /// instance's event to this wrapper.
        /// </summary>
        private RecordFilter _recordFilter;
        #endregion


        public VbRecordFilter() {
            _recordFilter = new RecordFilter();
            // Without this subscription, CanFilterBeRun would never be raised for the initial
            // filter.
            _recordFilter.CanFilterRunEvent += CanFilterRunEventHandler;
        }

        public RecordFilter GetRecordFilter() {
            return _recordFilter;
        }

        /// <summary>
        /// A null argument resets to an empty filter. A non-null argument is deep-cloned, so edits
        /// made here do not reach the caller's RecordFilter.
        /// </summary>
        public void SetRecordFilter(RecordFilter filter) {
            try {
                if (filter == null) {
                    _recordFilter = new RecordFilter();
                    _recordFilter.CanFilterRunEvent += CanFilterRunEventHandler;
                } else {
                    _recordFilter = filter.DeepClone();
                    _recordFilter.CanFilterRunEvent += CanFilterRunEventHandler;
                }
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Unlike SetRecordFilter, a null argument leaves the current filter unchanged instead of
        /// resetting it.
        /// </summary>
        public void AssignObject(IVbRecordFilter filter) {
            try {
                if (filter == null) {
                    return;
                }
                var recFilter = (VbRecordFilter)filter;
                _recordFilter = recFilter._recordFilter.DeepClone();
                _recordFilter.CanFilterRunEvent += CanFilterRunEventHandler;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public void ReadObject(string buffer) {
            try {
                _recordFilter.ReadXml(buffer);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public string WriteObject() {
            try {
                return _recordFilter.WriteXml();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetSaveTag() {
            try {
                return _recordFilter.XmlTag;
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public bool IsSameAs(IVbRecordFilter filter) {
            try {
                if (filter == null) {
                    return false;
                }
                var vbRcdFilter = (VbRecordFilter)filter;
                return _recordFilter.IsSameAs(vbRcdFilter._recordFilter);
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }


        /// <summary>
        /// The getter returns -1 when reading the inner Id throws.
        /// </summary>
        public int Id {
            get {
                try {
                    return _recordFilter.Id;
                } catch (Exception ex) {
                    ex.HandleException();
                    return -1;
                }
            }

            set {
                try {
                    _recordFilter.Id = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public string Name {
            get {
                try {
                    return _recordFilter.Name;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }

            set {
                try {
                    _recordFilter.Name = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public JdoFilterOption FilterOption {
            get {
                try {
                    return _recordFilter.FilterOption;
                } catch (Exception ex) {
                    ex.HandleException();
                    return JdoFilterOption.DoNotFilter;
                }
            }

            set {
                try {
                    _recordFilter.FilterOption = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public string CustomSqlFilter {
            get {
                try {
                    return _recordFilter.CustomSqlFilter;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }

            set {
                try {
                    _recordFilter.CustomSqlFilter = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Returns the same value as the Id and Name properties, for callers that use method calls.
        /// </summary>
        public int GetId() {
            return Id;
        }

        public string GetName() {
            return Name;
        }
        public bool IsFilterValid(VbDalladexColumnList columnList) {
            try {
                // The error detail produced by the validation is discarded; callers get only true
                // or false.
                IncompleteFilterError filterError;
                return _recordFilter.IsValidFilter(columnList.GetList(), out filterError);
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }


        /// <summary>
        /// Validates the filter using only the column list passed in.
        /// </summary>
        public bool IsDisjointFilterValid(VbDalladexColumnList columnList) {
            try {
                return _recordFilter.IsValidForDisjointFilter(columnList.GetList());
            } catch (Exception ex) {
                ex.HandleException();
                return false;

            }
        }
        /// <summary>
        /// Passes the live column list; whatever the inner filter changes during synchronization is
        /// done on its own criteria in place.
        /// </summary>
        public bool Synchronize(VbDalladexColumnList columnList) {
            try {
                return _recordFilter.Synchronize(columnList.GetList());
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }
        public void RenameTable(string oldTableName, string newTableName) {
            try {
                _recordFilter.RenameTable(oldTableName, newTableName);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }
        public void RenameColumn(string tableName, string oldColumnName, string newColumnName) {
            try {
                _recordFilter.RenameColumn(tableName, oldColumnName, newColumnName);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }
        public string GetMatchCondition(VbLiterals vbLiterals, bool isForFilterProperty) {
            try {
                return _recordFilter.GetMatchCondition(vbLiterals.GetLiterals(), isForFilterProperty);
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetMatchConditionForValidation(VbLiterals vbLiterals) {
            try {
                return _recordFilter.GetMatchConditionForValidation(vbLiterals.GetLiterals());
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetDisjointMatchCondition(bool isForFilterProperty) {
            try {
                return _recordFilter.GetMatchConditionForDisjointRs(isForFilterProperty);
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }
        public bool AppendFilter(IVbRecordFilter filter, JdoFilterLogicalOperation logicalOperation, VbLiterals vbLiterals) {
            try {
                if (filter == null) {
                    return false;
                }
                var vbRecFilter = (VbRecordFilter)filter;
                // The other filter's inner object is passed directly, not cloned. Null returns
                // false before the cast.
                return _recordFilter.AppendFilter(vbRecFilter._recordFilter, logicalOperation, vbLiterals.GetLiterals());
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }

        public void AddCriteria(VbFilterCriteria criteria) {
            try {
                if (criteria == null) {
                    return;
                }
                // Adds the wrapper's inner FilterCriteria by reference, so later edits through
                // that VbFilterCriteria change this filter's list. Adding the same wrapper twice
                // puts the same instance in the list twice.
                _recordFilter.FilterCriteriaList.Add(criteria.GetFilterCriteria());
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public int GetCriteriaCount() {
            try {
                // Returns 0 for a missing filter or list and -1 only on failure, so a caller can
                // tell the two cases apart.
                if (_recordFilter == null || _recordFilter.FilterCriteriaList == null) {
                    return 0;
                }
                return _recordFilter.FilterCriteriaList.Count;
            } catch (Exception ex) {
                ex.HandleException();
                return -1;
            }
        }
        public VbFilterCriteria GetCriteriaAtIndex(int index) {
            try {
                // Valid indexes run from 0 to Count-1; with three criteria, index 3 or -1 returns
                // null.
                if (index < 0 || index >= _recordFilter.FilterCriteriaList.Count) {
                    return null;
                }
                var filterCriteria = _recordFilter.FilterCriteriaList[index];
                var vbFiltrCriteria = new VbFilterCriteria();
                // Shares the list element instead of copying it, so setting properties on the
                // returned wrapper edits this filter's criteria.
                vbFiltrCriteria.SetFilterCriteria(filterCriteria);
                return vbFiltrCriteria;
            } catch (Exception ex) {
                ex.HandleException();
                return null;
            }
        }
        public VbFilterCriteria GetCriteriaForColumnName(string name) {
            try {
                if (String.IsNullOrEmpty(name)) {
                    return null;
                }
                var filterCriteria = _recordFilter.GetFilterCriteriaForColumnName(name);

                // Returns a deep clone through the copying constructor, so unlike
                // GetCriteriaAtIndex, edits to the result do not change this filter.
                return filterCriteria == null ? null : new VbFilterCriteria(filterCriteria);
            } catch (Exception ex) {
                ex.HandleException();
                return null;
            }
        }
        public void ClearCriteriaList() {
            try {
                _recordFilter.FilterCriteriaList.Clear();
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        private void CanFilterRunEventHandler(RecordFilter filter, ref bool canFilterBeRun) {
            try {
                // With no subscribers, the flag keeps whatever value the raiser set.
                if (CanFilterBeRun == null) {
                    return;
                }
                var recFilter = new VbRecordFilter();
                // SetRecordFilter deep-clones the raised filter and subscribes the new wrapper, so
                // subscribers see a copy; changes they make to it do not reach the original, and
                // only the ref flag returns.
                recFilter.SetRecordFilter(filter);
                CanFilterBeRun(recFilter, ref canFilterBeRun);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }
    }

}
