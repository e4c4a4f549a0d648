/*
 * Holds one AI row as read by UccAiDb: format flags, length bounds and the stripped AI key, whose
 * x or y marker the Contains methods test. All fields are strings or value types, so DeepClone
 * gives a copy that shares nothing mutable with the original.
 */
using SyneRa;

namespace Dalladex.Barcode.Database
{
    public class UccAiSpec : IDalladexCloneable<UccAiSpec>
    {
        public string Ai { get; set; }
        public bool IsDataNumeric { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
        public string Description { get; set; }
        public bool UsesDataCheckDigit { get; set; }
        public bool HasPredefinedLength { get; set; }

        /// <summary>
        /// Ai starts empty rather than null, so the Contains checks on a new instance return false
        /// instead of throwing.
        /// </summary>
        public UccAiSpec()
        {
            Ai = string.Empty;
            IsDataNumeric = false;
            MinLength = 0;
            MaxLength = 0;
            Description = string.Empty;
            UsesDataCheckDigit = false;
            HasPredefinedLength = false;
        }

        public bool IsVariableLength()
        {
            // Any difference between the bounds counts as variable; a spec with both at 0, as
            // after construction, counts as fixed-length.
            return (MaxLength == MinLength) ? false : true;
        }

        public bool ContainsLotNumber()
        {
            // Lowercases first, so an upper-case X also matches; the marker comes from UccAiDb's
            // stripping of AIs that start with 23.
            return (Ai.ToLower().Contains("x"));
        }

        public bool ContainsDecimalInfo()
        {
            return (Ai.ToLower().Contains("y"));
        }

        public bool ContainsLotOrDecimalChar()
        {
            return (ContainsLotNumber() || ContainsDecimalInfo());
        }

        #region IDalladexCloneable<UccAiSpec> Members

        public UccAiSpec DeepClone()
        {
            UccAiSpec clone = new UccAiSpec
                                  {
                                      Ai = Ai,
                                      IsDataNumeric = IsDataNumeric,
                                      MinLength = MinLength,
                                      MaxLength = MaxLength,
                                      Description = Description,
                                      UsesDataCheckDigit = UsesDataCheckDigit,
                                      HasPredefinedLength = HasPredefinedLength
                                  };
            return clone;
        }

        #endregion
    }
}
