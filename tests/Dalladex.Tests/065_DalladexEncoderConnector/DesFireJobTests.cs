/*
 * Runs DESFire command lists through the encoder connector's Execute, which Host calls by type and
 * method name with every argument as a string. Command takes a prototype from DESFireCommand by
 * name, clones it and fills its parameters in order. Execute wraps the commands in DESFire
 * settings for the given reader, with a record whose CardData field holds CAFE0042. Host's output
 * holds the job's True or False first and the result text second. The second run of the first test
 * reuses the card the first run left in the reader, so the application it created is still there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Xunit;
using static Dalladex.Tests.Encoder.EncoderConnectorTests;

namespace Dalladex.Tests.Encoder
{
    /// <summary>A DESFire command list (006) run by the encoder connector on the stand-in reader's DESFire card.</summary>
    [Collection(VirtualCard.Collection)]
    public class DesFireJobTests
    {
        /// <summary>
        /// The full type name Host uses to find the connector.
        /// </summary>
        private const string Connector = "Dalladex.Encoder.Connector.DalladexEncoderConnector";

        /// <summary>A command as the DESFire dialog saves it, its parameters in order: a fixed value, or =Field for a
        /// record field (buffers in hex).</summary>
        private static EncoderCommand Command(string name, params string[] values)
        {
            var prototypes = new DESFireCommand();
            prototypes.LoadPrototypeCommands();
            // DeepClone keeps the filled-in parameters off the prototype list.
            EncoderCommand command = prototypes.Commands.Single(c => c.Name == name).DeepClone();
            // Parameters past values.Length keep their prototype values.
            for (int i = 0; i < values.Length; i++)
            {
                CompositeByteArray param = command.Params[i];
                // A parameter whose field type is undefined gets the hex data type, the form keys
                // and buffers are given in here.
                if (param.FieldType == DataType.Undefined)
                    param.DataType = DataType.Hex;
                if (values[i].StartsWith("="))
                {
                    param.ValueType = CompositeValueType.Database;
                    // "=ReadBack" binds the parameter to the field ReadBack: written data comes
                    // from the record, and a read result goes to that column as a dbcolumnupdate.
                    param.FieldName = values[i].Substring(1);
                }
                else
                    param.FixedString = values[i];
            }
            return command;
        }

        private static string[] Execute(string reader, params EncoderCommand[] commands)
        {
            var settings = new ApplicationData { CommandType = ApplicationData.CommandTypes.DesFire };
            settings.Encoder.Name = reader;
            settings.Encoder.CardShareMode = Pcsc.CardShareMode.Shared;
            settings.DesfireCommandList.Commands = new List<EncoderCommand>(commands);
            // Index 0 of the output holds Execute's return value as text and index 1 its result,
            // as the tests below read them.
            return Host(Connector, "Execute", settings.GetSerializedData(), "", "0", "TelnerenWindowsPrinter", "True", Record("CardData", "CAFE0042"), "", "0");
        }

        [Fact]
        public void AnApplicationsDataFileIsWrittenAndReadBackWithItsKeyAndAWrongKeyIsRefused()
        {
            const string key = "00000000000000000000000000000000";
            // On a blank card: application 00DA11 (key settings 0F, one key), a standard data file of 16 bytes that
            // only key 0 reads and writes.
            string[] output = Execute(VirtualCard.Insert(desFire: true),
                Command("CreateApplication", "55825", "15", "1"),
                Command("SelectApplication", "55825"),
                Command("Authenticate", "0", key),
                Command("CreateStdDataFile", "1", "0", "0", "16"),
                Command("WriteData", "1", "0", "4", "=CardData"),
                Command("ReadData", "1", "0", "4", "=ReadBack"),
                Command("GetKeyVersion", "0", "=KeyVersion"));

            // The job succeeded; ReadBack shows the four bytes written from CardData came back,
            // and KeyVersion reports 0.
            Assert.Equal("True", output[0]);
            Assert.Contains("<dbcolumnupdate columnname=\"ReadBack\">CAFE0042</dbcolumnupdate>", output[1]);
            Assert.Contains("<dbcolumnupdate columnname=\"KeyVersion\">0</dbcolumnupdate>", output[1]);
            // 006 hands a buffer to the library reversed (its legacy byte order)
            Assert.Contains("-42-00-FE-CA-", BitConverter.ToString(VirtualCard.Image()));

            // ReaderName without Insert reuses the card as the run above left it; the key given
            // differs from the one set only in its first byte.
            output = Execute(VirtualCard.ReaderName, Command("SelectApplication", "55825"), Command("Authenticate", "0", "11" + key.Substring(2)),
                Command("ReadData", "1", "0", "4", "=ReadBack"));

            Assert.Equal("False", output[0]);
            // The job stops with False at Authenticate, and the result names the command and its
            // error.
            Assert.Contains("Command: Authenticate (AUTHENTICATION_ERROR)", output[1]);
        }

        [Fact]
        public void AKeySetByChangeKeyAuthenticatesAsTyped()
        {
            const string key = "00112233445566778899AABBCCDDEEFF";
            // ChangeKey sets key 0 while the old key is authenticated; authenticating again with
            // the same hex string must then succeed, so ChangeKey and Authenticate read a typed
            // key in the same byte order.
            string[] output = Execute(VirtualCard.Insert(desFire: true),
                Command("CreateApplication", "55825", "15", "1"),
                Command("SelectApplication", "55825"),
                Command("Authenticate", "0", "00000000000000000000000000000000"),
                Command("CreateStdDataFile", "1", "0", "0", "16"),
                Command("ChangeKey", "0", key),
                Command("Authenticate", "0", key),
                Command("WriteData", "1", "0", "4", "=CardData"),
                Command("ReadData", "1", "0", "4", "=ReadBack"));

            Assert.Equal("True", output[0]);
            // Writing and reading back under the new key shows the session it opened is in force.
            Assert.Contains("<dbcolumnupdate columnname=\"ReadBack\">CAFE0042</dbcolumnupdate>", output[1]);
        }
    }
}
