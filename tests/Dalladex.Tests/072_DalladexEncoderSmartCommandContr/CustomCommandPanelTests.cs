/*
 * Tests the custom APDU panel and the value-field controls it is made of. Values are set through
 * the panels' own combo boxes and text boxes, as a user would set them, with PanelInput's helpers.
 * A command read from a panel is put into a fresh panel and read again, then run on the virtual
 * card through the Mifare job test. Other checks cover the family each panel builds for, where the
 * Le field sits in the layout, how a value field refuses bad input and keeps an unknown record
 * field, and how a response is appended to a record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.Tests.Encoder;
using Dalladex.Tests.MifareCommands;
using Xunit;
using static Dalladex.Tests.SmartCommandControls.PanelInput;
using Family = Dalladex.Encoder.SmartCommand.SmartCommand.SmartCommandFamily;

namespace Dalladex.Tests.SmartCommandControls
{
    /// <summary>072's custom APDU panel (J102), as 070's ObjectBroker hands it to 064's SmartCommandPropertiesDialog.</summary>
    [Collection(VirtualCard.Collection)]
    public class CustomCommandPanelTests
    {
        /// <summary>
        /// The record fields the panels offer in their field lists. Len feeds Le and Serial takes
        /// the response.
        /// </summary>
        private static readonly List<string> Fields = new List<string> { "Len", "Serial" };

        [Fact]
        public void TheCustomCommandSetInThePanelIsKeptAndRunsOnTheCard()
        {
            // Class and instruction are fixed hex values. Le comes from the record field Len as an
            // unsigned byte, and the response data goes to Serial.
            var panel = new CustomCommandCtl((int)Family.Mifare);
            panel.FillUi(MifareClassicCommand.CreateCustomCommand(), Fields);
            Set(panel, "ClassField", "FF");
            Set(panel, "InstructionField", "CA");
            Set(panel, "LeField", recordField: "Len", format: DataType.UInt8);
            Set(panel, "ResponseDataField", recordField: "Serial");
            var command = (CustomCommand)panel.ReadUi();

            // opened again, the panel shows what was set
            var again = new CustomCommandCtl((int)Family.Mifare);
            // A second panel filled from the read command must show the same values and read back
            // a command again, so FillUi and ReadUi undo each other.
            again.FillUi(command, Fields);
            Assert.Equal("FF", Find<TextBox>(Find<CompositeByteCtl>(again, "ClassField"), "textBoxFixedValue").Text);
            Assert.Equal("Len", Find<ComboBox>(Find<CompositeByteCtl>(again, "LeField"), "comboBoxField").SelectedItem);
            command = (CustomCommand)again.ReadUi();

            // A panel made for the Mifare family yields the Mifare custom command.
            Assert.IsType<MccCustomCommand>(command);
            VirtualCard.Insert();
            var updated = new Dictionary<string, string>();
            // With Len = 4, Le asks for 4 bytes. The card's four UID bytes are then stored in
            // Serial as the hex text 04A1B2C3.
            MifareCardJobTests.Run(new SmartCommand[] { command }, new Dictionary<string, string> { { "Len", "4" } }, updated);
            Assert.Equal("04A1B2C3", updated["Serial"]);
        }

        [Fact]
        public void ThePanelBuildsTheCustomCommandOfItsFamilyAndShowsLeBesideItsLabel()
        {
            // The panel's family alone decides the command type. Each panel here is filled from a
            // Mifare command and still reads back its own family's class.
            foreach (var (family, type) in new[] { (Family.ProximityCard, typeof(PccCustomCommand)), (Family.IClass, typeof(IccCustomCommand)), (Family.Mifare, typeof(MccCustomCommand)) })
            {
                var familyPanel = new CustomCommandCtl((int)family);
                familyPanel.FillUi(MifareClassicCommand.CreateCustomCommand(), Fields);
                Assert.IsType(type, familyPanel.ReadUi());
            }

            // Label and field share row 7 of the same table, label in column 0 and value in column
            // 1.
            var panel = new CustomCommandCtl();
            var le = Find<CompositeByteCtl>(panel, "LeField");
            var table = (TableLayoutPanel)le.Parent;
            Assert.Equal(new TableLayoutPanelCellPosition(0, 7), table.GetPositionFromControl(Find<Label>(panel, "LabelLe")));
            Assert.Equal(new TableLayoutPanelCellPosition(1, 7), table.GetPositionFromControl(le));
        }

        [Fact]
        public void AValueFieldRefusesWhatItsFormatCannotHoldAndKeepsARecordFieldTheListLacks()
        {
            var field = new CompositeByteCtl();
            var value = new CompositeByte { FixedValue = 0x11 };
            field.FillUi(value, Fields);
            // ZZ is not hex, and 300 is above the 0 to 255 an unsigned byte holds. Each must make
            // ReadUi throw and leave FixedValue at 0x11.
            foreach (var (text, format) in new[] { ("ZZ", DataType.Hex), ("300", DataType.UInt8) })
            {
                SetValue(field, text, format: format);
                Assert.ThrowsAny<Exception>(() => field.ReadUi(value));
                Assert.Equal(0x11, value.FixedValue);
            }
            // a record field as the source needs a field
            Find<ComboBox>(field, "comboBoxValueType").SelectedIndex = 1;
            // Index 1 selects a record field as the source, as SetValue does, and with no field
            // picked ReadUi throws.
            Assert.ThrowsAny<Exception>(() => field.ReadUi(value));

            var data = new CompositeByteArrayCtl();
            // Gone is not in Fields, yet the saved field name survives a fill and a read, so a
            // record field missing from the list is not lost.
            var saved = new CompositeByteArray { ValueType = CompositeValueType.Database, FieldName = "Gone" };
            data.FillUi(saved, Fields);
            var read = new CompositeByteArray();
            data.ReadUi(read);
            Assert.Equal("Gone", read.FieldName);

            // a response is saved to a record field only, assigned or appended
            var response = new CompositeByteArrayCtl { OnlyDatabase = true };
            response.FillUi(new CompositeByteArray(), Fields);
            Find<ComboBox>(response, "comboBoxField").SelectedItem = "Serial";
            Find<ComboBox>(response, "comboBoxUpdateMethod").SelectedIndex = (int)UpdateMethod.Append;
            var target = new CompositeByteArray();
            response.ReadUi(target);
            var record = new Dictionary<string, string> { { "Serial", "01" } };
            // Append adds the new hex to what the field holds: 01 followed by 02 gives 0102.
            target.SetValue(new byte[] { 0x02 }, record);
            Assert.Equal("0102", record["Serial"]);
        }
    }
}
