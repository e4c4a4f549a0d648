/*
 * Describes a smart card command whose class, instruction, parameters, lengths and data are each a
 * CompositeByte or CompositeByteArray resolved against a field-value dictionary. GetAPDUCommand
 * resolves these pieces and fits the data to the resolved Lc length before building an
 * ApduCommand. The family, sub-family and action lists come from one-value enums, so this command
 * always reports itself as "Custom".
 */
using System;
using System.Collections.Generic;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.PCSC;

namespace Dalladex.Encoder.SmartCommandControls
{
    [Serializable]
    public class CustomCommand : SmartCommand
    {
        public enum CustomCommandAction
        {
            Custom = 0
        }

        public enum CustomCommandSubFamily
        {
            Custom = 0
        }

        /// <summary>
        /// Every part starts as an empty composite, so GetAPDUCommand never meets a null property
        /// unless a caller assigns one.
        /// </summary>
        public CustomCommand()
        {
            Class = new CompositeByte();
            Instruction = new CompositeByte();
            P1 = new CompositeByte();
            P2 = new CompositeByte();
            Lc = new CompositeByte();
            Le = new CompositeByte();
            Data = new CompositeByteArray();
        }

        public CompositeByte Class { get; set; }
        public CompositeByte Instruction { get; set; }
        public CompositeByte P1 { get; set; }
        public CompositeByte P2 { get; set; }
        public CompositeByte Lc{ get; set; }
        public CompositeByte Le { get; set; }
        public CompositeByteArray Data { get; set; }

        public override int GetFamily()
        {
            return (int)SmartCommandFamily.Custom;
        }

        public override int GetSubFamily()
        {
            return (int)CustomCommandSubFamily.Custom;
        }

        public override Dictionary<string, int> GetSupportedSubFamilies()
        {
            var subFamilies = new Dictionary<string, int>();
            // Keys are display names and Dictionary.Add throws on a duplicate key; because
            // GetSubFamilyDisplayName returns "Custom" for every value, a second enum member here
            // would make this method throw.
            foreach (int subFamily in Enum.GetValues(typeof(CustomCommandSubFamily)))
            {
                subFamilies.Add(GetSubFamilyDisplayName(subFamily), subFamily);
            }
            return subFamilies;
        }

        /// <summary>
        /// The argument is ignored, so every sub-family number maps to "Custom".
        /// </summary>
        public override string GetSubFamilyDisplayName(int family)
        {
            return "Custom";
        }

        public override int GetAction()
        {
            return (int)CustomCommandAction.Custom;
        }

        public override string GetCommandName()
        {
            return "Custom";
        }

        public override Dictionary<string, int> GetSupportedActions()
        {
            var actions = new Dictionary<string, int>();
            foreach (var action in Enum.GetValues(typeof(CustomCommandAction)))
            {
                // Only Action is set; CreateSmartCommand ignores the whole CommandType anyway.
                var commandType = new CommandType
                                      {
                                          Action = (int)Enum.Parse(typeof(CustomCommandAction), action.ToString())
                                      };
                // The key is the name reported by a freshly built command for that action, which
                // here is always "Custom".
                var commandName = CreateSmartCommand(commandType).GetCommandName();
                actions.Add(commandName, Convert.ToInt16(action));
            }
            return actions;
        }

        public override bool IsCardAttributeCommand()
        {
            return false;
        }

        public override ApduCommand GetAPDUCommand(Dictionary<string, string> fieldValues)
        {
            byte[] adpuData = null;
 
            // Lc is resolved to a single byte, so at most 255 data bytes can be sent.
            byte dataLength = Lc.GetValue(fieldValues);
            var data = Data.GetValue(fieldValues);

            // When Lc resolves to 0, adpuData stays null and any resolved data is ignored.
            if (dataLength > 0)
            {
                // When Lc is above 0 and no data resolves, this zero-filled array of Lc bytes is
                // sent.
                adpuData = new byte[dataLength];
                if (data != null)
                {  
                    if(data.Length == dataLength)
                    {
                        // On an exact length match the resolved array itself is used, not a copy.
                        adpuData = data;
                    }
                    else if(data.Length > dataLength)
                    {
                        // Longer data is cut to its first Lc bytes.
                        Array.Copy(data, adpuData, dataLength);
                    }
                    else if (data.Length < dataLength)
                    {
                        // Shorter data is right-aligned with leading zeros, e.g. Lc 4 and data
                        // {A,B} give {0,0,A,B}.
                        Array.Copy(data, 0, adpuData, (dataLength - data.Length), data.Length);
                    }
                }
            }

            var command = new ApduCommand(Class.GetValue(fieldValues), Instruction.GetValue(fieldValues),
                                          P1.GetValue(fieldValues), P2.GetValue(fieldValues), adpuData, Le.GetValue(fieldValues));
            return command;
        }

        /// <summary>
        /// The CommandType is not read; a new CustomCommand is returned every time.
        /// </summary>
        public static SmartCommand CreateSmartCommand(CommandType commandType)
        {
            return new CustomCommand();
        }
    }
}
