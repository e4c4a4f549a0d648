using System.Linq;

namespace Dalladex.Barcodes
{
    /// <summary>
    /// Methods used to generate check digits for barcode types that support
    /// them.
    /// </summary>
    public enum CheckDigitMethod
    {
        /// <summary>
        /// W7..w1 = 7, 6, 5, 4, 3, 2, 1
        /// </summary>
        Mod43,

        /// <summary>
        /// W9..w1 = 9, 8, 7, 6, 5, 4, 3, 2, 1 (for check C for ISBN 10)
        /// </summary>
        Mod11,

        /// <summary>
        /// Start w(last digit in string) = 3, then w(n-1) = 3 *
        /// !w(n) = 1, etc., subtract remainder of this divided by 10
        /// from 10.
        /// </summary>
        UccMod10,

        /// <summary>
        /// Start w(last digit in string) = 2, then w(n-1) = 2 *
        /// !w(n) = 1, etc., subtract remainder of this divided by 10
        /// from 10.
        /// </summary>
        MsiMod10,

        /// <summary>
        /// Weights = 7, 6, 5, 4, 3, 2, then 7, 6, 5, 4, 3, 2, 1
        /// </summary>
        UnisionMod10,

        /// <summary>
        /// Mod 16.
        /// </summary>
        CodabarMod16,

        /// <summary>
        /// Mod 10.
        /// </summary>
        CodabarMod10,
    }
}
