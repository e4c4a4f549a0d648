/*
 * A settings bag with no behaviour of its own: every format choice is a public read-write
 * property, with numbers as ints, flags as bools and the rest as strings. The fields are kept in
 * order in an observable collection, so a list bound to it updates as fields are added or removed.
 */
using System.Collections.ObjectModel;

namespace Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource
{
    /// <summary>
    /// The format of a text file that records are imported from or exported to: delimiters,
    /// number, currency and date formats, and the fields.
    /// </summary>
    public class TextFileFormatData
    {
        public string Format { get; set; }

        public bool IsFirstLineHeader { get; set; }

        public string OtherDelimiter { get; set; }

        public string TextFieldIdentifier { get; set; }

        public string OtherTextFieldIdentifier { get; set; }

        public string CharacterSet { get; set; }

        public string DecimalSymbol { get; set; }

        public string OtherDecimalSymbol { get; set; }

        public int DecimalDigits { get; set; }

        public bool HasLeadingZero { get; set; }

        public string CurrencySymbol { get; set; }

        public string ThousandSymbol { get; set; }

        public string OtherThousandSymbol { get; set; }

        public string CurrencyDecimalSymbol { get; set; }

        public string OtherCurrencyDecimalSymbol { get; set; }

        public int CurrencyDecimalDigits { get; set; }

        public string PositiveFormat { get; set; }

        public string NegativeFormat { get; set; }

        public string DateFormat { get; set; }

        public string Pattern { get; set; }

        public bool IsCustomize { get; set; }

        public string Preview { get; set; }

        /// <summary>
        /// Starts null; nothing here creates the collection, so whoever builds the format must
        /// assign it before fields are added.
        /// </summary>
        public ObservableCollection<TextFieldData> TextFields { get; set; }
    }
}
