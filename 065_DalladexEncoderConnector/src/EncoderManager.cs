/*
 * Holds the single process-wide manager that turns each connector call into an ApplicationData
 * object and drives it through the printer. Each operation first builds ApplicationData through
 * one of three LoadApplication overloads: settings XML, mag-stripe tracks or RFID data. Each
 * overload returns null when construction throws. The encode operations then share
 * ExecuteAppCommands, which connects, loads a card, pauses, encodes and disconnects in that order.
 * It copies the application's result XML into the caller's ref string at whichever step it stops.
 * EjectCard and ShowConfigurationUi follow their own shorter paths over the same object.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using SyneRa.Logging;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.RfidConfiguration;

namespace Dalladex.Encoder.Connector
{
    /// <summary>
    /// Kept out of COM so that clients reach it only through DalladexEncoderConnector, which
    /// forwards every call to the single shared instance.
    /// </summary>
    [ComVisible(false)]
    public sealed class EncoderManager
    {
        /// <summary>
        /// Guards the lazy creation of _instance, and Instance() takes this lock on every call, not
        /// just the first.
        /// </summary>
        private static readonly object LockObject = new object();
        private static EncoderManager _instance;

        public static EncoderManager Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new EncoderManager();
                }
            }
        }

        private EncoderManager()
        { }

        /// <summary>
        /// If the constructor throws, the exception goes to HandleException, and if that returns,
        /// null is handed back. ExecuteAppCommands and ShowConfigurationUi test for that null
        /// before using the result.
        /// </summary>
        private ApplicationData LoadApplication(string settingsXml, string printerName, int printerDc, PrinterType printerType, bool encodeOnly, string recordXml, int pauseDuration)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    return new ApplicationData(settingsXml, printerName, printerDc, printerType, encodeOnly, recordXml, pauseDuration);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }

                return null;
            }
        }

        /// <summary>
        /// Has the same null-on-failure contract as the settings overload but puts no tracer around
        /// construction.
        /// </summary>
        private ApplicationData LoadApplication(string track1Data, string track2Data, string track3Data, string printerName, PrinterType printerType, int printerDc, int pauseDuration)
        {
            try
            {
                return new ApplicationData(track1Data, track2Data, track3Data, printerName, printerType, printerDc, pauseDuration);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return null;
        }

        private ApplicationData LoadApplication(string rfidData, string printerName, PrinterType printerType, EncoderStation encoderStation, RfidReaderSettings readerSettings, bool encodeOnly, int pauseDuration)
        {
            try
            {
                return new ApplicationData(rfidData, printerName, printerType, encoderStation, readerSettings, encodeOnly, pauseDuration);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            return null;
        }

        public bool Execute(string settingsXml, string printerName, int printerDc, PrinterType printerType, bool encodeOnly, string recordXml, ref string resultXml, int pauseDuration)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var app = LoadApplication(settingsXml, printerName, printerDc, printerType, encodeOnly, recordXml, pauseDuration);
                return ExecuteAppCommands(app, ref resultXml);
            }
        }

        #region COM methods

        /// <summary>
        /// Passes encodeOnly true, an empty record and a zero pause, because ejecting needs only
        /// the settings and printer. The printer is touched only when the settings place the
        /// encoder in the printer, and resultXml is filled either way.
        /// </summary>
        public void EjectCard(string settingsXml, string printerName, int printerDc, PrinterType printerType, ref string resultXml)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var app = LoadApplication(settingsXml, printerName, printerDc, printerType, true, string.Empty, 0);

                try
                {
                    if (app.Encoder.IsEncoderInPrinter)
                    {
                        app.ConnectToPrinter();
                        // The inner finally disconnects even if EjectCard throws, and it runs
                        // before the outer catch handles the exception.
                        try
                        {
                            app.EjectCard();
                        }
                        finally
                        {
                            app.DisconnectFromPrinter();
                        }
                    }

                    app.GetResultXml(out resultXml);
                }
                catch (Exception ex)
                {
                    ex.HandleException();                    
                }
            }
        }

        public bool ExecuteRfid(string encodeData, string printerName, PrinterType printerType, EncoderStation encoderStation, RfidReaderSettings readerSettings, bool encodeOnly, ref string resultXml, int pauseDuration)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var app = LoadApplication(encodeData, printerName, printerType, encoderStation, readerSettings, encodeOnly, pauseDuration);
                return ExecuteAppCommands(app, ref resultXml);
            }
        }

        public bool ExecuteMagStripeEncode(string track1Data, string track2Data, string track3Data, string printerName, PrinterType printerType, int printerDc, ref string resultXml, int pauseDuration)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                var app = LoadApplication(track1Data, track2Data, track3Data, printerName, printerType, printerDc, pauseDuration);
                return ExecuteAppCommands(app, ref resultXml);
            }
        }

        public bool ShowConfigurationUi(ref string settingsXml, string recordXml, bool disableEncoderLocationCheckbox, bool isEncoderInsidePrinter)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                // Loads with no printer, a zero DC and PrinterType.TelnerenUnknownPrinter, because the dialog only
                // edits settings and never talks to a printer.
                var app = LoadApplication(settingsXml, null, 0, PrinterType.TelnerenUnknownPrinter, false, recordXml, 0);
                    
                if (app == null)
                {
                    return false;
                }

                try
                {
                    // The configurator receives the application's command lists, encoder, command
                    // type and record fields. Afterwards CommandType is read back explicitly, and
                    // then the whole application is serialized into settingsXml.
                    var configurator = new DalladexEncoderSettings(app.ApduCommandList, app.DesfireCommandList, app.AdcsCommandList, app.Encoder, app.CommandType, app.RecordFieldNameValueList, disableEncoderLocationCheckbox, isEncoderInsidePrinter);
                                                         
                    var result = configurator.ShowDialog();

                    // ShowDialog returns a nullable bool, so null and false both leave settingsXml
                    // untouched and make the method return false.
                    if (result != null && result.Value)
                    {
                        app.CommandType = configurator.CommandType;
                        settingsXml = app.GetSerializedData();
                    }

                    return (result == true);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }

                return false;
            }
        }

        #endregion COM methods

        /// <summary>
        /// Runs the fixed sequence of connect, load card, pause, encode and disconnect. Each failed
        /// step reads the result XML and then calls DisconnectFromPrinter, even when connecting was
        /// the step that failed, so the caller gets that step's result. A null app from a failed
        /// load returns false and leaves resultXml unchanged.
        /// </summary>
        private bool ExecuteAppCommands(ApplicationData app, ref string resultXml)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            {
                if (app == null)
                {
                    return false;
                }

                try
                {
                    if (!app.ConnectToPrinter())
                    {
                        app.GetResultXml(out resultXml);
                        app.DisconnectFromPrinter();
                        return false;
                    }

                    if (!app.LoadCard())
                    {
                        app.GetResultXml(out resultXml);
                        app.DisconnectFromPrinter();
                        return false;
                    }

                    // The return value of Pause is not checked, so it cannot end the sequence.
                    app.Pause();
                    
                    if (!app.ExecuteEncodeCommand())
                    {
                        app.GetResultXml(out resultXml);
                        app.DisconnectFromPrinter();
                        return false;
                    }

                    // A failed disconnect after a successful encode still returns false, so true
                    // means every step reported success, including releasing the printer.
                    if (!app.DisconnectFromPrinter())
                    {
                        app.GetResultXml(out resultXml);
                        return false;
                    }

                    app.GetResultXml(out resultXml);
                    return true;
                }
                catch (Exception ex)
                {
                    ex.HandleException();

                    // The disconnect has its own try, so an exception while releasing the printer
                    // is handled on its own and the method still returns false. resultXml is not
                    // refreshed on this path.
                    try
                    {
                        app.DisconnectFromPrinter();
                    }
                    catch (Exception disconnectEx)
                    {
                        disconnectEx.HandleException();
                    }
                }

                return false;
            }
        }
    }
}
