/*
 * Translate puts the values into each <ST> marker in order and turns <NL> into
 * Environment.NewLine. Markers left over stay as written, and extra values are ignored.
 */
using System;
using Dalladex.UiLocalization;
using Xunit;

namespace Dalladex.Tests.UiLocalization
{
    public class TranslateTests
    {
        [Fact]
        public void EachMarkerTakesTheNextValueAndNewLineMarkersBreakTheLine()
        {
            Assert.Equal("Card 7 of 9" + Environment.NewLine + "done",
                         "Card <ST> of <ST><NL>done".Translate("7", "9"));
        }

        [Fact]
        public void MarkersWithoutValuesStayAsWritten()
        {
            Assert.Equal("a 1 b <ST>", "a <ST> b <ST>".Translate("1"));
            Assert.Equal("no markers", UiLocalizationUtilities.Translate("no markers", "unused"));
        }
    }
}
