/*
 * Holds a name/value pair and turns one or many pairs into XML, each pair written as an element
 * named after Name whose text is Value.
 */
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class DataPair
  {
    public string Name { get; set; }
    public string Value { get; set; }

    public DataPair()
    { }

    public DataPair(string name, string value)
    {
      Name = name;
      Value = value;
    }


    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Writes pairs in list order as sibling elements; Fragment conformance lets several top-level
    /// elements share one string, e.g. ("a","1") and ("b","2") give &lt;a&gt;1&lt;/a&gt; and
    /// &lt;b&gt;2&lt;/b&gt; on separate indented lines.
    /// </summary>
    public static string ConvertToXml(List<DataPair> nodes)
    {
      using (var textWriter = new StringWriter())
      {
        var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
        using (var writer = XmlWriter.Create(textWriter, settings))
        {
          if (writer == null)
            return string.Empty;


          foreach (var node in nodes)
          {
            writer.WriteElementString(node.Name, node.Value);
          }


          writer.Close();

          return textWriter.ToString();
        }
      }
    }

    /// <summary>
    /// Single-pair form, left at the default conformance because only one root element is written.
    /// </summary>
    public static string ConvertToXml(DataPair node)
    {
      using (var textWriter = new StringWriter())
      {
        var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
        using (var writer = XmlWriter.Create(textWriter, settings))
        {
          if (writer == null)
            return string.Empty;

          writer.WriteElementString(node.Name, node.Value);

          writer.Close();

          return textWriter.ToString();
        }
      }
    }
  }
}
