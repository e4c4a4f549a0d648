/*
 * Exposes a SelectRecordFilterChoice to COM. That object pairs a JdoFilterChoice with a
 * RecordFilter and builds SQL text from them using VbLiterals. The wrapper listens to the inner
 * object's CanFilterRunEvent and raises its own CanFilterBeRun with a VbRecordFilter copy of the
 * filter concerned. Unlike VbRecordFilter, it detaches the handler from an inner object before
 * replacing it, and it answers false itself when nobody is subscribed. Failures go to
 * HandleException and are answered with "", false, None or null.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("DEA30C83-4FB7-4700-A085-8312E9AEC760")]
    [ComSourceInterfaces(typeof(IVbSelectRecordFilterChoiceEvents))]
    [ComVisible(true)]
    public class VbSelectRecordFilterChoice : IVbSelectRecordFilterChoice
    {
        #region >>Events<<
        /// <summary>
        /// Same signature as VbRecordFilter's delegate; canBeRun returns by ref to the raiser of
        /// the inner event.
        /// </summary>
        public delegate void CanFilterBeRunHandler(VbRecordFilter recordFilter, ref bool canBeRun);
        public event CanFilterBeRunHandler CanFilterBeRun;
        #endregion
        #region >>Fields<<
        /// <summary>
        /// Created in the constructor and replaced only by AssignObject; exactly one handler
        /// subscription is kept on the current instance.
        /// </summary>
        private SelectRecordFilterChoice _selectFilterChoice;
        #endregion

        public VbSelectRecordFilterChoice() {
            _selectFilterChoice = new SelectRecordFilterChoice();
            // Subscribes so that requests raised by the inner choice reach COM subscribers through
            // CanFilterBeRun.
            _selectFilterChoice.CanFilterRunEvent += SelectFilterChoiceCanFilterRun;
        }

        /// <summary>
        /// The deep clone replaces the inner object and is subscribed to CanFilterRunEvent
        /// here, while the previous inner object is unsubscribed.
        /// </summary>
        public void AssignObject(IVbSelectRecordFilterChoice selectFilterChoice) {
            try {
                // Casting and cloning happen before any handler change, so a null argument, a
                // different implementation or a failed clone leaves the current object and its
                // subscription intact.
                var filterChoice = (VbSelectRecordFilterChoice) selectFilterChoice;
                var clone = filterChoice._selectFilterChoice.DeepClone();
                _selectFilterChoice.CanFilterRunEvent -= SelectFilterChoiceCanFilterRun;
                _selectFilterChoice = clone;
                _selectFilterChoice.CanFilterRunEvent += SelectFilterChoiceCanFilterRun;
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public void ReadObject(string buffer) {
            try {
                _selectFilterChoice.ReadXml(buffer);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public string WriteObject() {
            try {
                return _selectFilterChoice.WriteXml();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }
        public string GetSaveTag() {
            try {
                return _selectFilterChoice.XmlTag;
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        /// <summary>
        /// A null argument throws inside the try when the field is read, and the method returns
        /// false.
        /// </summary>
        public bool IsSameAs(IVbSelectRecordFilterChoice selectFilterChoice) {
            try {
                var selFilterChoice = (VbSelectRecordFilterChoice) selectFilterChoice;

                return _selectFilterChoice.IsSameAs(selFilterChoice._selectFilterChoice);
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }
        public bool Synchronize(VbDalladexColumnList columnList) {
            try {
                // Re-attaches the handler before synchronizing; removing it first keeps a single
                // attachment from turning into two.
                _selectFilterChoice.CanFilterRunEvent -= SelectFilterChoiceCanFilterRun;
                _selectFilterChoice.CanFilterRunEvent += SelectFilterChoiceCanFilterRun;
                return _selectFilterChoice.Synchronize(columnList.GetList());
            } catch (Exception ex) {
                ex.HandleException();
                return false;

            }
        }
        public void RenameTable(string oldTableName, string newTableName) {
            try {
                _selectFilterChoice.RenameTable(oldTableName, newTableName);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }
        public void RenameColumn(string tableName, string oldColumnName, string newColumnName) {
            try {
                _selectFilterChoice.RenameColumn(tableName, oldColumnName, newColumnName);
            } catch (Exception ex) {
                ex.HandleException();
            }
        }


        public void SetFilterObject(VbRecordFilter filterObject) {
            try {
                // Passes the wrapper's inner RecordFilter itself; no clone is made here.
                _selectFilterChoice.FilterObject = filterObject.GetRecordFilter();
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public string GetSqlString(VbLiterals literals) {
            try {
                return _selectFilterChoice.GetSqlString(literals.GetLiterals());
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public JdoFilterChoice FilterChoice {
            get {
                try {
                    return _selectFilterChoice.FilterChoice;
                } catch (Exception ex) {
                    ex.HandleException();
                    return JdoFilterChoice.None;
                }
            }

            set {
                try {
                    _selectFilterChoice.FilterChoice = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public VbRecordFilter GetFilterObject() {
            try {
                var vbRcdFilter = new VbRecordFilter();
                // SetRecordFilter deep-clones the stored filter, so the returned wrapper is a
                // copy; a null FilterObject produces a wrapper around a new, empty RecordFilter.
                vbRcdFilter.SetRecordFilter(_selectFilterChoice.FilterObject);
                return vbRcdFilter;
            } catch (Exception ex) {
                ex.HandleException();
                return null;
            }
        }

        public void SelectFilterChoiceCanFilterRun(RecordFilter filter, ref bool canBeRun) {
            try {
                // With no COM subscribers, the answer is forced to false, whereas VbRecordFilter
                // leaves the flag unchanged in that case.
                if (CanFilterBeRun == null) {
                    canBeRun = false;
                    return;
                }
                // Subscribers receive a cloned copy of the filter, so only the ref flag carries
                // their decision back to the inner choice.
                var recFilter = new VbRecordFilter();
                recFilter.SetRecordFilter(filter);
                CanFilterBeRun(recFilter, ref canBeRun);

            } catch (Exception ex) {
                ex.HandleException();
            }
        }
    }
}
