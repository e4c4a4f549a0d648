/*
 * Exposes a RecordPreviewOptions object to COM clients, forwarding three preview settings plus XML
 * load, save, copy and compare to it. The held object is a private clone when it comes from the
 * copying constructor or AssignObject, and a reference shared with the caller when it comes from
 * SetRecordPreviewOptions. The property accessors tolerate a null held object: reads return false,
 * false and 5, and writes are ignored. The XML and compare methods send any resulting exception to
 * HandleException.
 */
using SyneRa.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("DD9AC267-2587-49C0-8022-DA412F96D2A7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbRecordPreviewOptions : IVbRecordPreviewOptions
    {
        private RecordPreviewOptions _recordPreviewOptions;

        public VbRecordPreviewOptions()
        {
            _recordPreviewOptions = new RecordPreviewOptions();
        }

        public VbRecordPreviewOptions(RecordPreviewOptions previewOptions)
        {
            // Clones, so edits made through this wrapper do not reach the object passed in.
            _recordPreviewOptions = previewOptions.DeepClone();
        }

        public void SetRecordPreviewOptions(RecordPreviewOptions previewOptions)
        {
            // Stores the reference without cloning, so the wrapper and the caller share one
            // object. Passing null switches the properties to their fallback reads and ignored
            // writes.
            _recordPreviewOptions = previewOptions;
        }

        public RecordPreviewOptions GetRecordPreviewOptions()
        {
            return _recordPreviewOptions;
        }

        public bool ShowRecordPreview
        {
            // Gives false while no options object is held.
            get => _recordPreviewOptions?.ShowRecordPreview ?? false;
            set
            {
                // A write while no object is held is dropped and leaves nothing to save.
                if (_recordPreviewOptions == null) return;
                _recordPreviewOptions.ShowRecordPreview = value;
            }
        }

        public bool AutoAdvanceAfterDelay
        {
            get => _recordPreviewOptions?.AutoAdvanceAfterDelay ?? false;
            set
            {
                if (_recordPreviewOptions == null) return;
                _recordPreviewOptions.AutoAdvanceAfterDelay = value;
            }
        }

        public int DelayLength
        {
            // 5 is returned only when no options object is held.
            get => _recordPreviewOptions?.DelayLength ?? 5;
            set
            {
                if (_recordPreviewOptions == null) return;
                _recordPreviewOptions.DelayLength = value;
            }
        }

        public void AssignObject(IVbRecordPreviewOptions previewOptions)
        {
            try
            {
                VbRecordPreviewOptions copy = (VbRecordPreviewOptions)previewOptions;
                // If the cast or the clone throws, the catch leaves the current object in place.
                _recordPreviewOptions = copy._recordPreviewOptions.DeepClone();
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
                // Reads into the held object in place, so an object shared through
                // SetRecordPreviewOptions changes for its other holder too.
                _recordPreviewOptions.ReadXml(buffer);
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
                // With no held object this fails into the catch and returns an empty string.
                return _recordPreviewOptions.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public bool IsSameAs(IVbRecordPreviewOptions previewOptions)
        {
            try
            {
                VbRecordPreviewOptions compare = (VbRecordPreviewOptions)previewOptions;
                // A null argument, a different implementation, or no held object on this side ends
                // in the catch and gives false.
                return _recordPreviewOptions.IsSameAs(compare._recordPreviewOptions);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }
    }
}
