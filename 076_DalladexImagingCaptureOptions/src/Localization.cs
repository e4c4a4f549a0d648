/*
 * Holds the English texts for the photo, signature and fingerprint capture-options dialog: form
 * titles, descriptions, save-choice labels and the missing-folder message. GetProjectCaptions
 * hands all of them out as one list, and LoadObjects constructs the options control and the
 * options form.
 */
using System.Collections.Generic;

namespace Dalladex.Imaging.CaptureOptions
{
    public static class Localization
    {
        // Form Titles
        internal const string DialogTitlePhoto = "Photo Capture Options";
        /// <summary>
        /// Each group has one text per CaptureImageType handled by ImageCaptureOptionsForm (Photo,
        /// Signature, Fingerprint); adding an image type means adding a text to every group and to
        /// GetProjectCaptions.
        /// </summary>
        internal const string DialogTitleSignature = "Signature Capture Options";
        internal const string DialogTitleFingerprint = "Fingerprint Capture Options";

        // Form Descriptions
        internal const string DialogDescPhoto = "Configure how to save the photo after it has been captured.";
        internal const string DialogDescSignature = "Configure how to save the signature after it has been captured.";
        internal const string DialogDescFingerprint = "Configure how to save the fingerprint after it has been captured.";

        //Radio Button texts for Save To database field
        internal const string SaveToDbPhoto = "Save photo in database field";
        internal const string SaveToDbSignature = "Save signature in database field";
        internal const string SaveToDbFingerprint = "Save fingerprint in database field";

        //Radio Button texts for Save To file        
        internal const string SaveToFilePhoto = "Save photo as a file";
        internal const string SaveToFileSignature = "Save signature as a file";
        internal const string SaveToFileFingerprint = "Save fingerprint as a file";

        //Radio Button texts for Do Not Save
        internal const string DoNotSavePhoto = "Do not save photo";
        internal const string DoNotSaveSignature = "Do not save signature";
        internal const string DoNotSaveFingerprint = "Do not save fingerprint";

        //Radio Button texts for Do Not Save Signature with Visit Agreement
        internal const string DoNotSaveSignatureWithVisitAgreement = "If the Visit Agreement option is enabled and configured to be saved as an RTF, the signature will still be included in the RTF.";

        //Error messages and captions
        internal const string FileNameMissingCaption = "Folder Path Missing";
        /// <summary>
        /// ImageCaptureOptionsForm.CmdOkClick shows this message, with FileNameMissingCaption as
        /// the title, as literals of the same wording; change both places together.
        /// </summary>
        internal const string FileNameMissing = "Please enter the folder path where the image files will be saved.";

        /// <summary>
        /// Builds a new list on every call holding all 18 constants; FileNameMissing comes before
        /// FileNameMissingCaption, so the order differs from the declaration order.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions()
        {
            return new List<string> {
            DialogTitlePhoto, 
            DialogTitleSignature,
            DialogTitleFingerprint,
            DialogDescPhoto,
            DialogDescSignature,
            DialogDescFingerprint,
            SaveToDbPhoto,
            SaveToDbSignature,
            SaveToDbFingerprint,
            SaveToFilePhoto,
            SaveToFileSignature,
            SaveToFileFingerprint,
            DoNotSavePhoto,
            DoNotSaveSignature,
            DoNotSaveFingerprint,
            DoNotSaveSignatureWithVisitAgreement,
            FileNameMissing,
            FileNameMissingCaption
            };
        }

        public static void LoadObjects()
        {
            // The instances are only constructed and then dropped; constructing the form this way
            // runs its parameterless constructor, which calls InitializeComponent and
            // LocalizeForm.
            var uic = new Dalladex.Imaging.CaptureOptions.Views.ImageCaptureOptionsControl();
            var form = new Dalladex.Imaging.CaptureOptions.Views.ImageCaptureOptionsForm();
        }
    }
}
