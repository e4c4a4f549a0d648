/*
 * Drives the MIFARE Classic command panels as the properties dialog does. Edit fills a panel with
 * a new command of an action, applies input through PanelInput's Set, reads the command back, and
 * checks that a second panel filled from it reads back identical XML. The edited commands then run
 * on the virtual card through MifareCardJobTests.Run. Invalid input must produce a message and no
 * command, or an exception from the update panel. A last test drives the DESFire dialog, including
 * a modal ShowDialog that a timer completes, and runs the chosen command on the card.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.MifareCommandControls;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.PCSC;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.Tests.Encoder;
using Dalladex.Tests.MifareCommands;
using Xunit;
using static Dalladex.Tests.SmartCommandControls.PanelInput;
using Act = Dalladex.Encoder.MifareCommands.MifareClassicCommand.MifareCommandAction;

namespace Dalladex.Tests.MifareCommandControls
{
    /// <summary>069's MIFARE Classic panels (J102), as 070's ObjectBroker hands them to 064's SmartCommandPropertiesDialog.</summary>
    [Collection(VirtualCard.Collection)]
    public class MifarePanelTests
    {
        /// <summary>
        /// These are the record field names the panels offer. Any input that picks a record field
        /// uses one of them.
        /// </summary>
        private static readonly List<string> Fields = new List<string> { "Badge", "Uid", "ReadBack" };

        private static string Xml(object command)
        {
            // Serializing with the command's runtime type makes the XML compare every public field
            // and property of the concrete class.
            var xml = new StringWriter();
            new XmlSerializer(command.GetType()).Serialize(xml, command);
            return xml.ToString();
        }

        /// <summary>The panel shows a new command of its action, the user sets the fields, the panel builds the command; opened again on it, the panel builds the same.</summary>
        private static SmartCommand Edit(Func<SmartCommandCtl> newPanel, Act action, Action<SmartCommandCtl> input)
        {
            SmartCommandCtl panel = newPanel();
            panel.FillUi(MifareCardJobTests.Create(action), Fields);
            input(panel);
            SmartCommand command = panel.ReadUi();

            // A fresh panel filled from the built command must read back the same XML, so any
            // setting the panel drops or changes on reload fails here.
            SmartCommandCtl again = newPanel();
            again.FillUi(command, Fields);
            SmartCommand kept = again.ReadUi();
            Assert.Equal(Xml(command), Xml(kept));
            return kept;
        }

        [Fact]
        public void CommandsSetInThePanelsAreKeptAndWriteAndReadABlockOfTheCard()
        {
            var commands = new[]
            {
                Edit(() => new MccGetDataCtl(), Act.GetData, p => Set(p, "ResponseDataField", recordField: "Uid")),
                Edit(() => new MccLoadKeyCtl(), Act.LoadKey, p => Set(p, "KeyValueField", "FFFFFFFFFFFF")),
                Edit(() => new MccGeneralAuthenticateCtl(), Act.GeneralAuthenticate, p =>
                {
                    // The block number is entered here as a decimal UInt8 and as "04" in the other
                    // panels. The card image check proves both resolve to block 4, since the
                    // authenticated block and the written block must match.
                    Set(p, "BlockNumberField", "4", format: DataType.UInt8);
                    Set(p, "KeyLocationField", "60");
                }),
                Edit(() => new MccUpdateBinaryCtl(), Act.UpdateBinary, p =>
                {
                    Set(p, "BlockNumberField", "04");
                    Set(p, "DataField", recordField: "Badge", format: DataType.Text);
                }),
                Edit(() => new MccReadBinaryCtl(), Act.ReadBinary, p =>
                {
                    Set(p, "BlockNumberField", "04");
                    Set(p, "ResponseDataField", recordField: "ReadBack");
                }),
            };

            VirtualCard.Insert();
            var updated = new Dictionary<string, string>();
            // The commands run in the listed order: GetData, LoadKey, GeneralAuthenticate,
            // UpdateBinary, ReadBinary. The record supplies Badge, and the run fills Uid and
            // ReadBack.
            MifareCardJobTests.Run(commands, new Dictionary<string, string> { { "Badge", "Badge 00042" } }, updated);

            Assert.Equal("04A1B2C3", updated["Uid"]);
            // ReadBack is the hex of the block just written: the 11 ASCII bytes of "Badge 00042"
            // followed by five zero bytes.
            Assert.Equal("42616467652030303034320000000000", updated["ReadBack"]);
            Assert.Equal(Encoding.ASCII.GetBytes("Badge 00042").Concat(new byte[5]), VirtualCard.Image().Skip(4 * 16).Take(16));
        }

        [Fact]
        public void AFieldThatIsNotValidIsNamedInAMessageAndNoCommandIsBuilt()
        {
            var getData = new MccGetDataCtl();
            getData.FillUi(new MccGetData(), Fields);
            // ZZ is not a hex byte, so ReadUi shows the P2 message and returns null instead of a
            // command.
            Set(getData, "P2Field", "ZZ");
            // command is preset to a non-null value so the null check proves ReadUi itself
            // returned null.
            SmartCommand command = new MccGetData();
            Assert.Equal(new[] { "The P2 data configuration is not valid." }, Messages(() => command = getData.ReadUi()));
            Assert.Null(command);

            var authenticate = new MccGeneralAuthenticateCtl();
            authenticate.FillUi(new MccGeneralAuthenticate(), Fields);
            // 300 is out of range for UInt8, so the key location is rejected.
            Set(authenticate, "KeyLocationField", "300", format: DataType.UInt8);
            command = new MccGeneralAuthenticate();
            Assert.Equal(new[] { "The key location is not valid. Please enter a valid number." }, Messages(() => command = authenticate.ReadUi()));
            Assert.Null(command);

            // the update panel hands the field's error to its caller
            var update = new MccUpdateBinaryCtl();
            update.FillUi(new MccUpdateBinary(), Fields);
            Set(update, "DataField", "12G4");
            // The update panel does not show a message and return null; a data field that is not
            // valid hex makes ReadUi throw.
            Assert.ThrowsAny<Exception>(() => update.ReadUi());
        }

        [Fact]
        public void TheDesFireDialogBuildsTheChosenCommandWhoseCallReachesTheCard()
        {
            var prototypes = new DESFireCommand();
            // LoadPrototypeCommands fills the list the dialog offers. The command to edit is a
            // deep clone of one prototype, so editing it leaves the prototype unchanged.
            prototypes.LoadPrototypeCommands();
            var record = new Dictionary<string, string> { { "Badge", "" }, { "Uid", "" } };
            EncoderCommand command = prototypes.Commands[1].DeepClone();

            using (var dialog = new DesFireCommandPropertiesDialog(prototypes.Commands, command, record))
            {
                // ShowDialog blocks in its own message loop, so the input comes from a timer tick.
                // The tick waits until the dialog is visible, disposes the timer so it acts only
                // once, picks the command, sets parameter 0 and clicks the accept button.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    if (!dialog.Visible) return;
                    timer.Dispose();
                    Find<ComboBox>(dialog, "comboBoxCommand").SelectedItem = "SelectApplication";
                    Set(dialog, "parameterField0", "1193046");
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                // The dialog must close with OK, and ReadUi then gives the command built from its
                // fields.
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                command = dialog.ReadUi();
            }

            Assert.Equal("SelectApplication", command.Name);
            Assert.Equal(1193046u, command.Params[0].GetDataValue());

            // an output parameter goes to a record field
            using (var dialog = new DesFireCommandPropertiesDialog(prototypes.Commands, prototypes.Commands.Single(c => c.Name == "GetKeyVersion").DeepClone(), record))
            {
                Set(dialog, "parameterField0", "3");
                // Choosing a record field in parameter 1's inner combo box turns that parameter
                // into a database value bound to Badge.
                Find<ComboBox>(Find<CompositeByteArrayCtl>(dialog, "parameterField1"), "comboBoxField").SelectedItem = "Badge";
                EncoderCommand keyVersion = dialog.ReadUi();
                Assert.Equal(CompositeValueType.Database, keyVersion.Params[1].ValueType);
                Assert.Equal("Badge", keyVersion.Params[1].FieldName);
            }

            var list = new DESFireCommand();
            list.Commands.Add(command);
            var sc = new SmartCardManager();
            sc.Connect(VirtualCard.Insert(), Pcsc.CardShareMode.Shared, Pcsc.CardProtocol.Tx);
            object[] result;
            try
            {
                // The run uses the connected card handle. result[0] holds the outcome of the
                // single listed command.
                result = list.Run(sc.Card, null, new Dictionary<string, string>());
            }
            finally
            {
                sc.CloseConnection();
            }
            // the MIFARE Classic stand-in card refuses the DESFire class 90 with 6E 00
            Assert.Equal(0x6E00u, result[0]);
        }
    }
}
