/*
 * Supplies the English UI captions for image save qualities, save formats and the jpeg quality
 * error, and turns them into lookup tables. The two dictionary builders pass each caption through
 * Translate and key the result to its enum value. This shape suits Helper.GetEnumValue and
 * Helper.GetEnumDescription. GetProjectCaptions hands the raw, untranslated captions to the
 * localizer. Each builder returns a new dictionary per call, so callers share no state.
 */
using System.Collections.Generic;
using System.Linq;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging
{
    /// <summary>
    /// Defines translatable captions for the UiLocalizaionUtilities.
    /// </summary>
    public static class Localization
    {
        #region **********************************************************  Captions  **********************************************************

        #region **********************************************  ImageSaveQuality  **********************************************

        /// <summary>
        /// Paired one-to-one with ImageSaveQuality members in GetImageSaveQualitiesDictionary;
        /// Superb shows as "Best Quality" and Bad as "Worst Quality".
        /// </summary>
        internal const string JpgQualityDescriptionDefault = @"Default";
        internal const string JpgQualityDescriptionSuperb = @"Best Quality";
        internal const string JpgQualityDescriptionGood = @"Good Quality";
        internal const string JpgQualityDescriptionNormal = @"Normal Quality";
        internal const string JpgQualityDescriptionAverage = @"Average Quality";
        internal const string JpgQualityDescriptionBad = @"Worst Quality";
        
        #endregion // ImageSaveQuality

        #region **********************************************  ImageSaveFormat  **********************************************

        /// <summary>
        /// Captions for the ImageSaveFormat members, each naming its file extension and paired
        /// one-to-one in GetImageSaveFormatsDictionary.
        /// </summary>
        internal const string ImageSaveOptionBmp = @"Bitmap (.bmp)";
        internal const string ImageSaveOptionJpeg = @"JPEG (.jpg)";
        internal const string ImageSaveOptionPng = @"PNG (.png)";
        internal const string ImageSaveOptionTiff = @"TIFF (.tif)";

        #endregion // ImageSaveFormat

        #region **********************************************  Exceptions  **********************************************

        /// <summary>
        /// ImagingUtilities.SaveJpeg throws ArgumentOutOfRangeException with this caption when
        /// quality is below 0 or above 100. It passes the rejected value to Translate as an
        /// invariant-culture string.
        /// </summary>
        internal const string JpgQualityValueError = @"Jpeg image quality must be between 0 and 100, with 100 being the highest quality.  A value of <ST> was specified.";
        
        #endregion // Exceptions

        #endregion // Captions

        #region **********************************************************  Methods  **********************************************************

        /// <summary>
        /// Gets a dictionary of ImageSaveQualities with their translated descriptions as keys.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ImageSaveQuality> GetImageSaveQualitiesDictionary()
        {
            // The translated captions become the keys, so if two captions translate to the same
            // text, Add throws ArgumentException. Through Helper.GetEnumValue, a caption not found
            // here yields default(ImageSaveQuality), which is Default (0).
            Dictionary<string, ImageSaveQuality> _imageQuiality = new Dictionary<string, ImageSaveQuality>();

            _imageQuiality.Add(JpgQualityDescriptionDefault.Translate(), ImageSaveQuality.Default);
            _imageQuiality.Add(JpgQualityDescriptionSuperb.Translate(), ImageSaveQuality.Superb);
            _imageQuiality.Add(JpgQualityDescriptionGood.Translate(), ImageSaveQuality.Good);
            _imageQuiality.Add(JpgQualityDescriptionNormal.Translate(), ImageSaveQuality.Normal);
            _imageQuiality.Add(JpgQualityDescriptionAverage.Translate(), ImageSaveQuality.Average);
            _imageQuiality.Add(JpgQualityDescriptionBad.Translate(), ImageSaveQuality.Bad);

            return _imageQuiality;
        }

        /// <summary>
        /// Gets a dictionary of ImageSaveFormat with their translated descriptions as keys.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ImageSaveFormat> GetImageSaveFormatsDictionary()
        {
            // Same pattern for formats; an unmatched caption given to Helper.GetEnumValue returns
            // Bmp, the zero member, and Helper.GetEnumDescription returns an empty string for a
            // value with no entry.
            Dictionary<string, ImageSaveFormat> _imageFormats = new Dictionary<string, ImageSaveFormat>();

            _imageFormats.Add(ImageSaveOptionBmp.Translate(), ImageSaveFormat.Bmp);
            _imageFormats.Add(ImageSaveOptionJpeg.Translate(), ImageSaveFormat.Jpeg);
            _imageFormats.Add(ImageSaveOptionPng.Translate(), ImageSaveFormat.Png);
            _imageFormats.Add(ImageSaveOptionTiff.Translate(), ImageSaveFormat.Tiff);

            return _imageFormats;
        }

        /// <summary>
        /// Gets a list of Localization captions for use by the UiLocalizer to translate.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetProjectCaptions()
        {
            // Holds all eleven caption constants declared above, untranslated; any new caption
            // constant belongs here too so the localizer receives it.
            List<string> localizationCaptions = new List<string>() {
                  JpgQualityDescriptionDefault
                , JpgQualityDescriptionSuperb
                , JpgQualityDescriptionGood
                , JpgQualityDescriptionNormal
                , JpgQualityDescriptionAverage
                , JpgQualityDescriptionBad
                , ImageSaveOptionBmp
                , ImageSaveOptionJpeg
                , ImageSaveOptionPng
                , ImageSaveOptionTiff
                , JpgQualityValueError
            };

            return localizationCaptions;
        }

        #endregion // Methods
    }
}
