/*
 * Checks ApplicationData, the serialized encoder settings, and how DalladexEncoderConnector acts
 * on them. Settings are saved with GetSerializedData and read back with the string constructor,
 * and the round trip keeps the encoder device, the command type and that type's command list. The
 * other tests pass serialized settings to the connector's EjectCard, Execute,
 * ExecuteMagStripeEncode and ExecuteRfid, which report through a ref result string of tags such as
 * resultcode and errormessage. The class is in the VirtualCard collection, so xUnit does not run
 * it in parallel with the other tests of that collection.
 */
using System.IO;
using System.Linq;
using Dalladex.Encoder.ActiveDirectoryCertificateServices;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.Connector;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.RfidConfiguration;
using Dalladex.Encoder.SmartCommand;
using Xunit;
using static Dalladex.Tests.Encoder.EncoderConnectorTests;

namespace Dalladex.Tests.Encoder
{
    /// <summary>The rules of 064's ApplicationData that the encoder jobs rest on.</summary>
    [Collection(VirtualCard.Collection)]
    public class ApplicationDataTests
    {
        [Fact]
        public void SavedSettingsReadBackWithTheirDeviceAndTheListOfTheirCommandType()
        {
            // CardSettings gives APDU settings for the named reader; the station, protocol and
            // secure mode are then changed so their survival through the round trip is tested.
            var apdu = CardSettings("Reader 00 00");
            apdu.Encoder.Station = EncoderStation.iClass;
            apdu.Encoder.CardProtocol = Pcsc.CardProtocol.T1;
            apdu.Encoder.SecureCommunicationMode = SecureCommunicationMethod.Omnikey5x27Sdk;
            string saved = apdu.GetSerializedData();
            var loaded = new ApplicationData(saved);
            Assert.Equal(ApplicationData.CommandTypes.Apdu, loaded.CommandType);
            // Shared mode and the in-printer flag are expected even though this test sets neither,
            // so both come from CardSettings.
            Assert.Equal(("Reader 00 00", true, EncoderStation.iClass, Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.T1, SecureCommunicationMethod.Omnikey5x27Sdk),
                (loaded.Encoder.Name, loaded.Encoder.IsEncoderInPrinter, loaded.Encoder.Station, loaded.Encoder.CardShareMode, loaded.Encoder.CardProtocol, loaded.Encoder.SecureCommunicationMode));
            // The four commands are expected back as their concrete types, in the order
            // CardSettings put them.
            Assert.Equal(new[] { typeof(MccLoadKey), typeof(MccGeneralAuthenticate), typeof(MccUpdateBinary), typeof(MccGetData) }, loaded.ApduCommandList.Cast<object>().Select(c => c.GetType()));
            // Saving what was loaded gives the identical string, so nothing is lost or reordered.
            Assert.Equal(saved, loaded.GetSerializedData());
            // The connector reads the in-printer flag from the serialized string alone.
            Assert.True(new DalladexEncoderConnector().IsEncoderInPrinter(saved));

            var prototypes = new DESFireCommand();
            prototypes.LoadPrototypeCommands();
            var desFire = new ApplicationData { CommandType = ApplicationData.CommandTypes.DesFire };
            // Only FormatPICC from the prototypes is added, so the list read back must hold that
            // one command.
            desFire.DesfireCommandList.Commands.Add(prototypes.Commands.Single(c => c.Name == "FormatPICC"));
            loaded = new ApplicationData(desFire.GetSerializedData());
            Assert.Equal(ApplicationData.CommandTypes.DesFire, loaded.CommandType);
            Assert.Equal(new[] { "FormatPICC" }, loaded.DesfireCommandList.Commands.Select(c => c.Name));

            var adcs = new ApplicationData { CommandType = ApplicationData.CommandTypes.ActiveDirectoryCertificateServices };
            adcs.AdcsCommandList.Add(new CertificateRequestCommand { TemplateName = "SmartcardUser", ActiveDirectoryUserNameColumn = "Login" });
            loaded = new ApplicationData(adcs.GetSerializedData());
            Assert.Equal(ApplicationData.CommandTypes.ActiveDirectoryCertificateServices, loaded.CommandType);
            Assert.Equal("SmartcardUser", ((CertificateRequestCommand)loaded.AdcsCommandList[0]).TemplateName);

            // No settings yet: an APDU list for an encoder outside the printer.
            loaded = new ApplicationData("");
            Assert.Equal((ApplicationData.CommandTypes.Apdu, false), (loaded.CommandType, loaded.Encoder.IsEncoderInPrinter));
        }

        [Fact]
        public void TheCardIsMovedOnlyForAnEncoderInThePrinterByThePrintersOwnDevice()
        {
            // Each log starts empty so the asserts below see only this test's lines.
            File.Delete("/tmp/dalladex-fargo.log");
            File.Delete("/tmp/dalladex-iomem.log");
            var settings = CardSettings("Reader 00 00");
            string inPrinter = settings.GetSerializedData();
            settings.Encoder.IsEncoderInPrinter = false;
            string outside = settings.GetSerializedData();
            var connector = new DalladexEncoderConnector();
            string result = null;

            // The same in-printer settings are ejected on three printer types, then the outside
            // settings on a Fargo type; the result checked is the one after the last call.
            connector.EjectCard(inPrinter, "Fargo", 0, PrinterType.TelnerenFargoPrinter, ref result);
            connector.EjectCard(inPrinter, "Evolis", 0, PrinterType.TelnerenEvolisPrinter, ref result);
            connector.EjectCard(inPrinter, "Zebra", 0, PrinterType.TelnerenZebraPrinter, ref result);
            connector.EjectCard(outside, "Outside", 0, PrinterType.TelnerenFargoPrinter, ref result);

            Assert.Contains("<resultcode>0</resultcode>", result);
            // Fargo and Evolis each log one line, while Zebra and the outside encoder add nothing
            // to these logs.
            Assert.Equal(new[] { "MoveTo Fargo Output" }, File.ReadAllLines("/tmp/dalladex-fargo.log"));
            Assert.Equal(new[] { @"Evolis \x1BSe\x0D" }, File.ReadAllLines("/tmp/dalladex-iomem.log"));
        }

        [Fact]
        public void DeviceErrorsFailTheJobWithTheirMessageInTheResult()
        {
            var connector = new DalladexEncoderConnector();
            string result = null;

            // The card refuses a write to a block that nothing authenticated.
            var settings = CardSettings(VirtualCard.Insert());
            // Index 1 is the second command of CardSettings' list, the MccGeneralAuthenticate seen
            // in the first test, so the update binary after it runs unauthenticated.
            settings.ApduCommandList.RemoveAt(1);
            // The job returns false, and the result names the failing command with the card's two
            // status bytes.
            Assert.False(connector.Execute(settings.GetSerializedData(), "Fargo", 0, PrinterType.TelnerenFargoPrinter, false, Record("BadgeNumber", "1"), ref result, 0));
            Assert.Contains("<resultcode>-1</resultcode>", result);
            Assert.Contains("Command: MIFARE Classic Update Binary", result);
            Assert.Contains("Status1 = 0x69 Status2 = 0x82", result);

            // The stripe outside a print job: no device context.
            Assert.False(connector.ExecuteMagStripeEncode("B1^DOE/JANE^2912", "1=2912", "", "PDF", PrinterType.TelnerenToppanPrinter, 0, ref result, 0));
            // The error names tracks 1 and 2, the two non-empty track strings; the third was given
            // empty.
            Assert.Contains("<resultcode>-1</resultcode><errormessage>Error Encoding to track 1, 2</errormessage>", result);

            // An RFID reader on a COM port that is not there.
            var reader = new VbRfidReaderConfiguration();
            reader.InitializeReaderObject(PrinterType.Prima4);
            // InitializeReaderObject prepares the reader for the Prima4 type before ReadObject
            // loads its setup from this XML.
            reader.ReadObject("<MercuryReaderConfiguration><UseComPort>True</UseComPort><PortSettings><ComPortSettings><PortNumber>250</PortNumber></ComPortSettings></PortSettings></MercuryReaderConfiguration>");
            Assert.False(connector.ExecuteRfid("ID-0042", "RfidPrinter", PrinterType.Prima4, EncoderStation.Rfid, reader, false, ref result, 0));
            Assert.Contains("<errormessage>Error Encoding RFID: The there is no device connected to the specified COM port.</errormessage>", result);
        }

        [Fact]
        public void AnIclassCardNumberIsTakenFromThePacBitsThatThe5x27ReaderAnswers()
        {
            var settings = new ApplicationData();
            settings.Encoder.Name = VirtualCard.Insert();
            settings.Encoder.CardShareMode = Pcsc.CardShareMode.Shared;
            settings.Encoder.SecureCommunicationMode = SecureCommunicationMethod.Omnikey5x27Sdk;
            // CreateSmartCommand builds the command from its family, subfamily and action codes.
            SmartCommand read = IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType
            {
                Family = (int)SmartCommand.SmartCommandFamily.IClass,
                SubFamily = (int)IclassCardCommand.IclassCardCommandSubFamily.H10301,
                Action = (int)IclassH10301.IclassH10301Action.ReadCardNumber
            });
            // Sending the response to the CardNumber field as UInt32 is what puts the number into
            // the result as a dbcolumnupdate.
            read.ResponseData.ValueType = CompositeValueType.Database;
            read.ResponseData.FieldName = "CardNumber";
            read.ResponseData.DataType = DataType.UInt32;
            settings.ApduCommandList.Add(read);
            string result = null;

            // With an empty printer name and an empty record, the job uses only the reader named
            // in the settings.
            Assert.True(new DalladexEncoderConnector().Execute(settings.GetSerializedData(), "", 0, PrinterType.TelnerenWindowsPrinter, true, "", ref result, 0));

            // The stand-in reader answers the card's UID 04 A1 B2 C3 as its PAC bits; H10301 reads bits 1 to 16 of them.
            Assert.Contains("<dbcolumnupdate columnname=\"CardNumber\">55649</dbcolumnupdate>", result);
        }
    }
}
