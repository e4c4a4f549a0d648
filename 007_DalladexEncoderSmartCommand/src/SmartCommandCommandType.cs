/*
 * Carries the family, subfamily and action numbers that together identify a command type.
 */
namespace Dalladex.Encoder.SmartCommand
{
    public struct SmartCommandCommandType
    {
        public int Family;
        public int SubFamily;
        public int Action;
    }
}
