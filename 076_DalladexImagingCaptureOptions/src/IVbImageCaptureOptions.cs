/*
 * Defines the three image kinds that can be captured and the interfaces for exposing capture
 * options to COM and to an options control. Through these interfaces, callers copy, serialize,
 * validate and configure where a captured image is saved. A caller hands an options object to a
 * control to load it into the UI and reads a new object back once input passes validation.
 */
using Dalladex.Imaging.ImagePath;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.Imaging.CaptureOptions
{
    /// <summary>
    /// Each kind has a fixed number, 0 to 2, and ImageCaptureOptionsControl switches on the kind to
    /// choose its radio-button wording and whether a do-not-save choice appears.
    /// </summary>
    public enum CaptureImageType
    {
        Photo = 0,
        Signature = 1,
        Fingerprint = 2
    }

    [Guid("316bce20-b71d-43cd-a4c9-27e72d473287"), ComVisible(true)]
    public interface IVbImageCaptureOptions
    {
        void AssignObject(IVbImageCaptureOptions imageCaptureOptions);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        void SetDatabaseFieldName(string databaseFieldName);
        string GetDatabaseFieldName();
        ImageSaveOption GetImageSaveOption();
        bool GetSaveImagePathInDb();
        void SetSkipCaptureForRepeatVisitors(bool val);
        bool GetSkipCaptureForRepeatVisitors();
        bool GetAutoGenerateImagePath();
        VbImagePathOptions GetImagePathOptions();

        bool AreSettingsValid(string binaryDbFields, string asciiDbFields);
        bool DoSettingsUseDatabaseField();
        bool ShowConfigurationDialog(CaptureImageType imageType,string binaryDbFields,string asciiDbFields);
    }

    [Guid("ba2abfb8-4fba-4807-809b-69e7cade8075")]
	public interface IVbImageCaptureOptionsControlMembers
	{
		/// <summary>
		/// The control of the same signature splits each field string on commas, so both lists are
		/// expected in that form.
		/// </summary>
		void InitializeControl(CaptureImageType imageType,string binaryDbFields,string asciiDbFields);
		void WriteValuesToUi(VbImageCaptureOptions captureOptions);
		VbImageCaptureOptions ReadValuesFromUi();
		bool IsInputValid();
	}

    /// <summary>
    /// The events interface that VbImageCaptureOptionsControl names in ComSourceInterfaces. The
    /// control raises no events.
    /// </summary>
    [Guid(VbImageCaptureOptionsControl.EventsId), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVbImageCaptureOptionsControlEvents
    {
    }
}
