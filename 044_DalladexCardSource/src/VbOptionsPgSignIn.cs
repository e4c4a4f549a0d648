/*
 * Exposes a set of sign-in options to COM clients through a COM-visible interface and class with
 * fixed GUIDs. Each member forwards to one wrapped OptionsPgSignIn instance. Every getter, setter
 * and method catches any exception, passes it to HandleException, and then returns a default value
 * (false or an empty string) or simply returns, rather than rethrowing. AssignObject replaces the
 * wrapped instance with a clone, while ReadObject loads XML into the existing one and WriteObject
 * serializes it.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    /// COM clients bind to this interface by its GUID and member order, so changing either breaks
    /// clients built against it.
    /// </summary>
    [Guid("9F8A21A0-2427-40A5-ACB1-C394696A8596")]
    [ComVisible(true)]
    public interface IVbOptionsPgSignIn
    {
        bool PrintBadge { get; set; }
        bool ActivateBadge { get; set; }
        bool SkipLicenseScanForRepeatVisitor { get; set; }
        bool SkipRecordScreenForRepeatVisitor { get; set; }
        bool SkipBadgePrintingForRepeatVisitor { get; set; }
        bool DeactivateBadgeOnSignOut { get; set; }
        void AssignObject(IVbOptionsPgSignIn optionsPgSignIn);
        void ReadObject(string buffer);
        string WriteObject();
    }



    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach these
    /// members only through IVbOptionsPgSignIn.
    /// </summary>
    [Guid("29B4EB70-2022-4940-B014-76018351EFD8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbOptionsPgSignIn : IVbOptionsPgSignIn
    {
        #region Private Fields

        /// <summary>
        /// Shared by every property. Only AssignObject swaps it for another instance.
        /// </summary>
        private OptionsPgSignIn _optionsPgSignIn;

        #endregion


        #region Constructors

        /// <summary>
        /// COM creation needs this public parameterless constructor. It also guarantees the wrapped
        /// options are never null before first use.
        /// </summary>
        public VbOptionsPgSignIn()
        {
            _optionsPgSignIn = new OptionsPgSignIn();
        }

        #endregion


        #region Implemnetation of IVbOptionsPgSignIn

        public bool PrintBadge
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.PrintBadge;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    // A failed read reports false, which the caller cannot tell apart from a
                    // stored false.
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.PrintBadge = value;
                }
                catch (Exception e)
                {
                    // A failed write is handled here, so the caller receives no error.
                    e.HandleException();
                }
            }
        }
        /// <summary>
        /// Follows the same forward-and-default pattern as PrintBadge, as do the remaining
        /// properties.
        /// </summary>
        public bool ActivateBadge
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.ActivateBadge;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.ActivateBadge = value;
                }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool SkipLicenseScanForRepeatVisitor
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.SkipLicenseScanForRepeatVisitor;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.SkipLicenseScanForRepeatVisitor = value;
                }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool SkipRecordScreenForRepeatVisitor
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.SkipRecordScreenForRepeatVisitor;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.SkipRecordScreenForRepeatVisitor = value;
                }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool SkipBadgePrintingForRepeatVisitor
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.SkipBadgePrintingForRepeatVisitor;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.SkipBadgePrintingForRepeatVisitor = value;
                }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool DeactivateBadgeOnSignOut
        {
            get
            {
                try
                {
                    return _optionsPgSignIn.DeactivateBadgeOnSignOut;
                }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    _optionsPgSignIn.DeactivateBadgeOnSignOut = value;
                }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public void AssignObject(IVbOptionsPgSignIn optionsPgSignIn)
        {
            try
            {
                // The cast works only for this concrete class, and any other implementation of the
                // interface throws InvalidCastException. In that case the error is handled and the
                // current options are kept, because the assignment is never reached.
                VbOptionsPgSignIn vbObject = (VbOptionsPgSignIn)optionsPgSignIn;
                // The source's options are cloned with DeepClone and the result replaces this
                // object's instance.
                _optionsPgSignIn = vbObject._optionsPgSignIn.DeepClone();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }


        public void ReadObject(string buffer)
        {
            try
            {
                // Loads into the existing instance instead of creating a new one, so the result
                // depends on how ReadXml treats values missing from the buffer.
                _optionsPgSignIn.ReadXml(buffer);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }


        public string WriteObject()
        {
            try
            {
                return _optionsPgSignIn.WriteXml();
            }
            catch (Exception e)
            {
                e.HandleException();
                // A failed serialization returns an empty string instead of XML.
                return string.Empty;
            }
        }
        #endregion
    }
}
