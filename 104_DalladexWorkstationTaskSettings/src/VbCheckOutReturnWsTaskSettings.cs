/*
 * Wraps CheckOutReturnTaskSettings for COM clients through IVbCheckOutReturnWsTaskSettings. It
 * forwards load, save, copy and compare the same way the audit wrapper does, and passes two enable
 * flags straight to the wrapped object.
 */
using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("3B32D45C-92B6-4957-8912-FB7F404BD957")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbCheckOutReturnWsTaskSettings : IVbCheckOutReturnWsTaskSettings
    {
        /// <summary>
        /// AssignObject replaces this object; ReadObject and the flag setters change it in place.
        /// </summary>
        private CheckOutReturnTaskSettings _taskSettings;

        public VbCheckOutReturnWsTaskSettings()
        {
            _taskSettings = new CheckOutReturnTaskSettings();
        }

        public void AssignObject(IVbCheckOutReturnWsTaskSettings settings)
        {
            try
            {
                VbCheckOutReturnWsTaskSettings copy = (VbCheckOutReturnWsTaskSettings)settings;
                // The clone means later changes to the source wrapper are not seen here. If the
                // cast or the clone throws, the field keeps its previous object.
                _taskSettings = copy._taskSettings.DeepClone();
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
                _taskSettings.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Hands out the live object, so edits the caller makes reach this wrapper's later
        /// WriteObject and IsSameAs results.
        /// </summary>
        public CheckOutReturnTaskSettings GetSettings()
        {
            return _taskSettings;
        }

        public string WriteObject()
        {
            try
            {
                return _taskSettings.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public string GetSaveTag()
        {
            return _taskSettings.XmlTag;
        }

        public bool IsSameAs(IVbCheckOutReturnWsTaskSettings settings)
        {
            try
            {
                // A null argument or a different implementation ends in the catch and gives false.
                VbCheckOutReturnWsTaskSettings compare = (VbCheckOutReturnWsTaskSettings)settings;
                return _taskSettings.IsSameAs(compare._taskSettings);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Both flags read and write the wrapped object directly, so values set here appear in the
        /// next WriteObject and IsSameAs.
        /// </summary>
        public bool EnableCheckOutTask
        {
            get => _taskSettings.EnableCheckOutTask;
            set => _taskSettings.EnableCheckOutTask = value;
        }

        public bool EnableReturnTask {
            get => _taskSettings.EnableReturnTask;
            set => _taskSettings.EnableReturnTask = value;
        }
    }
}
