/*
 * Sends generic and card-format commands to the virtual card through SmartCardManager. The card is
 * connected in shared mode, each command's APDU or card-attribute request is sent, and the
 * response is parsed back into record fields. Each test closes the connection in a finally block
 * so the card is free for the next test in the collection.
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.Common;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Tests.Encoder;
using Xunit;
using Sub = Dalladex.Encoder.IClassCommands.IclassCardCommand.IclassCardCommandSubFamily;
using Act = Dalladex.Encoder.IClassCommands.GenericIClassCommand.GenericIClassCardCommandAction;

namespace Dalladex.Tests.IClassCommands
{
    /// <summary>The iClass commands sent through 071's SmartCardManager to the stand-in card (a MIFARE card, see CARD.md).</summary>
    [Collection(VirtualCard.Collection)]
    public class IClassCardJobTests
    {
        /// <summary>
        /// The result is a response target that stores the received bytes as hex in the named
        /// record field.
        /// </summary>
        private static CompositeByteArray Field(string name) =>
            new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = name, DataType = DataType.Hex };

        [Fact]
        public void GenericCommandsReadTheAtrAndRunACustomApduOnTheCard()
        {
            var sc = new SmartCardManager();
            sc.Connect(VirtualCard.Insert(), Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            try
            {
                var fields = new Dictionary<string, string>();
                var updated = new Dictionary<string, string>();

                // GetAtr sends no APDU. The command names a card attribute, which is read from the
                // connection and passed to ProcessApduResponse as response data.
                var atr = GenericIClassCommand.CreateSmartCommand(new SmartCommandCommandType { Action = (int)Act.GetAtr });
                atr.ResponseData = Field("Atr");
                atr.ProcessApduResponse(new ApduResponse { Data = sc.GetAttribute(atr.GetCommandCardAttribute()) }, fields, updated);
                Assert.Equal("3B8F8001804F0CA000000306030001000000006A", updated["Atr"]);

                // Class FF, instruction CA and Le 4 form the PC/SC get-data command for the card
                // UID. Its four bytes are stored as hex in Uid.
                var custom = GenericIClassCommand.CreateCustomCommand();
                custom.Class.FixedValue = 0xFF;
                custom.Instruction.FixedValue = 0xCA;
                custom.Le.FixedValue = 0x04;
                custom.ResponseData = Field("Uid");
                var response = sc.Transmit(custom.GetApduCommand(fields));
                Assert.True(custom.ProcessApduResponse(response, fields, updated));
                Assert.Equal(IClassCommandRuleTests.Hex(VirtualCard.Uid), updated["Uid"]);
            }
            finally
            {
                sc.CloseConnection();
            }
        }

        [Fact]
        public void ACardThatIsNoIClassCardRefusesTheCardNumberReadAndTheStatusIsPassedOn()
        {
            var sc = new SmartCardManager();
            sc.Connect(VirtualCard.Insert(), Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            try
            {
                // Family 2 with the H10301 subfamily gives a card-number reader whose sub-commands
                // fetch PAC bits, as IsPacBitsCommand confirms.
                var command = IclassCardCommand.CreateSmartCommand(new SmartCommandCommandType { Family = 2, SubFamily = (int)Sub.H10301 });
                Assert.True(command.IsPacBitsCommand());
                var responses = new List<ApduResponse>();
                // Every sub-command is sent in order, with an empty field dictionary, and each
                // response is kept for parsing.
                foreach (SmartCommand subCommand in command.GetSubCommandList())
                    responses.Add(sc.Transmit(subCommand.GetApduCommand(new Dictionary<string, string>())));

                // The card answers with status 6E 00, so the parse fails and reports the two
                // status bytes as 0x6E00, with Status1 named in the error message.
                var result = command.ParseResponseList(responses, SecureCommunicationMethod.OmniKeySyncApi);
                Assert.False(result.Success);
                Assert.Equal(0x6E00, result.Status);
                Assert.Contains("Status1 = 0x6E", result.GetErrorMessage());
            }
            finally
            {
                sc.CloseConnection();
            }
        }
    }
}
