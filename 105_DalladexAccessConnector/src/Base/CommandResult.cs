using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Dalladex.AccessConnector.Base
{
  /// <summary>
  /// Outcome of one command: the command and result code as integers, an error message, result text
  /// and the column updates.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CommandResult:BaseClass<CommandResult>
  {
    private const string SaveTag = "commandresult";

    /// <summary>
    /// The command that was executed
    /// </summary>
    public AcsCommands Command { get; set; }

    /// <summary>
    /// The result of executing the command
    /// </summary>
    public AcsCommandResultCodes ResultCode { get; set; }

    /// <summary>
    /// An error message related to this result.
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// The text might be a result id or the xml of the result
    /// </summary>
    public string ResultText { get; set; }

    /// <summary>
    /// Database column information related to the result.
    /// </summary>
    public DatabaseColumnUpdates DbColumnUpdates { get; set; }


    /// <summary>
    /// Construct a command result with default values.
    /// </summary>
    public CommandResult()
    {
      Reset();
    }

    /// <summary>
    /// Get the tag/node name used while saving to xml document
    /// </summary>
    public override string GetXmlNodeName()
    {
      return SaveTag;
    }

    /// <summary>
    /// Reset the values of this command result to their defaults
    /// </summary>
    public void Reset()
    {
      // Defaults to Unknown and UnknownError until a plug-in sets real values.
      Command = AcsCommands.Unknown;
      ResultCode = AcsCommandResultCodes.UnknownError;
      ErrorMessage = string.Empty;
      ResultText = string.Empty;

      // An existing collection is cleared in place, so any other holder of it also sees it
      // emptied.
      if (DbColumnUpdates == null)
        DbColumnUpdates = new DatabaseColumnUpdates();
      else
        DbColumnUpdates.Clear();

    }

    /// <summary>
    /// Fully copy the specified values into this object, possibly overwriting the current values.
    /// </summary>
    /// <param name="commandResult"></param>
    public override void Assign(CommandResult commandResult)
    {
      Command = commandResult.Command;
      ResultCode = commandResult.ResultCode;
      ErrorMessage = commandResult.ErrorMessage;
      ResultText = commandResult.ResultText;
      // The column updates object is shared with the source rather than copied, so later changes
      // show in both.
      DbColumnUpdates = commandResult.DbColumnUpdates;
    }

    /// <summary>
    /// Write this object to a string containing the xml structure.
    /// </summary>
    public override string WriteXmlNode()
    {
      using (var textWriter = new StringWriter())
      {
        var settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };
        using (var writer = XmlWriter.Create(textWriter, settings))
        {
          if (writer == null)
            return string.Empty;

          writer.WriteStartElement(SaveTag);

          // Enums are written as integers, which ReadXmlNode converts back with Convert.ToInt32.
          writer.WriteElementString("command", ((int)Command).ToString());
          writer.WriteElementString("resultcode", ((int)ResultCode).ToString());
          writer.WriteElementString("errormessage", ErrorMessage);
          writer.WriteElementString("resulttext", ResultText);

          // The updates are already XML, so they are written raw as children of commandresult.
          // Writing them as a string would escape the tags into text.
          writer.WriteRaw(DbColumnUpdates.WriteXmlNode());

          writer.WriteEndElement();

          writer.Close();

          return textWriter.ToString();
        }
      }

    }

    /// <summary>
    /// Read the values from the specified node into this object
    /// </summary>
    /// <param name="xmlNode"></param>
    public override void ReadXmlNode(XmlNode xmlNode)
    {
      // All four child elements must exist. Otherwise SelectSingleNode returns null and the read
      // throws part way through.
      if (xmlNode == null)
      {
        return;
      }

      Command = (AcsCommands)Convert.ToInt32(xmlNode.SelectSingleNode("command").InnerText);
      ResultCode = (AcsCommandResultCodes)Convert.ToInt32(xmlNode.SelectSingleNode("resultcode").InnerText);
      ErrorMessage = xmlNode.SelectSingleNode("errormessage").InnerText;
      ResultText = xmlNode.SelectSingleNode("resulttext").InnerText;
      DbColumnUpdates = new DatabaseColumnUpdates();
      // The commandresult node itself is passed, because its direct dbcolumnupdate children hold
      // the updates.
      DbColumnUpdates.ReadXmlNode(xmlNode);
    }


    /// <summary>
    /// Same content as WriteXmlNode, passed through a UTF-8 memory stream. WriteRaw copies text
    /// unchanged, so Indented adds no indentation.
    /// </summary>
    public string GetResultXml()
    {
      Stream s = new MemoryStream();
      using (XmlTextWriter w = new XmlTextWriter(s, Encoding.UTF8))
      {
        w.Formatting = Formatting.Indented;
        w.WriteRaw(WriteXmlNode());
        w.Flush();
        // Rewound after flushing, or ReadToEnd would read nothing.
        s.Position = 0;
        string result;
        using (var sr = new StreamReader(s))
        {
          result = sr.ReadToEnd();
        }
        w.Close();
        return result;
      }
    }
  }


}
