/*
 * Wraps an ImportExportOptions instance for COM clients: settings move in and out as XML text,
 * single values are read through getters, and the dialog edits the wrapped settings. Each member
 * other than GetSaveTag catches exceptions and hands them to HandleException. Where a member
 * returns a value, it then falls back to an empty string, false or null instead of letting the
 * exception cross the COM boundary.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Imaging.ImagePath;
using Dalladex.UiLocalization;

namespace Dalladex.Imaging.ImportExport
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0588E45E-3979-4202-B98E-E56A83093B1B")]
    public class VbImageImportExportOptions : IVbImageImportExportOptions
    {
        private const string SaveTag = "VbImageImportExportOptions";
        /// <summary>
        /// AssignObject and a confirmed dialog replace this object, while ReadObject loads into the
        /// current instance.
        /// </summary>
        private ImportExportOptions _importExportOptions;

        public VbImageImportExportOptions()
        {
            _importExportOptions = new ImportExportOptions();
        }

        #region IVbImageImportExportOptions Members

        public string GetSaveTag()
        {
            return SaveTag;
        }

        public void AssignObject(IVbImageImportExportOptions importExportOptions)
        {
            try
            {
                // The cast only accepts this concrete class. Any other implementation of the
                // interface, or null, throws and leaves the current settings untouched.
                var newOptions = (VbImageImportExportOptions)importExportOptions;
                _importExportOptions = newOptions._importExportOptions.DeepClone();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public void ReadObject(string buffer)
        {
            try
            {
                // Parsing happens on the existing instance rather than on a fresh one.
                _importExportOptions.ReadXml(buffer);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public string WriteObject()
        {
            try
            {
                return _importExportOptions.WriteXml();
            }
            catch (Exception e)
            {
                e.HandleException();
                return string.Empty;
            }
        }

        public string GetImageField()
        {
            try
            {
                return _importExportOptions.ImageField;
            }
            catch (Exception e)
            {
                e.HandleException();
                return string.Empty;
            }
        }

        public VbImagePathOptions GetImagePathOptions()
        {
            try
            {
                // A new wrapper is built on each call, and the path options are handed over
                // through SetImagePathOptions.
                var imagePathOptions = new VbImagePathOptions();
                imagePathOptions.SetImagePathOptions(_importExportOptions.PathOptions);
                return imagePathOptions;
            }
            catch (Exception e)
            {
                e.HandleException();
                return null;
            }
        }

        public bool GetSaveExportPathToDb()
        {
            try
            {
                return _importExportOptions.SaveExportPathToDb;
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        public string GetExportPathDbField()
        {
            try
            {
                return _importExportOptions.ExportPathDbField;
            }
            catch (Exception e)
            {
                e.HandleException();
                return string.Empty;
            }
        }

        public bool ShowConfigurationDialog(ImageImportExportDialogStyle style, string binaryDbFields, string asciiDbFields, out bool configurationChanged)
        {
            configurationChanged = false;

            try
            {
                string[] importFields = null;
                // Without image fields, Import and Export stop with a message and return false.
                // GeneratePath goes on with importFields left null, because that form fills both
                // lists from the text fields.
                if (string.IsNullOrEmpty(binaryDbFields))
                {
                    if (style != ImageImportExportDialogStyle.GeneratePath)
                    {
                        string message = (style == ImageImportExportDialogStyle.Import)
                            ? Localization.NoImageFieldsImportMsg
                            : Localization.NoImageFieldsExportMsg;
                        MessageBox.Show(message.Translate(), Localization.NoImageFieldsTitle.Translate());
                        return false;
                    }
                }
                else
                {
                    // Split keeps empty pieces: "Photo,,Scan" gives three entries, and the form's
                    // loaders skip the empty middle one.
                    importFields = binaryDbFields.Split(',');
                }

                // The field is passed by ref, so on OK the dialog's new object replaces it. A null
                // asciiDbFields throws here and ends in the catch, which returns false.
                return ShowDialogs.ShowImportExportOptionsDialog(ref _importExportOptions, style, importFields,
                                                                 asciiDbFields.Split(','), out configurationChanged);
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        #endregion
    }
}
