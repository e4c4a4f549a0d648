/*
 * Exposes one ImageCaptureOptions instance to COM callers through plain getter and setter methods,
 * XML save and load, validation against comma-separated field lists, and the configuration dialog.
 * Apart from GetSaveTag and the CaptureOptions getter, each member catches any exception, passes
 * it to HandleException and returns a fallback (empty string, false, DoNotSave or a new
 * VbImagePathOptions), so no exception escapes to the caller. The CaptureOptions setter and
 * AssignObject store deep clones, so they never share a live instance with the source.
 * ShowConfigurationDialog may swap in a new instance when the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.Imaging.ImagePath;

namespace Dalladex.Imaging.CaptureOptions
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B64CAD84-162D-46B1-B1EC-4395B7555942")]
    public class VbImageCaptureOptions : IVbImageCaptureOptions
    {
        #region Constants

        /// <summary>
        /// The tag a COM caller gets from GetSaveTag; it is not the XML element name, which
        /// ImageCaptureOptions.XmlTag sets to "ImageSaveOptions".
        /// </summary>
        private const string SaveTag = "VbImageCaptureOptions";

        #endregion

        #region Private Members

        /// <summary>
        /// The only state; replaced by the CaptureOptions setter, AssignObject and
        /// ShowConfigurationDialog, and changed in place by ReadObject and the Set methods.
        /// </summary>
        private ImageCaptureOptions _captureOptions;
        #endregion

        #region Constructor

        public VbImageCaptureOptions()
        {
            try
            {
                _captureOptions = new ImageCaptureOptions();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Internal, so only code in this assembly (such as VbImageCaptureOptionsControl) sees it;
        /// the getter returns the live instance, not a copy.
        /// </summary>
        internal ImageCaptureOptions CaptureOptions
        {
            get { return _captureOptions; }
            set
            {
                try
                {
                    // Null resets to default options; any other value is cloned so later changes
                    // to the caller's object do not reach this wrapper.
                    if (value == null)
                    {
                        _captureOptions = new ImageCaptureOptions();
                    }
                    else
                    {
                        _captureOptions = value.DeepClone();
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        #endregion

        #region Public Functions



        public void AssignObject(IVbImageCaptureOptions imageCaptureOptions)
        {
            try
            {
                // The argument must be this concrete class: another IVbImageCaptureOptions
                // implementation throws InvalidCastException and null throws on the field access;
                // both are caught and leave _captureOptions unchanged.
                VbImageCaptureOptions vbImageCaptureOptions = (VbImageCaptureOptions)imageCaptureOptions;
                _captureOptions = vbImageCaptureOptions._captureOptions.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }



        public void ReadObject(string buffer)
        {
            try
            {
                // Reads into the current instance instead of building a new one.
                _captureOptions.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }


        public string WriteObject()
        {
            try
            {
                return _captureOptions.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }


        public string GetSaveTag()
        {
            return SaveTag;
        }


        public void SetDatabaseFieldName(string databaseFieldName)
        {
            try
            {
                // No check is made here; a name that is not in the database lists is only caught
                // later by AreSettingsValid.
                _captureOptions.DatabaseFieldName = databaseFieldName;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }


        public string GetDatabaseFieldName()
        {
            try
            {
                return _captureOptions.DatabaseFieldName;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public ImageSaveOption GetImageSaveOption()
        {
            try
            {
                return _captureOptions.ImageSaveOption;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return ImageSaveOption.DoNotSave;
            }
        }

        public bool GetSaveImagePathInDb()
        {
            try
            {
                return _captureOptions.SaveImagePathInDb;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public void SetSkipCaptureForRepeatVisitors(bool val)
        {
            try
            {
                _captureOptions.SkipCaptureForRepeatVisitors = val;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }


        public bool GetSkipCaptureForRepeatVisitors()
        {
            try
            {
                return _captureOptions.SkipCaptureForRepeatVisitors;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }


        public bool GetAutoGenerateImagePath()
        {
            try
            {
                return _captureOptions.AutoGenerateImagePath;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }


        public VbImagePathOptions GetImagePathOptions()
        {
            try
            {
                var vbImagePathOptions = new VbImagePathOptions();
                vbImagePathOptions.SetImagePathOptions(_captureOptions.PathOptions);
                return vbImagePathOptions;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return new VbImagePathOptions();
            }
        }


        public bool AreSettingsValid(string binaryDbFields, string asciiDbFields)
        {
            try
            {
                // Splits on commas without trimming: "Photo,Sig" gives ["Photo","Sig"], but
                // "Photo, Sig" gives " Sig", which will not match a field named "Sig". A null or
                // empty string gives an empty list, so a SaveToDatabase setting then fails
                // validation.
                List<string> binaryFieldsList = new List<string>();
                if (!string.IsNullOrEmpty(binaryDbFields))
                {
                    binaryFieldsList.AddRange(binaryDbFields.Split(','));
                }
                List<string> asciiFieldsList = new List<string>();
                if (!string.IsNullOrEmpty(asciiDbFields))
                {
                    asciiFieldsList.AddRange(asciiDbFields.Split(','));
                }
                return _captureOptions.AreSettingsValid(binaryFieldsList, asciiFieldsList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }


        public bool DoSettingsUseDatabaseField()
        {
            try
            {
                return _captureOptions.DoSettingsUseDatabaseField();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }


        /// <summary>
        /// The field is passed by ref: on OK the dialog's new options object replaces it and true
        /// is returned; on cancel it is left untouched and false is returned.
        /// </summary>
        public bool ShowConfigurationDialog(CaptureImageType imageType, string binaryDbFields, string asciiDbFields)
        {
            try
            {
                return ShowDialogs.ShowImageCaptureOptionsForm(ref _captureOptions, imageType, binaryDbFields, asciiDbFields);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }


        #endregion
    }
}
