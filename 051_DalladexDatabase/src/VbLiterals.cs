/*
 * Exposes to COM callers the database-specific literal settings (a database type and an identifier
 * prefix and suffix) that the filter classes need to produce SQL text. The wrapped Literals object
 * is passed to those classes through GetLiterals. Properties and date-time helpers forward to it,
 * and a failure is reported through HandleException and answered with Unknown, an empty string or
 * false.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5BB8DE87-1459-4A0E-90DF-C74FF2463650")]
    [ComVisible(true)]
    public class VbLiterals : IVbLiterals
    {

        #region >>Fields<<
        /// <summary>
        /// Replaced only by AssignObject(null); every other write changes fields of the current
        /// instance.
        /// </summary>
        private Literals _literals;
        #endregion

        public VbLiterals() {

            _literals  = new Literals();
        }

        /// <summary>
        /// Returns the inner object itself, so the filter classes use the current prefix, suffix
        /// and type without copying them.
        /// </summary>
        public Literals GetLiterals() {
            return _literals;
        }

        /// <summary>
        /// A null argument resets to fresh literals. A non-null argument copies its database type,
        /// identifier prefix and identifier suffix.
        /// </summary>
        public void AssignObject(IVbLiterals literals) {
            try {
                if (literals == null) {
                    _literals = new Literals();

                } else {
                    // Passing any IVbLiterals implementation other than VbLiterals throws here,
                    // and the current settings stay as they were.
                    var vbLiterals = (VbLiterals)literals;
                    // Copies field by field into the existing instance, so a Literals reference
                    // obtained earlier from GetLiterals reflects the new values, unlike in the
                    // null branch.
                    _literals.DbType = vbLiterals._literals.DbType;
                    _literals.IndentifierPefix = vbLiterals._literals.IndentifierPefix;
                    _literals.IndetifierSuffix = vbLiterals._literals.IndetifierSuffix;
                }

            } catch (Exception ex) {
                ex.HandleException();
            }
        }


        /// <summary>
        /// A failed read yields DatabaseType.Unknown.
        /// </summary>
        public DatabaseType DbType {
            get {
                try {
                    return _literals.DbType;
                } catch (Exception ex) {
                    ex.HandleException();
                    return DatabaseType.Unknown;
                }
            }

            set {
                try {
                    _literals.DbType = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public string IdentifierPrefix {
            get {
                try {
                    return _literals.IndentifierPefix;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }

            set {
                try {
                    _literals.IndentifierPefix = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }

        public string IdentifierSuffix {
            get {
                try {
                    return _literals.IndetifierSuffix;
                } catch (Exception ex) {
                    ex.HandleException();
                    return "";
                }
            }
            set {
                try {
                    _literals.IndetifierSuffix = value;
                } catch (Exception ex) {
                    ex.HandleException();
                }
            }
        }


        /// <summary>
        /// Date-time delimiters are obtained from Literals on each call rather than stored here, so
        /// they follow the current DbType.
        /// </summary>
        public string GetDateTimePrefix() {
            try {
                return _literals.GetDateTimeIdentifierPrefix();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }

        public string GetDateTimeSuffix() {
            try {
                return _literals.GetDateTimeIdentifierSuffix();
            } catch (Exception ex) {
                ex.HandleException();
                return "";
            }
        }


        public bool IsSameAs(IVbLiterals literals) {
            try {
                if (literals == null) {
                    return false;
                }
                // A null argument returns false before the cast; another implementation type
                // throws and also ends in false.
                var vbLiterals = (VbLiterals)literals;
                return _literals.IsSameAs(vbLiterals._literals);
            } catch (Exception ex) {
                ex.HandleException();
                return false;
            }
        }
    }
}
