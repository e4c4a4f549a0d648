/*
 * Writes severity-filtered log lines to the file FileLocation plus FileName, one flag gating each
 * MessageType; every flag starts off and is switched on by Configure, either directly or through a
 * config file read by LoadConfigFile.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class FileLog : LogBase
  {
    public FileLog()
    {
      this.FileLocation = @"C:\";
      this.FileName = "test.log";

      this.IsDebugEnabled = false;
      this.IsInfoEnabled = false;
      this.IsWarnEnabled = false;
      this.IsErrorEnabled = false;
      this.IsFatalEnabled = false;
    }

    #region Log File Settings


    public string FileName
    {
      set { _fileName = value; }
      get { return _fileName; }
    }

    public string FileLocation
    {
      set
      {
        _fileLocation = value;
        // Ensures a trailing backslash, so "C:\Temp" becomes "C:\Temp\"; an empty string stays
        // empty because LastIndexOf gives -1, which equals Length - 1.
        if (_fileLocation.LastIndexOf(@"\") != _fileLocation.Length - 1)
        {
          _fileLocation = _fileLocation + "\\";
        }
      }
      get { return _fileLocation; }
    }

    /// <summary>
    /// Each letter is looked for anywhere in the string, so "EW" enables Error and Warning; only I,
    /// D, W and E are read, and flags are set here, never cleared.
    /// </summary>
    public void Configure(string settings)
    {
      int isLogging = settings.IndexOf('I');
      if (-1 != isLogging)
      {
        this.IsInfoEnabled = true;
      }
      isLogging = settings.IndexOf('D');
      if (-1 != isLogging)
      {
        this.IsDebugEnabled = true;
      }
      isLogging = settings.IndexOf('W');
      if (-1 != isLogging)
      {
        this.IsWarnEnabled = true;
      }
      isLogging = settings.IndexOf('E');
      if (-1 != isLogging)
      {
        this.IsErrorEnabled = true;
      }
    }

    public void LoadConfigFile(string sFile)
    {
      XmlDocument doc = new XmlDocument();
      try
      {
        // Any load or parse failure returns at once and leaves the flags unchanged.
        doc.Load(sFile);
      }
      catch
      {
        return;
      }

      var root = doc.DocumentElement;
      if (root == null) return;

      // Absolute path, so it matches only when the document root element is named connector.
      var loggerSetting = root.SelectSingleNode("/connector/settings/loggersetting");

      if (loggerSetting != null && loggerSetting.InnerText.Length > 0)
      {
        Configure(loggerSetting.InnerText);
      }
    }

    #endregion

    #region Class Data

    private string _fileLocation = "";
    private string _fileName = "";

    #endregion

    public bool IsDebugEnabled { get; set; }

    public bool IsInfoEnabled { get; set; }

    public bool IsWarnEnabled { get; set; }

    public bool IsErrorEnabled { get; set; }

    public bool IsFatalEnabled { get; set; }

    #region OverRides

    public override void RecordMessage(Exception message, MessageType severity)
    {
      // Only the exception's Message text is logged.
      RecordMessage(message.Message, severity);
    }

    public override void RecordMessage(string message, MessageType severity)
    {
      bool bSave = false;
      StreamWriter SW = null;

      var fileData = new StringBuilder();

      // Failure is gated by IsFatalEnabled; a message whose flag is off is dropped before any file
      // access.
      if (((severity == MessageType.Info) && (IsInfoEnabled)) ||
          ((severity == MessageType.Failure) && (IsFatalEnabled))
          || ((severity == MessageType.Warning) && (IsWarnEnabled))
          || ((severity == MessageType.Error) && (IsErrorEnabled))
          || ((severity == MessageType.Debug) && (IsDebugEnabled)))
      {
        bSave = true;
      }

      if (!bSave)
        return;

      try
      {
        // OpenOrCreate plus a seek to the end appends to an existing file; the file is opened and
        // closed on every message.
        var FS = new FileStream(_fileLocation + _fileName, FileMode.OpenOrCreate, FileAccess.Write);
        SW = new StreamWriter(FS);
        SW.BaseStream.Seek(0, SeekOrigin.End);
        // Line layout is local time, severity name and message, separated by pipes.
        fileData.Append(DateTime.Now.ToString())
          .Append("|")
          .Append(severity.ToString())
          .Append("|")
          .Append(message);

        SW.WriteLine(fileData.ToString());
        SW.Flush();
      }
      catch (Exception ex)
      {
        // Write failures go to debug output only and never reach the caller.
        Debug.WriteLine("An error has occured when attempting to write to the log file: " + ex.Message);
      }
      finally
      {
        if (SW != null)
          SW.Close();
      }
    }

    #endregion
  }
}
