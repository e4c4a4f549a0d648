/*
 * Measurement units, each tagged with a short System.ComponentModel Description text, such as "cm"
 * for Centimeters.
 */
using System.ComponentModel;

namespace Dalladex.Database.FormEditor.Enums
{
    public enum Unit {
        [Description( "in" )]
        Inches,

        [Description( "ml" )]
        Mils,

        [Description( "cm" )]
        Centimeters,

        [Description( "mm" )]
        Milimeters
    };
} 
