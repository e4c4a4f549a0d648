/*
 * Sends each command through the barcode COM entry and checks the text it returns. Draw renders
 * the bar stream of refined data into a bitmap, and Widths or Heights scan the image back into
 * module widths or bar heights. A decoder for each symbology then rebuilds the characters from the
 * pattern tables and re-checks every check character on its own. The AI database is built once,
 * during static initialisation, in a temporary SQLite file, and every Run call passes its path.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using Dalladex.Barcode;
using Xunit;

namespace Dalladex.Tests.Barcode
{
    /// <summary>
    /// The barcodes through the COM entry as VB6 called it: refine the data, take the bar stream, draw it and read
    /// the bars back from the image against each symbology's standard.
    /// </summary>
    public class BarcodeJobTests
    {
        /// <summary>
        /// Module is the pixel width of one module, and QuietZone is counted in modules on each
        /// side. Middle, Top and Bottom are pixel rows that are sampled. Every entry in Extents
        /// crosses row 30, so Widths sees every bar. Row 15 is dark only for bars that reach the
        /// top, and row 45 only for bars that reach the bottom.
        /// </summary>
        private const int Module = 2, QuietZone = 10, Middle = 30, Top = 15, Bottom = 45;

        // IncludeCheckDigit and BarRatio (wide = 3 narrow) for all; Code39 Mod43; Codabar Mod16 over all characters.
        private const string Xml = "<Barcode><IncludeCheckDigit>true</IncludeCheckDigit><BarcodeProperties><BarRatio>3</BarRatio>" +
            "<ExtensionType>0</ExtensionType><HRTextProperties><TextStyle>1</TextStyle><IsTextDisplayed>true</IsTextDisplayed>" +
            "<ShowCheckDigit>true</ShowCheckDigit><ShowStartStopBit>false</ShowStartStopBit></HRTextProperties></BarcodeProperties>" +
            "<Code39><CheckDigitMethod>0</CheckDigitMethod></Code39><Codabar><CheckDigitMethod>5</CheckDigitMethod>" +
            "<UseStartStopBitsInCheckDigit>true</UseStartStopBitsInCheckDigit></Codabar></Barcode>";

        /// <summary>
        /// Built in the static initialiser, so a missing or failing SQL script makes the type fail
        /// to load and every test in the class fail with it.
        /// </summary>
        private static readonly string AiDatabase = CreateAiDatabase();

        // EAN/UPC: bar-space widths of the digits in code sets A and C (set B reads them backwards).
        private static readonly string[] EanWidths = { "3211", "2221", "2122", "1411", "1132", "1231", "1114", "1312", "1213", "3112" };
        /// <summary>
        /// The index is the leading digit; the entry is the A/B pattern of the six left-hand
        /// digits, which Ean looks up in reverse.
        /// </summary>
        private static readonly string[] Ean13Parity = { "AAAAAA", "AABABB", "AABBAB", "AABBBA", "ABAABB", "ABBAAB", "ABBBAA", "ABABAB", "ABABBA", "ABBABA" };
        /// <summary>
        /// The index is the check digit that UpcE recovers from the code sets of its six digits.
        /// </summary>
        private static readonly string[] UpcEParity = { "BBBAAA", "BBABAA", "BBAABA", "BBAAAB", "BABBAA", "BAABBA", "BAAABB", "BABABA", "BABAAB", "BAABAB" };
        /// <summary>
        /// The index is the weighted sum modulo 10 that Supplement computes from the five digits.
        /// </summary>
        private static readonly string[] Supplement5Parity = { "BBAAA", "BABAA", "BAABA", "BAAAB", "ABBAA", "AABBA", "AAABB", "ABABA", "ABAAB", "AABAB" };
        /// <summary>
        /// The index is the digit; each entry lists five elements, narrow or wide. It is shared by
        /// Standard 2 of 5, Interleaved 2 of 5 and the bars of Code39Pattern.
        /// </summary>
        private static readonly string[] TwoOfFive = { "NNWWN", "WNNNW", "NWNNW", "WWNNN", "NNWNW", "WNWNN", "NWWNN", "NNNWW", "WNNWN", "NWNWN" };
        /// <summary>
        /// A character's position is its Mod 43 value, as used by the check in Code39.
        /// </summary>
        private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        /// <summary>
        /// A character's position is both its Mod 16 value and its index into the Codabar table.
        /// </summary>
        private const string CodabarChars = "0123456789-$:/.+ABCD";
        /// <summary>
        /// Seven elements per character, alternating bar and space starting with a bar; N is one
        /// module and W is any wider run.
        /// </summary>
        private static readonly string[] Codabar = { "NNNNNWW", "NNNNWWN", "NNNWNNW", "WWNNNNN", "NNWNNWN", "WNNNNWN", "NWNNNNW", "NWNNWNN", "NWWNNNN", "WNNWNNN",
            "NNNWWNN", "NNWWNNN", "WNNNWNW", "WNWNNNW", "WNWNWNN", "NNWNWNW", "NNWWNWN", "NWNWNNW", "NNNWNWW", "NNNWWWN" };
        /// <summary>
        /// The index is the symbol value and each entry holds six widths. Code93Data expects value
        /// 47 at both the start and the stop.
        /// </summary>
        private static readonly string[] Code93 = ("131112 111213 111312 111411 121113 121212 121311 111114 131211 141111 211113 211212 211311 221112 221211 231111 " +
            "112113 112212 112311 122112 132111 111123 111222 111321 121122 131121 212112 212211 211122 211221 221121 222111 112122 112221 122121 123111 " +
            "121131 311112 311211 321111 112131 113121 211131 121221 312111 311121 122211 111141").Split(' ');
        /// <summary>
        /// Covers values 0 to 42 only; Code93Data prints values 43 to 46 separately, in
        /// parentheses.
        /// </summary>
        private const string Code93Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
        /// <summary>
        /// The index is the symbol value. Code128Data reads values 103 to 105 as the start of sets
        /// A, B and C, and the last entry supplies the first six widths of the stop.
        /// </summary>
        private static readonly string[] Code128 = ("212222 222122 222221 121223 121322 131222 122213 122312 132212 221213 221312 231212 112232 122132 122231 113222 " +
            "123122 123221 223211 221132 221231 213212 223112 312131 311222 321122 321221 312212 322112 322211 212123 212321 232121 111323 131123 131321 " +
            "112313 132113 132311 211313 231113 231311 112133 112331 132131 113123 113321 133121 313121 211331 231131 213113 213311 213131 311123 311321 " +
            "331121 312113 312311 332111 314111 221411 431111 111224 111422 121124 121421 141122 141221 112214 112412 122114 122411 142112 142211 241211 " +
            "221114 413111 241112 134111 111242 121142 121241 114212 124112 124211 411212 421112 421211 212141 214121 412121 111143 111341 131141 114113 " +
            "114311 411113 411311 113141 114131 311141 411131 211412 211214 211232 233111").Split(' ');
        // Top and bottom of the bars: 1 bar, 2 long guard bar, 5 add-on bar, 3/4 POSTNET short/tall, 6 ascender, 7 descender, 8 tracker, 9 full.
        private static readonly Dictionary<char, int[]> Extents = new Dictionary<char, int[]> { { '1', new[] { 10, 40 } }, { '2', new[] { 10, 50 } }, { '5', new[] { 20, 50 } },
            { '3', new[] { 30, 50 } }, { '4', new[] { 10, 50 } }, { '6', new[] { 10, 35 } }, { '7', new[] { 25, 50 } }, { '8', new[] { 25, 35 } }, { '9', new[] { 10, 50 } } };
        /// <summary>
        /// Ordered so that index = 6 × (row − 1) + (column − 1), as RoyalMail computes it.
        /// </summary>
        private const string RoyalMailChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Each expected string holds the input plus the check characters the library added, as
        /// read back from the image alone.
        /// </summary>
        [Fact]
        public void EverySymbologyOfTheComEntryDrawsBarsThatReadBackToItsDataAndCheckDigits()
        {
            // UPC-A is drawn as EAN-13 with a leading 0, whose parity pattern AAAAAA is index 0.
            // Substring(1) drops that 0, leaving the data and the check digit 2.
            Assert.Equal("036000291452", Ean(Draw(BarcodeType.BarcodeUpcA, "03600029145"), 6).Substring(1));
            Assert.Equal("5901234123457", Ean(Draw(BarcodeType.BarcodeEan13, "590123412345"), 6));
            // The ISBN hyphens are dropped, and the twelve digits get the EAN check digit 7.
            Assert.Equal("9780306406157", Ean(Draw(BarcodeType.BarcodeIsbn, "978-0-306-40615"), 6));
            Assert.Equal("9770317847001", Ean(Draw(BarcodeType.BarcodeIssn, "031784700"), 6));
            Assert.Equal("96385074", Ean(Draw(BarcodeType.BarcodeEan8, "9638507"), 4));
            // The eleven-digit UPC-A input is compressed. UpcE returns "0", the six bar digits
            // 425261, and the check digit 4 taken from the parity.
            Assert.Equal("04252614", UpcE(Draw(BarcodeType.BarcodeUpcE, "04210000526")));
            Assert.Equal("12", Supplement(Draw(BarcodeType.BarcodeSupplement2, "12")));
            Assert.Equal("52495", Supplement(Draw(BarcodeType.BarcodeSupplement5, "52495")));
            // The lower-case input is upper-cased; P is the Mod 43 check and the asterisks are the
            // start and stop characters.
            Assert.Equal("*CODE-39P*", Code39(Draw(BarcodeType.BarcodeCode39, "code-39")));
            // Full ASCII encodes the lower-case b as the pair +B, and K is the Mod 43 check over
            // A, +, B and 1.
            Assert.Equal("*A+B1K*", Code39(Draw(BarcodeType.BarcodeCode39FullAscii, "Ab1")));
            Assert.Equal("CODE93", Code93Data(Draw(BarcodeType.BarcodeCode93, "code93")));
            // The decoder prints shift value 44 as "(+)"; the two check characters are verified
            // but not returned.
            Assert.Equal("A(+)B1", Code93Data(Draw(BarcodeType.BarcodeCode93FullAscii, "Ab1")));
            Assert.Equal("Ab12345", Code128Data(Draw(BarcodeType.BarcodeCode128, "Ab12345")));
            // FNC1 reads as ], and the AI parentheses are not encoded.
            Assert.Equal("]010950110153000310ABC", Code128Data(Draw(BarcodeType.BarcodeUcc128, "(01)0950110153000(10)ABC")));
            // A=16, 4, 0, 1, 5, 6 and B=17 sum to 65. The check + (value 15) brings the total to
            // 80, which is 0 modulo 16.
            Assert.Equal("A40156+B", CodabarData(Draw(BarcodeType.BarcodeCodabar, "a40156b")));
            Assert.Equal("12345674", Msi(Draw(BarcodeType.BarcodeMsi, "1234567")));
            Assert.Equal("123457", Standard2Of5(Draw(BarcodeType.BarcodeStandard2Of5, "12345")));
            Assert.Equal("123457", Interleaved2Of5(Draw(BarcodeType.BarcodeInterleaved2Of5, "12345")));
            // 1+2+3+4+5 = 15, so the check digit 5 brings the sum to 20.
            Assert.Equal("123455", Postnet(Draw(BarcodeType.BarcodePostNet, "12345")));
            // RoyalMail returns the data characters without the trailing check character.
            Assert.Equal("SN34RD1A", RoyalMail(Draw(BarcodeType.BarcodeRoyalMail, "sn34rd1a")));
            // The first two digits come from the library and are not part of the input.
            Assert.Equal("1139987520", AustraliaPost(Draw(BarcodeType.BarcodeAutraliaPost, "39987520")));
        }

        [Fact]
        public void CheckDigitsFollowEachSymbologysRule()
        {
            // GetCheckDigit returns only the check characters, not the data.
            Assert.Equal("2", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeUpcA, "03600029145"));
            Assert.Equal("7", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeEan13, "590123412345"));
            Assert.Equal("4", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeEan8, "9638507"));
            Assert.Equal("4", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeUpcE, "04210000526"));
            // 5×3 + 2×9 + 4×3 + 9×9 + 5×3 = 141, and 141 modulo 10 gives 1.
            Assert.Equal("1", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeSupplement5, "52495"));
            Assert.Equal("P", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeCode39, "CODE-39"));
            // Setting Code39's CheckDigitMethod to 1 changes the rule; the 2 is also the last
            // digit of the ISBN-10 tested below.
            Assert.Equal("2", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeCode39, "030640615", Xml.Replace("<CheckDigitMethod>0</CheckDigitMethod></Code39>", "<CheckDigitMethod>1</CheckDigitMethod></Code39>")));
            // Code93 has two check characters, returned together.
            Assert.Equal("+6", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeCode93, "TEST93"));
            Assert.Equal("W", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeCode128, "PJJ123C"));
            Assert.Equal("7", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeInterleaved2Of5, "12345"));
            Assert.Equal("4", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeMsi, "1234567"));
            Assert.Equal("5", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodePostNet, "12345"));
            Assert.Equal("K", Run(BarcodeCommand.GetCheckDigit, BarcodeType.BarcodeRoyalMail, "SN34RD1A"));
            // ISBN13Format False makes GetFormattedData keep the ten-digit form, with an "ISBN "
            // prefix and hyphens.
            Assert.Equal("ISBN 0-30-640615-2", Run(BarcodeCommand.GetFormattedData, BarcodeType.BarcodeIsbn, "0306406152", Xml.Replace("</Barcode>", "<BarcodeISBN><ISBN13Format>False</ISBN13Format></BarcodeISBN></Barcode>")));

            // Without the check digit the bars hold the data alone; an EAN-13 add-on follows 8 blank modules.
            var noCheckDigit = Xml.Replace("<IncludeCheckDigit>true", "<IncludeCheckDigit>false");
            // GetFinalData still adds the Code39 delimiters when IncludeCheckDigit is false.
            Assert.Equal("*CODE-39*", Run(BarcodeCommand.GetFinalData, BarcodeType.BarcodeCode39, "CODE-39", noCheckDigit));
            // With the Code39 section removed, refining still upper-cases the letters.
            Assert.Equal("AB12", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode39, "ab12", noCheckDigit.Replace("<Code39><CheckDigitMethod>0</CheckDigitMethod></Code39>", "")));
            // ExtensionType 1 turns on the two-digit add-on, so the text after the space becomes a
            // supplement.
            var withAddOn = Xml.Replace("<ExtensionType>0", "<ExtensionType>1");
            // The expected stream is the plain EAN-13 stream, then 8 space modules, then the
            // Supplement-2 stream with every 1 replaced by 5. In Extents, 5 is the shorter add-on
            // bar (rows 20 to 50).
            Assert.Equal(Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeEan13, "590123412345") + "00000000" + Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeSupplement2, "12").Replace('1', '5'),
                Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeEan13, Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeEan13, "590123412345 12", withAddOn), withAddOn));
        }

        [Fact]
        public void DataASymbologyCannotHoldIsLeftOutPaddedOrRefused()
        {
            // Hyphens, spaces and the X are dropped, leaving the twelve digits.
            Assert.Equal("590123412345", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeEan13, "59-0123 4123X45"));
            // EAN-8 data is left-padded with zeros to its seven data digits.
            Assert.Equal("0000012", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeEan8, "12"));
            // CodeSet 3 keeps only digits. The five digits 12345 get a leading 0 so they fill
            // whole digit pairs.
            Assert.Equal("012345", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode128, "12AB345", Xml.Replace("</Barcode>", "<Code128><Code128CodeSet>3</Code128CodeSet></Code128></Barcode>")));
            // CodeSet 1 drops the lower-case b instead of upper-casing it.
            Assert.Equal("A1", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode128, "Ab1", Xml.Replace("</Barcode>", "<Code128><Code128CodeSet>1</Code128CodeSet></Code128></Barcode>")));
            // Code39 upper-cases letters and drops characters outside its set, such as !.
            Assert.Equal("AB", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode39, "a!b"));
            // Full ASCII keeps lower case and punctuation but drops é.
            Assert.Equal("a!", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode39FullAscii, "aé!"));
            // Interleaved 2 of 5 needs an even digit count, so 123 becomes 0123 when there is no
            // check digit.
            Assert.Equal("0123", Run(BarcodeCommand.GetFinalData, BarcodeType.BarcodeInterleaved2Of5, "123", Xml.Replace("<IncludeCheckDigit>true", "<IncludeCheckDigit>false")));
            // The data is upper-cased, the hyphen is dropped, and the result is left-padded with
            // zeros to seven characters.
            Assert.Equal("0000AB1", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeRoyalMail, "ab-1"));
            // Only the digits are kept; the letters after them are dropped.
            Assert.Equal("39987520", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeAutraliaPost, "3998-7520 ABC"));
            // BarcodeCount is not a drawable symbology, so the stream is empty.
            Assert.Equal(string.Empty, Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeCount, "123"));

            // UCC/EAN-128 reads its AI rules from the AI database: FNC1 only after data of no predefined length.
            Assert.Equal("True", Run(BarcodeCommand.IsFnc1CharRequired, BarcodeType.BarcodeUcc128, "10)ABC", null));
            // The length after AI 01 is predefined, so no FNC1 is required; a null XML is passed
            // as well.
            Assert.Equal("False", Run(BarcodeCommand.IsFnc1CharRequired, BarcodeType.BarcodeUcc128, "01)09501101530003", null));
            // AI 01 is left-padded to 13 digits and gets a check digit: 3×3 + 2×1 + 1×3 = 14,
            // giving 6. AI 17 is cut to its six digits.
            Assert.Equal("(01)00000000001236(17)201231", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeUcc128, "(01)123(17)20123199"));
            // Returns the number-system 0 plus the six compressed digits, without the check digit.
            Assert.Equal("0425261", Run(BarcodeCommand.ConvertFromUpcAToUpcE, BarcodeType.BarcodeUpcE, "04210000526"));
        }

        [Fact]
        public void ReadableTextShowsTheCheckCharacterThatTheBarsHold()
        {
            // The formatted text keeps the typed hyphen and appends the check digit 4.
            Assert.Equal("1234-5674", Run(BarcodeCommand.GetFormattedData, BarcodeType.BarcodeMsi, "1234-567"));
            // The text keeps the typed lower case and appends the check character G.
            Assert.Equal("ab1G", Run(BarcodeCommand.GetFormattedData, BarcodeType.BarcodeRoyalMail, "ab1"));
        }

        [Fact]
        public void Code39DataTypedBetweenAsterisksIsEncodedOnceBetweenTheDelimiters()
        {
            // Asterisks typed around the data are removed before the delimiters are added, so the
            // result matches the unstarred input.
            Assert.Equal("*CODE-39P*", Code39(Draw(BarcodeType.BarcodeCode39, "*code-39*")));
        }

        [Fact]
        public void Ucc128DecimalPositionOfAnIdentifierIsKept()
        {
            // The fourth AI digit, the decimal position, stays part of the identifier in both
            // cases.
            Assert.Equal("(3102)001250", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeUcc128, "(3102)001250"));
            Assert.Equal("(3922)1234", Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeUcc128, "(3922)1234"));
        }

        [Fact]
        public void UpcEDataThatNoCompressionRuleFitsGivesNoBars()
        {
            // 0-12345-67890: product 67890 fits none of the four rules, so no all-zero UPC-E is drawn instead.
            Assert.Equal(string.Empty, Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeUpcE, Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeUpcE, "01234567890")));
        }

        [Fact]
        public void Code128DataThatNoCodeSetHoldsGivesNoBars()
        {
            // With no data left the stream would hold a check value and the stop, without a start code.
            Assert.Equal(string.Empty, Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeCode128, Run(BarcodeCommand.GetRefinedData, BarcodeType.BarcodeCode128, "é")));
            // Empty UCC/EAN-128 data also gives an empty stream.
            Assert.Equal(string.Empty, Run(BarcodeCommand.GetBarStream, BarcodeType.BarcodeUcc128, string.Empty));
        }

        /// <summary>
        /// Each call builds a new BarcodeComInterface and passes the enums as integers. xml
        /// defaults to the shared settings, and every call receives the same AI database path.
        /// </summary>
        internal static string Run(BarcodeCommand command, BarcodeType type, string data, string xml = Xml)
        {
            return new BarcodeComInterface().ExecuteBarcodeCommand((int)command, (int)type, data, xml, AiDatabase);
        }

        /// <summary>Draws the bar stream of the refined data as the host drew it, with a quiet zone each side.</summary>
        private static Bitmap Draw(BarcodeType type, string data)
        {
            // The data is refined first and the result is passed to GetBarStream, so both steps
            // are exercised.
            var stream = Run(BarcodeCommand.GetBarStream, type, Run(BarcodeCommand.GetRefinedData, type, data));
            // A stream made only of the height codes 3, 4, 6, 7, 8 and 9 is treated as postal and
            // is drawn with a blank module after each bar.
            var postal = stream.All(c => "346789".IndexOf(c) >= 0);
            // Width is (stream modules, doubled for postal, + 20 quiet modules) × 2 px. A
            // 10-character stream gives 60 px.
            var bitmap = new Bitmap(((postal ? stream.Length * 2 : stream.Length) + (2 * QuietZone)) * Module, 60);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                for (var i = 0; i < stream.Length; i++)
                {
                    // Characters with no Extents entry, such as 0, stay white as spaces.
                    if (Extents.TryGetValue(stream[i], out var extent))
                    {
                        // Bar i starts at x = (10 + i) × 2, or (10 + 2i) × 2 for postal streams,
                        // and spans its extent rows.
                        graphics.FillRectangle(Brushes.Black, (QuietZone + (postal ? 2 * i : i)) * Module, extent[0], Module, extent[1] - extent[0]);
                    }
                }
            }
            return bitmap;
        }

        /// <summary>The bar reader: widths in modules of the bars and spaces along the middle row, bar first.</summary>
        private static int[] Widths(Bitmap bitmap)
        {
            // A pixel is dark when its red channel is below 128, sampled along row 30.
            var dark = Enumerable.Range(0, bitmap.Width).Select(x => bitmap.GetPixel(x, Middle).R < 128).ToArray();
            // On an all-white image both are −1, and the quiet-zone assertion below then fails.
            int first = Array.IndexOf(dark, true), last = Array.LastIndexOf(dark, true);
            // The list starts with the first dark pixel, so the widths always begin with a bar.
            var runs = new List<int> { 1 };
            for (var x = first + 1; x <= last; x++)
            {
                if (dark[x] == dark[x - 1]) runs[runs.Count - 1]++; else runs.Add(1);
            }
            // The narrowest run is taken as one module. With 2-px modules, a 6-px run rounds to 3.
            var module = runs.Min();
            // At least ten modules of white must lie on each side of the bars.
            Assert.True(first >= QuietZone * module && bitmap.Width - 1 - last >= QuietZone * module, "quiet zones");
            return runs.Select(r => (int)Math.Round((double)r / module)).ToArray();
        }

        /// <summary>The 4-state and POSTNET bars: 1 bit for the upper half, 2 for the lower half.</summary>
        private static int[] Heights(Bitmap bitmap)
        {
            var bars = new List<int>();
            // One column per module, so the white gap columns of postal drawings are simply
            // skipped.
            for (var x = 0; x < bitmap.Width; x += Module)
            {
                if (bitmap.GetPixel(x, Middle).R < 128 || bitmap.GetPixel(x, Bottom).R < 128)
                {
                    // Examples: tracker 8 gives 0, ascender 6 gives 1, descender 7 or short
                    // POSTNET 3 gives 2, and full 9 or tall 4 gives 3.
                    bars.Add((bitmap.GetPixel(x, Top).R < 128 ? 1 : 0) + (bitmap.GetPixel(x, Bottom).R < 128 ? 2 : 0));
                }
            }
            return bars.ToArray();
        }

        /// <summary>
        /// Joins the widths into a digit string; Nw maps width 1 to N and any wider width to W.
        /// </summary>
        private static string Text(int[] widths, int from, int count) => string.Concat(widths.Skip(from).Take(count));

        private static string Nw(int[] widths, int from, int count) => string.Concat(widths.Skip(from).Take(count).Select(w => w == 1 ? 'N' : 'W'));

        /// <summary>Reads an EAN/UPC digit and its code set: A (or C, right of the center guard), or B read backwards.</summary>
        private static char EanDigit(int[] widths, int from, out char set)
        {
            var text = Text(widths, from, 4);
            // A forward match means set A, or set C on the right side, since both share these
            // widths.
            var index = Array.IndexOf(EanWidths, text);
            set = index >= 0 ? 'A' : 'B';
            // Widths 1123 match no entry, but reversed they read 3211, so the result is digit 0 in
            // set B.
            if (index < 0) index = Array.IndexOf(EanWidths, new string(text.Reverse().ToArray()));
            Assert.True(index >= 0, "EAN digit " + text);
            return (char)('0' + index);
        }

        /// <summary>
        /// Weights run 1, 3, 1, … from the right, starting at the check digit. For 96385074 the sum
        /// is 90, which passes.
        /// </summary>
        private static bool EanCheck(string digits) =>
            digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 1 : 3)).Sum() % 10 == 0;

        /// <summary>
        /// half is the number of digits on each side of the center guard: 6 for EAN-13 and 4 for
        /// EAN-8.
        /// </summary>
        private static string Ean(Bitmap bitmap, int half)
        {
            var w = Widths(bitmap);
            Assert.Equal("111", Text(w, 0, 3));
            // Each digit is four widths, so with half = 6 the center guard starts at 27 and the
            // end guard at 56.
            Assert.Equal("11111", Text(w, 3 + (4 * half), 5));
            Assert.Equal("111", Text(w, 8 + (8 * half), 3));
            var left = Enumerable.Range(0, half).Select(i => EanDigit(w, 3 + (4 * i), out var set) + "" + set).ToList();
            var right = string.Concat(Enumerable.Range(0, half).Select(i => EanDigit(w, 8 + (4 * half) + (4 * i), out _)));
            var parity = string.Concat(left.Select(d => d[1]));
            // A pattern missing from Ean13Parity gives −1, whose leading '-' the next assertion
            // rejects.
            var digits = (half == 6 ? Array.IndexOf(Ean13Parity, parity).ToString() : "") + string.Concat(left.Select(d => d[0])) + right;
            // EAN-8 has no implied digit, so all its left digits must be in set A.
            Assert.True(EanCheck(digits) && (half == 4 ? parity == "AAAA" : digits[0] != '-'), digits);
            return digits;
        }

        private static string UpcE(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            Assert.Equal("111", Text(w, 0, 3));
            // Three guard widths plus 6 × 4 digit widths put the end guard at 27.
            Assert.Equal("111111", Text(w, 27, 6));
            var sets = new char[6];
            var digits = string.Concat(Enumerable.Range(0, 6).Select(i => EanDigit(w, 3 + (4 * i), out sets[i])));
            // Only the number-system 0 table is used, so the leading digit is fixed at 0.
            return "0" + digits + Array.IndexOf(UpcEParity, new string(sets));
        }

        private static string Supplement(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            Assert.Equal("112", Text(w, 0, 3));
            // The start takes 3 widths, each digit 4, and each separator 2. Two digits give 13
            // widths (count 2), five give 31 (count 5).
            var count = (w.Length - 1) / 6;
            var sets = new char[count];
            var digits = string.Concat(Enumerable.Range(0, count).Select(i => EanDigit(w, 3 + (6 * i), out sets[i])));
            // Two digits pick their pattern by value modulo 4, so 12 gives AA. Five digits use
            // weights 3 and 9 from the left, modulo 10.
            var parity = count == 2 ? new[] { "AA", "AB", "BA", "BB" }[int.Parse(digits) % 4]
                : Supplement5Parity[(digits.Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 9)).Sum()) % 10];
            Assert.Equal(parity, new string(sets));
            return digits;
        }

        /// <summary>Code39 characters: a column of ten picks the 2 of 5 bars, a row the wide space; $ / + % have three wide spaces.</summary>
        private static string Code39Pattern(char c)
        {
            // For c at position k, the column (k + 1) % 10 picks the TwoOfFive bars and k / 10
            // picks which space is wide.
            const string rows = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ-. *";
            var k = rows.IndexOf(c);
            // A is k = 10, giving bars WNNNW and spaces NNWN, which interleave to WNNNNWNNW.
            var bars = k >= 0 ? TwoOfFive[(k + 1) % 10] : "NNNNN";
            // $, /, + and % are outside rows; their bars are all narrow and three of their four
            // spaces are wide.
            var spaces = k >= 0 ? new[] { "NWNN", "NNWN", "NNNW", "WNNN" }[k / 10] : new[] { "WWWN", "WWNW", "WNWW", "NWWW" }["$/+%".IndexOf(c)];
            return string.Concat(bars.Select((b, j) => j < 4 ? b + "" + spaces[j] : b + ""));
        }

        private static string Code39(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            // Each character is nine elements plus a gap, so the widths number 10n − 1. First
            // throws if a pattern matches no character.
            var text = string.Concat(Enumerable.Range(0, (w.Length + 1) / 10).Select(i => (Code39Chars + "*").First(c => Code39Pattern(c) == Nw(w, 10 * i, 9))));
            var data = text.Trim('*');
            // For CODE-39P, the values 12+24+13+14+36+3+9 sum to 111, and 111 modulo 43 is 25, the
            // value of P.
            Assert.Equal(0, (data.Take(data.Length - 1).Sum(c => Code39Chars.IndexOf(c)) - Code39Chars.IndexOf(data.Last())) % 43);
            return text;
        }

        private static string Code93Data(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            // Six widths per symbol, plus the final one-module termination bar, gives 6k + 1
            // widths.
            var values = Enumerable.Range(0, (w.Length - 1) / 6).Select(i => Array.IndexOf(Code93, Text(w, 6 * i, 6))).ToList();
            Assert.True(values.First() == 47 && values.Last() == 47 && w.Last() == 1);
            // n counts the data values: everything except the start, the two checks and the stop.
            var n = values.Count - 4;
            // The first check weights the data 1 to 20 from the right; the second adds the first
            // check and weights 1 to 15.
            Assert.Equal(values[n + 1], Code93Check(values.Skip(1).Take(n), 20));
            Assert.Equal(values[n + 2], Code93Check(values.Skip(1).Take(n + 1), 15));
            // Values 43 to 46 are shift characters and are shown in parentheses.
            return string.Concat(values.Skip(1).Take(n).Select(v => v >= 43 ? "(" + "$%/+"[v - 43] + ")" : Code93Chars[v].ToString()));
        }

        /// <summary>
        /// Weights restart at 1 after maximumWeight positions.
        /// </summary>
        private static int Code93Check(IEnumerable<int> values, int maximumWeight) =>
            values.Reverse().Select((v, i) => v * ((i % maximumWeight) + 1)).Sum() % 47;

        /// <summary>Code128 values to text: FNC1 reads as ], the check value is verified.</summary>
        private static string Code128Data(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            // Integer division drops the stop's seventh width; its first six widths map to the
            // last table entry.
            var values = Enumerable.Range(0, w.Length / 6).Select(i => Array.IndexOf(Code128, Text(w, 6 * i, 6))).ToList();
            Assert.Equal("2331112", Text(w, w.Length - 7, 7));
            Assert.DoesNotContain(-1, values);
            var data = values.Take(values.Count - 2).ToList();
            // The start value has weight 1 and the data value at position i has weight i; the sum
            // is taken modulo 103.
            Assert.Equal(values[values.Count - 2], data.Select((v, i) => v * Math.Max(i, 1)).Sum() % 103);
            var text = string.Empty;
            // Start values 103, 104 and 105 give set 0, 1 or 2, which are sets A, B and C.
            var set = data[0] - 103;
            foreach (var v in data.Skip(1))
            {
                // 99, 100 and 101 switch to set C, B or A (set = 101 − v), except when the current
                // set already encodes that value as data. In set C each value prints as two
                // digits; in set A, values from 64 up are control characters (v − 64); otherwise
                // the character is v + 32.
                if (v == 102) text += "]";
                else if ((v == 99 && set != 2) || (v == 100 && set != 1) || (v == 101 && set != 0)) set = 101 - v;
                else text += set == 2 ? v.ToString("00") : ((char)(set == 0 && v >= 64 ? v - 64 : v + 32)).ToString();
            }
            return text;
        }

        private static string CodabarData(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            // Seven elements plus a gap per character, so (widths + 1) / 8 characters.
            var text = string.Concat(Enumerable.Range(0, (w.Length + 1) / 8).Select(i => CodabarChars[Array.IndexOf(Codabar, Nw(w, 8 * i, 7))]));
            // The sum includes the start and stop characters, matching
            // UseStartStopBitsInCheckDigit.
            Assert.Equal(0, text.Sum(c => CodabarChars.IndexOf(c)) % 16);
            return text;
        }

        private static string Msi(Bitmap bitmap)
        {
            var nw = Nw(Widths(bitmap), 0, int.MaxValue);
            // The start is a wide bar and a narrow space; the stop is narrow, wide, narrow.
            Assert.True(nw.StartsWith("WN") && nw.EndsWith("NWN"));
            var bits = nw.Substring(2, nw.Length - 5);
            // Each digit is four bar-space pairs. Only the bars, at even positions, carry bits,
            // with a wide bar meaning 1.
            var digits = string.Concat(Enumerable.Range(0, bits.Length / 8).Select(i =>
                Convert.ToInt32(string.Concat(bits.Substring(8 * i, 8).Where((c, j) => j % 2 == 0).Select(c => c == 'W' ? '1' : '0')), 2)));
            // For 12345674 the digits 7, 5, 3, 1 from the right give 1357, which doubles to 2714
            // with digit sum 14. Adding 6 + 4 + 2 gives 26, so the check is 4.
            var doubled = (long.Parse(string.Concat(digits.Reverse().Skip(1).Where((c, i) => i % 2 == 0).Reverse())) * 2).ToString();
            var sum = doubled.Sum(c => c - '0') + digits.Reverse().Skip(1).Where((c, i) => i % 2 == 1).Sum(c => c - '0');
            Assert.Equal((10 - (sum % 10)) % 10, digits.Last() - '0');
            return digits;
        }

        /// <summary>
        /// Same weights as EAN. For 123457: 7 + 15 + 4 + 9 + 2 + 3 = 40, which passes.
        /// </summary>
        private static bool TwoOfFiveCheck(string digits) =>
            digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 1 : 3)).Sum() % 10 == 0;

        private static string Standard2Of5(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            Assert.Equal("212111", Text(w, 0, 6));
            Assert.Equal("21112", Text(w, w.Length - 5, 5));
            // Only the bars carry data; the spaces between them are skipped by taking even
            // positions.
            var bars = w.Skip(6).Take(w.Length - 11).Where((x, i) => i % 2 == 0).Select(x => x == 1 ? 'N' : 'W').ToArray();
            var digits = string.Concat(Enumerable.Range(0, bars.Length / 5).Select(i => Array.IndexOf(TwoOfFive, new string(bars, 5 * i, 5))));
            Assert.True(TwoOfFiveCheck(digits));
            return digits;
        }

        private static string Interleaved2Of5(Bitmap bitmap)
        {
            var w = Widths(bitmap);
            Assert.True(Text(w, 0, 4) == "1111" && Text(w, w.Length - 3, 3) == "311");
            var digits = string.Empty;
            // Each digit pair takes ten elements: the bars encode the first digit and the spaces
            // the second.
            for (var i = 4; i + 10 <= w.Length - 3; i += 10)
            {
                var pair = Nw(w, i, 10);
                digits += Array.IndexOf(TwoOfFive, string.Concat(pair.Where((c, j) => j % 2 == 0))) + "" + Array.IndexOf(TwoOfFive, string.Concat(pair.Where((c, j) => j % 2 == 1)));
            }
            Assert.True(TwoOfFiveCheck(digits));
            return digits;
        }

        private static string Postnet(Bitmap bitmap)
        {
            // Tall bars reach both sampled rows (3); short POSTNET bars reach only the bottom row
            // (2).
            var tall = Heights(bitmap).Select(h => h == 3).ToArray();
            // Five bars per digit plus the two tall frame bars, so the count leaves remainder 2
            // when divided by 5.
            Assert.True(tall.First() && tall.Last() && tall.Length % 5 == 2);
            // Weights 7, 4, 2, 1, 0. Zero is written with the 7 and 4 bars, which sum to 11, so
            // taking modulo 11 turns it into 0.
            var digits = string.Concat(Enumerable.Range(0, tall.Length / 5).Select(i =>
                new[] { 7, 4, 2, 1, 0 }.Where((weight, j) => tall[1 + (5 * i) + j]).Sum() % 11));
            Assert.Equal(0, digits.Sum(c => c - '0') % 10);
            return digits;
        }

        /// <summary>RM4SCC: the ascenders (weights 4 2 1 0) give the row, the descenders the column.</summary>
        private static string RoyalMail(Bitmap bitmap)
        {
            var bars = Heights(bitmap);
            // The start is an ascender alone and the stop a full bar.
            Assert.True(bars.First() == 1 && bars.Last() == 3);
            // Four bars per character. Half 1 tests the ascender bit for the row and half 2 the
            // descender bit for the column.
            var cells = Enumerable.Range(0, (bars.Length - 2) / 4).Select(i => new[] { 1, 2 }.Select(half =>
                Enumerable.Range(0, 4).Sum(j => (bars[1 + (4 * i) + j] & half) != 0 ? new[] { 4, 2, 1, 0 }[j] : 0)).ToArray()).ToList();
            var data = cells.Take(cells.Count - 1).ToList();
            // Each check coordinate is its column sum modulo 6, with 0 written as 6.
            Assert.Equal(new[] { (data.Sum(c => c[0]) + 5) % 6 + 1, (data.Sum(c => c[1]) + 5) % 6 + 1 }, cells.Last());
            return string.Concat(data.Select(c => RoyalMailChars[(6 * (c[0] - 1)) + c[1] - 1]));
        }

        /// <summary>Australia Post: bars 0 full, 1 ascender, 2 descender, 3 tracker; N table digits, Reed-Solomon parity.</summary>
        private static string AustraliaPost(Bitmap bitmap)
        {
            // Heights values 0 to 3 become tracker 3, ascender 1, descender 2 and full 0.
            var bars = Heights(bitmap).Select(h => new[] { 3, 1, 2, 0 }[h]).ToArray();
            Assert.Equal(37, bars.Length);
            // Both the first two and the last two bars must be ascender then tracker.
            Assert.Equal(new[] { 1, 3, 1, 3 }, bars.Take(2).Concat(bars.Skip(35)));
            // Bars 2 to 34 form eleven symbols of three bars each, read in base 4.
            var symbols = Enumerable.Range(0, 11).Select(i => (bars[2 + (3 * i)] * 16) + (bars[3 + (3 * i)] * 4) + bars[4 + (3 * i)]).ToArray();
            for (var root = 1; root <= 4; root++)
            {
                // The codeword evaluated at α^root (GF(64), x^6 + x + 1) is zero.
                var power = 1;
                // Raises 2 to the power root by repeated field multiplication.
                for (var r = 0; r < root; r++) power = Times(power, 2);
                // Horner's rule; every field addition is an XOR.
                Assert.Equal(0, symbols.Aggregate(0, (sum, s) => Times(sum, power) ^ s));
            }
            // The first twenty data bars are read in pairs as 3 × first + second, giving ten
            // digits.
            return string.Concat(Enumerable.Range(0, 10).Select(i => (bars[2 + (2 * i)] * 3) + bars[3 + (2 * i)]));
        }

        /// <summary>
        /// Field multiplication by shift and XOR. Before a shift that would carry out of bit 5,
        /// 0x43 is XORed in to fold the overflow back. Times(32, 2) gives 3.
        /// </summary>
        private static int Times(int a, int b)
        {
            var product = 0;
            for (; b > 0; b >>= 1, a = (a << 1) ^ ((a & 32) != 0 ? 0x43 : 0))
            {
                if ((b & 1) != 0) product ^= a;
            }
            return product;
        }

        /// <summary>The SQLite copy of the AI database, made from the script shipped with Dalladex.Barcode.</summary>
        private static string CreateAiDatabase()
        {
            // The SQL script is read from the folder of the test binaries.
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            // A GUID in the name gives each run its own database file.
            var path = Path.Combine(Path.GetTempPath(), "UccAiSpec-" + Guid.NewGuid().ToString("N") + ".db");
            using (var connection = new SQLiteConnection("Data Source=" + path))
            using (var command = new SQLiteCommand(File.ReadAllText(Path.Combine(directory, "UccAiSpec.sql")), connection))
            {
                connection.Open();
                // The whole script runs as one command; the connection is disposed before the path
                // is returned.
                command.ExecuteNonQuery();
            }
            return path;
        }
    }
}
