/*
 * Tests the proximity card command family (family 1) against the virtual card reader. Being in the
 * VirtualCard collection keeps these tests from running in parallel with the other tests that use
 * the same reader. One test reads the card's ATR attribute and sends a custom APDU whose class
 * byte comes from the record, collecting the replies in the updated dictionary; the other checks
 * command types, action and subfamily names, and factory routing without a card.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Tests.Encoder;
using Xunit;
using Act = Dalladex.Encoder.ProximityCardCommands.GenericProximityCardCommand.ProximityCardCommandAction;

namespace Dalladex.Tests.ProximityCardCommands
{
    [Collection(VirtualCard.Collection)]
    public class ProximityCardCommandTests
    {
        /// <summary>
        /// Response field helper: the reply bytes are stored as hex text under the given name.
        /// </summary>
        private static CompositeByteArray Field(string name) =>
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = name, DataType = DataType.Hex };

        [Fact]
        public void GetAtrReadsTheCardAttributeAndTheCustomCommandSendsItsApdu()
        {
            var sc = new SmartCardManager();
            // Connects to the reader name that Insert returns.
            sc.Connect(VirtualCard.Insert(), Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            // fields supplies inputs (class byte FF from the record); updated collects what the
            // commands read back.
            var fields = new Dictionary<string, string> { { "Class", "FF" } };
            var updated = new Dictionary<string, string>();
            try
            {
                var atr = ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, SubFamily = 0, Action = (int)Act.GetAtr });
                Assert.IsType<PccGetAtr>(atr);
                Assert.True(atr.IsCardAttributeCommand());
                atr.ResponseData = Field("Atr");
                // An attribute command sends no APDU: its data is read with GetAttribute and
                // handed to ProcessApduResponse as if it were a reply.
                atr.ProcessApduResponse(new ApduResponse { Data = sc.GetAttribute(atr.GetCommandCardAttribute()) }, fields, updated);

                var custom = GenericProximityCardCommand.CreateCustomCommand();
                custom.Class = new CompositeByte { ValueType = CompositeValueType.Database, FieldName = "Class" };
                custom.Instruction.FixedValue = 0xCA;
                custom.Le.FixedValue = 4;
                custom.ResponseData = Field("Uid");
                // Class FF from the record, instruction CA and Le 4 make the request whose four
                // reply bytes end up as updated["Uid"].
                Assert.True(custom.ProcessApduResponse(sc.Transmit(custom.GetApduCommand(fields)), fields, updated));

                custom.Instruction.FixedValue = 0xB0;
                // The same command with instruction B0 is transmitted but its reply is never
                // processed, so Uid keeps the earlier value.
                var refused = sc.Transmit(custom.GetApduCommand(fields));
                Assert.False(refused.Success);
                Assert.Contains("Status1 = 0x69 Status2 = 0x82", refused.GetErrorMessage());
            }
            finally
            {
                // Closing in finally releases the reader even when an assertion inside fails.
                sc.CloseConnection();
            }
            // The stored values are checked after the connection is closed, as hex text of the ATR
            // and UID bytes.
            Assert.Equal("3B8F8001804F0CA000000306030001000000006A", updated["Atr"]);
            Assert.Equal("04A1B2C3", updated["Uid"]);
        }

        [Fact]
        public void TheFamilyListsItsActionsAndTheFactoryRoutesBySubFamilyAndAction()
        {
            var custom = (PccCustomCommand)GenericProximityCardCommand.CreateCustomCommand();
            // The custom command is action 9999 of family 1, subfamily 0.
            Assert.Equal(new SmartCommandCommandType { Family = 1, SubFamily = 0, Action = 9999 }, custom.GetCommandType());
            Assert.Equal(new Dictionary<string, int> { { "Get ATR", 0 }, { "Custom", 9999 } }, custom.GetSupportedActions());
            Assert.Equal(new Dictionary<string, int> { { "Prox / Smart Card", 0 } }, custom.GetSupportedSubFamilies());
            Assert.Equal(Pcsc.CardAttributes.AtrString, new PccGetAtr().GetCommandCardAttribute());
            // With SubFamily not set, action 9999 still produces a custom command.
            Assert.IsType<PccCustomCommand>(ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, Action = 9999 }));
            // The factory returns null rather than throwing for subfamily 1 and for action 1,
            // neither of which is listed.
            Assert.Null(ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, SubFamily = 1 }));
            Assert.Null(ProximityCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 1, Action = 1 }));
        }
    }
}
