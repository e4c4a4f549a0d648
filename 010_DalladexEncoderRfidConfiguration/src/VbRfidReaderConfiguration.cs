/*
 * Exposes reader settings to COM clients. InitializeReaderObject must run first: it stores the
 * printer type and asks ObjectBroker for a settings object, which stays null for types without
 * one. While it is null, AssignObject and ReadObject do nothing and WriteObject returns an empty
 * string. Otherwise the settings are saved and loaded as XML strings. Exceptions go to
 * HandleException instead of reaching the COM caller.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Encoder.Common;

namespace Dalladex.Encoder.RfidConfiguration
{
    [ComVisible(true)]
    [Guid("72227DB8-D4A9-4AE3-B435-CDE339384D2A")]
    public interface IVbRfidReaderConfiguration
    {
        void AssignObject(IVbRfidReaderConfiguration readerConfiguration);
        string WriteObject();
        void ReadObject(string buffer);
        string GetSaveTag();
        void InitializeReaderObject(PrinterType printerType);
        PrinterType GetPrinterType();
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9452053C-80C2-4503-98AE-9C04E535C594")]
    public class VbRfidReaderConfiguration : IVbRfidReaderConfiguration
    {
        #region - - - - - - Class Members - - - - - -

        private const string SaveTag = "VbRfidReaderConfiguration";
        private RfidReaderSettings _reader;
        private PrinterType _printerType;

        #endregion - - - - - - Class Members - - - - - -

        #region - - - - - - Class Properties - - - - - -
        public RfidReaderSettings ReaderSettings { get => _reader; set => _reader = value; }
        #endregion - - - - - - Class Properties - - - - - -

        #region - - - - - - Class Methods - - - - - -
        public void AssignObject(IVbRfidReaderConfiguration readerConfiguration)
        {
            try
            {
                // The guard checks this instance's reader, so a target that was never initialized
                // keeps null even when the source has settings.
                if (_reader == null)
                    return;
                // The cast throws InvalidCastException when the argument is another
                // IVbRfidReaderConfiguration implementation, and the catch below hands it to
                // HandleException.
                var readerConfig = (VbRfidReaderConfiguration) readerConfiguration;
                _reader = readerConfig._reader.DeepClone();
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
                if (_reader == null)
                    return string.Empty;
                return _reader.WriteXml();
            }
            catch (Exception e)
            {
                e.HandleException();
                return string.Empty;
            }
        }

        public void ReadObject(string buffer)
        {
            try
            {
                if (_reader == null)
                    return;
                // The buffer is read by whichever settings class InitializeReaderObject created
                // for the stored printer type.
                _reader.ReadXml(buffer);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public string GetSaveTag()
        {
            return SaveTag;
        }

        public void InitializeReaderObject(PrinterType printerType)
        {
            _printerType = printerType;
            // Replaces any earlier settings object, so values loaded before a re-initialization
            // are lost.
            _reader = ObjectBroker.CreateRfidReaderSettingsObject(printerType);
        }

        public PrinterType GetPrinterType()
        {
            return _printerType;
        }
        #endregion - - - - - - Class Methods - - - - - -

    }
}
