/*
 * Identifies a command by family, sub-family and action numbers.
 */
using System;

namespace Dalladex.Encoder.SmartCommandControls
{
    public struct CommandType
    {
        public int Family;
        public int SubFamily;
        public int Action;
    }
}
