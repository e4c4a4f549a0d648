/*
 * Exposes one filter condition to COM callers by forwarding each property and method to a wrapped
 * FilterCriteria. A condition is a left value, a compare method, a right value, an optional
 * parenthesis on each side and a logical operation that joins it to the next condition. Whether
 * the wrapper shares the inner object or copies it depends on how it was built. The FilterCriteria
 * constructor and AssignObject take deep clones, while SetFilterCriteria keeps the given
 * reference. Failures go to HandleException, and getters then return an empty string or a None
 * value.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5DAF317F-F5C8-47E9-8AA6-9D75BAE1B867")]
    [ComVisible(true)]
    public class VbFilterCriteria : IVbFilterCriteria
    {

        #region >>Fields<<
        /// <summary>
        /// Never left null: every path that assigns it substitutes a new FilterCriteria when given
        /// null.
        /// </summary>
        private FilterCriteria _filterCriteria;
        #endregion

        public VbFilterCriteria() {
            _filterCriteria = new FilterCriteria();
        }

        /// <summary>
        /// Deep-clones the argument, so later edits through this wrapper do not reach the caller's
        /// object; VbRecordFilter.GetCriteriaForColumnName relies on this.
        /// </summary>
        public VbFilterCriteria(FilterCriteria filterCriteria) {
            if (filterCriteria == null) {
                _filterCriteria = new FilterCriteria();
            } else {
                _filterCriteria = filterCriteria.DeepClone();
            }
        }

        /// <summary>
        /// Stores the reference itself, without cloning. A wrapper built this way by
        /// GetCriteriaAtIndex therefore edits the criteria held in the record filter's list
        /// directly.
        /// </summary>
        internal void SetFilterCriteria(FilterCriteria filterCriteria) {
            try {
                if (filterCriteria == null) {
                    _filterCriteria = new FilterCriteria();
                } else {
                    _filterCriteria = filterCriteria;
                }
            } catch (Exception ex) {
                ex.HandleException();
            }
        }


        public FilterCriteria GetFilterCriteria() {
            return _filterCriteria;
        }

        public void AssignObject(IVbFilterCriteria filterCriteria) {
            try {
                // A null argument or a different IVbFilterCriteria implementation throws inside
                // the try, leaving the current criteria unchanged.
                var vbFilterCriteria = (VbFilterCriteria)filterCriteria;
                _filterCriteria = vbFilterCriteria._filterCriteria.DeepClone();
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Reads the XML into the existing inner object rather than replacing it, so wrappers
        /// sharing that object see the loaded values.
        /// </summary>
        public void ReadObject(string buffer) {
            try {
                _filterCriteria.ReadXml(buffer);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Returns an empty string after a failure, which cannot be told apart from an empty
        /// serialization by the return value alone.
        /// </summary>
        public string WriteObject() {
            try {
                return _filterCriteria.WriteXml();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetSaveTag() {
            try {
                return _filterCriteria.XmlTag;
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        /// <summary>
        /// Like the other properties below, this passes straight through to the inner object; the
        /// getter falls back to an empty string or None only when access throws.
        /// </summary>
        public string BeginParenthesis {
            get {
                try {
                    return _filterCriteria.BeginParenthesis;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }

            set {
                try {
                    _filterCriteria.BeginParenthesis = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }
        public DalladexCompareMethod CompareMethod {
            get {
                try {
                    return _filterCriteria.CompareMethod;
                } catch (Exception ex) {
                    ex.HandleException();
                    return DalladexCompareMethod.None;
                }
            }

            set {
                try {
                    _filterCriteria.CompareMethod = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }
        public string EndParenthesis {
            get {
                try {
                    return _filterCriteria.EndParenthesis;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }

            set {
                try {
                    _filterCriteria.EndParenthesis = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }
        public JdoFilterLogicalOperation LogicalOperation {
            get {
                try {
                    return _filterCriteria.LogicalOperation;
                } catch (Exception ex) {
                    ex.HandleException();
                    return JdoFilterLogicalOperation.None;
                }
            }

            set {
                try {
                    _filterCriteria.LogicalOperation = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }
        /// <summary>
        /// Sets only the kind of value. SetLeftValue must be called separately to set the value
        /// itself.
        /// </summary>
        public void SetLeftValueType(JdoColumnValueType leftValueType) {
            try {
                _filterCriteria.LeftValue.ColumnValueType = leftValueType;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public void SetLeftValue(string value) {
            try {
                _filterCriteria.LeftValue.Value = value;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public string GetLeftValue() {
            try {
                // The stored value is converted with ToString; any exception during that
                // conversion is reported and yields an empty string.
                return _filterCriteria.LeftValue.Value.ToString();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public void SetRightValueType(JdoColumnValueType rightValueType) {
            try {
                _filterCriteria.RightValue.ColumnValueType = rightValueType;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public  void SetRightValue(string value) {
            try {
                _filterCriteria.RightValue.Value = value;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public string GetRightValue() {
            try {
                return _filterCriteria.RightValue.Value.ToString();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetMatchCondition(VbLiterals literals, bool forFilterProperty) {
            try {
                // The SQL text depends on the database literals passed in, so the same criteria
                // can produce different text for different VbLiterals.
                return _filterCriteria.GetMatchCondition(literals.GetLiterals(), forFilterProperty);
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        /// <summary>
        /// Writes every field of the existing inner object in place, so a wrapper obtained from
        /// GetCriteriaAtIndex changes the record filter's entry. If one assignment throws, the
        /// assignments before it stay applied.
        /// </summary>
        public void BuildFilterCriteria(string beginParenthesis, string columnName, string columnValue, JdoColumnValueType columnType, DalladexCompareMethod compareMethod, JdoFilterLogicalOperation logicalOperator, string endParenthesis) {
            try {
                _filterCriteria.BeginParenthesis = beginParenthesis;
                // The left side is always treated as a column name. Only the right side takes its
                // kind from columnType, for example a literal value compared against the named
                // column.
                _filterCriteria.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
                _filterCriteria.LeftValue.Value = columnName;
                _filterCriteria.RightValue.ColumnValueType = columnType;
                _filterCriteria.RightValue.Value = columnValue;
                _filterCriteria.CompareMethod = compareMethod;
                _filterCriteria.LogicalOperation = logicalOperator;
                _filterCriteria.EndParenthesis = endParenthesis;

            } catch (Exception ex) {
                ex.HandleException();
            }
        }

    }
}
