/*
 * Checks that the image save format and quality dictionaries map display captions to their enum
 * values, and that every one of those captions is also in the project's caption list.
 */
using System.Linq;
using Dalladex.Imaging;
using Xunit;

namespace Dalladex.Tests.Imaging
{
    public class LocalizationTests
    {
        [Fact]
        public void SaveFormatsAndQualitiesAreOfferedByCaptionAndEveryCaptionGoesToTheTranslator()
        {
            var formats = Localization.GetImageSaveFormatsDictionary();
            var qualities = Localization.GetImageSaveQualitiesDictionary();
            Assert.Equal(ImageSaveFormat.Jpeg, formats["JPEG (.jpg)"]);
            Assert.Equal(ImageSaveFormat.Tiff, formats["TIFF (.tif)"]);
            Assert.Equal(ImageSaveQuality.Default, qualities["Default"]);
            Assert.Equal(ImageSaveQuality.Bad, qualities["Worst Quality"]);

            var captions = Localization.GetProjectCaptions().ToList();
            // Except yields the keys that are not in the caption list, so an empty result means
            // every format and quality caption is covered.
            Assert.Empty(formats.Keys.Concat(qualities.Keys).Except(captions));
        }
    }
}
