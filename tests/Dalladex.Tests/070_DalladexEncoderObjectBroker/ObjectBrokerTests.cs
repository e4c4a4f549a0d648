/*
 * Checks the command broker the way the properties dialog uses it. It walks every family the
 * supported-family list reports, then every sub-family and action each command lists, and builds
 * each command through the broker. Each one needs a panel that can be filled. Four IClass and
 * proximity commands, with their response sent to a record field, then go through the dialog and
 * must come back from ReadUi unchanged.
 */
using System.Collections.Generic;
using Dalladex.Encoder.Application;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.IClassCommands;
using Dalladex.Encoder.MifareCommands;
using Dalladex.Encoder.ProximityCardCommands;
using Dalladex.Encoder.SmartCommand;
using Xunit;
using Broker = Dalladex.Encoder.ObjectBroker.ObjectBroker;
using SubFamily = Dalladex.Encoder.IClassCommands.IclassCardCommand.IclassCardCommandSubFamily;

namespace Dalladex.Tests.Encoder
{
    /// <summary>070's broker as 064's command dialog uses it (J102): the commands of each family and their panels.</summary>
    public class ObjectBrokerTests
    {
        /// <summary>
        /// Commands are built only through the broker. Sub-family and action default to 0, so the
        /// loops can build a command and ask it for its lists before those numbers are known.
        /// </summary>
        private static SmartCommand Create(int family, int subFamily = 0, int action = 0)
        {
            return Broker.CreateSmartCommand(new SmartCommandCommandType { Family = family, SubFamily = subFamily, Action = action });
        }

        [Fact]
        public void EveryCommandTheDialogOffersHasItsPanelAndComesBackFromTheDialog()
        {
            var fields = new List<string> { "Number" };
            foreach (int family in new MccGetData().GetSupportedFamilies().Values)
            {
                foreach (int subFamily in Create(family).GetSupportedSubFamilies().Values)
                {
                    foreach (int action in Create(family, subFamily).GetSupportedActions().Values)
                    {
                        SmartCommand command = Create(family, subFamily, action);
                        // A command built from a list entry has to report that same family,
                        // sub-family and action back.
                        Assert.Equal((family, subFamily, action), (command.GetFamily(), command.GetSubFamily(), command.GetAction()));
                        var panel = Broker.GetSmartControl(command);
                        // A missing panel fails with the command's name as the message, so the
                        // report says which command lacks one.
                        Assert.True(panel != null, command.GetCommandName());
                        panel.FillUi(command, fields);
                    }
                }
            }

            var family2 = (int)SmartCommand.SmartCommandFamily.IClass;
            foreach (SmartCommand command in new[]
            {
                Create(family2, (int)SubFamily.H10304, (int)IclassH10304.IclassH10304Action.ReadCardNumber),
                Create(family2, (int)SubFamily.Corp1000, (int)IclassCorp1000.IclassCorp1000Action.ReadFacilityCode),
                Create(family2, (int)SubFamily.GenericIClassCard, (int)GenericIClassCommand.GenericIClassCardCommandAction.GetAtr),
                Create((int)SmartCommand.SmartCommandFamily.ProximityCard, 0, (int)GenericProximityCardCommand.ProximityCardCommandAction.GetAtr)
            })
            {
                // The response goes to the record field Number, which the dialog's field
                // dictionary offers, so the round trip also checks the field name.
                command.ResponseData.ValueType = CompositeValueType.Database;
                command.ResponseData.FieldName = "Number";
                using (var dialog = new SmartCommandPropertiesDialog(command, new Dictionary<string, string> { { "Number", "" } }, command.GetFamily()))
                {
                    // ReadUi builds a new command from what the dialog shows. The same type,
                    // sub-family, action and field name mean nothing was lost on the way through
                    // the panel.
                    SmartCommand read = dialog.ReadUi();
                    Assert.Equal(command.GetType(), read.GetType());
                    Assert.Equal((command.GetSubFamily(), command.GetAction(), "Number"), (read.GetSubFamily(), read.GetAction(), read.ResponseData.FieldName));
                }
            }
        }
    }
}
