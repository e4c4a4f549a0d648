/*
 * Exposes one DbTextColumnFormat to COM clients through IVbTextColumnFormat, turning its
 * properties into get and set methods. XML text comes in through ReadObject and goes out through
 * WriteObject. Formatting and comparison pass straight to the wrapped object, and
 * ShowConfigurationDialog edits it through the setup dialog. Device name, device selection and
 * image editor have getters only here, so COM clients change them only through the dialog or by
 * reading XML.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa.Extensions;
using Dalladex.Imaging;
using Dalladex.Imaging.ImagePath;
using Dalladex.UiLocalization;

namespace Dalladex.Database.DataFormattingTextFieldFormatting
{
    [ComVisible(true)]
    [Guid("47F7DE1E-7D12-463E-8687-55626F49735B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbTextColumnFormat : IVbTextColumnFormat
    {
        private DbTextColumnFormat _textColumnFormat;

        public VbTextColumnFormat()
        {
            _textColumnFormat = new DbTextColumnFormat();
        }

        /// <summary>
        /// Returns the wrapped object itself, not a copy. After ShowConfigurationDialog returns
        /// true the field holds a new object, so a reference taken earlier no longer follows this
        /// wrapper.
        /// </summary>
        public DbTextColumnFormat GetTextColumnFormat()
        {
            return _textColumnFormat;
        }
        
        public void AssignObject(IVbTextColumnFormat textFormatting)
        {
            // The argument is cast to VbTextColumnFormat, so any other implementation of the
            // interface throws InvalidCastException. The clone keeps the two wrappers from sharing
            // one settings object.
            _textColumnFormat = ((VbTextColumnFormat)textFormatting)._textColumnFormat.DeepClone();
        }
        public void ReadObject(string buffer)
        {
            _textColumnFormat.ReadXml(buffer);
        }
        
        public string WriteObject()
        {
            return _textColumnFormat.WriteXml();
        }
        
        public bool IsSameAs(IVbTextColumnFormat textColumnFormat)
        {
            // The same cast rule as in AssignObject applies here.
            var textFormatting = (VbTextColumnFormat)textColumnFormat;
            return _textColumnFormat.IsSameAs(textFormatting.GetTextColumnFormat());
        }
        
        public string GetSaveTag()
        {
            return _textColumnFormat.XmlTag;
        }
        public string GetFormattedData(string data)
        {
            return _textColumnFormat.GetFormattedData(data);
        }

        public void SetTextFormat(TextColumnFormatOptions columnFormat)
        {
            _textColumnFormat.TextFormat = columnFormat;
        }
        public TextColumnFormatOptions GetTextFormat()
        {
            return _textColumnFormat.TextFormat;
        }
        public void SetGenerateDropDownListFromDb(bool generateFromDb)
        {
            _textColumnFormat.GenerateDropDownListFromDb = generateFromDb;
        }
        public bool GetGenerateDropDownListFromDb()
        {
            return _textColumnFormat.GenerateDropDownListFromDb;
        }
        public void SetDropDownListName(string listName)
        {
            _textColumnFormat.DropDownListName = listName;
        }
        public string GetDropDownListName()
        {
            return _textColumnFormat.DropDownListName;
        }
        
        public string GetDeviceName()
        {
            return _textColumnFormat.DeviceName;
        }

        public bool GetShowDeviceSelection()
        {
            return _textColumnFormat.ShowDeviceSelection;
        }

        public bool GetShowImageEditor()
        {
            return _textColumnFormat.ShowImageEditor;
        }

        public VbImagePathOptions GetImagePathOptions()
        {
            // Each call builds a new wrapper around the current PathOptions.
            var pathOptions = new VbImagePathOptions();
            pathOptions.SetImagePathOptions(_textColumnFormat.PathOptions);
            return pathOptions;
        }

        public bool ShowConfigurationDialog(string databaseFields, string captureDevices)
        {
            // Both lists arrive as comma-separated text. "A,B" gives two entries, and an empty
            // string gives one empty entry.
            const char fieldDelim = ',';
            var fields = databaseFields.Split(fieldDelim);
            var devices = captureDevices.Split(fieldDelim);

            // Passing by ref lets the dialog replace _textColumnFormat with its edited copy on OK.
            // On cancel the field keeps the same object.
            return ShowDialogs.ShowImagePathSetupDialog(ref _textColumnFormat, fields, devices) == DialogResult.OK;
        }
    }
    
    [ComVisible(true)]
    [Guid("0CAE68F7-489F-4938-B763-E67AA06E3940")]
    public interface IVbTextColumnFormat
    {
        void AssignObject(IVbTextColumnFormat textColumnFormat);
        void ReadObject(string buffer);
        string WriteObject();
        bool IsSameAs(IVbTextColumnFormat textColumnFormat);
        string GetSaveTag();
        string GetFormattedData(string data);
        void SetTextFormat(TextColumnFormatOptions columnFormat);
        TextColumnFormatOptions GetTextFormat();
        void SetGenerateDropDownListFromDb(bool generateFromDb);
        bool GetGenerateDropDownListFromDb();
        void SetDropDownListName(string listName);
        string GetDropDownListName();
        string GetDeviceName();
        bool GetShowDeviceSelection();
        bool GetShowImageEditor();
        VbImagePathOptions GetImagePathOptions();
        bool ShowConfigurationDialog(string databaseFields, string captureDevices);
    }
    
}
