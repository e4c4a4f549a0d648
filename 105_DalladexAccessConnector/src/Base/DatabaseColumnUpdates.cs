using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Dalladex.AccessConnector.Base
{
  /// <summary>
  /// Ordered column name and value pairs. Add keeps at most one entry per name.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class DatabaseColumnUpdates:BaseClass<DatabaseColumnUpdates>
  {
    private List<DataPair> ColumnUpdates { get; set; }    


    /// <summary>
    /// Construct an instance of this class
    /// </summary>
    public DatabaseColumnUpdates()
    {
      ColumnUpdates = new List<DataPair>();
    }


    public override string GetXmlNodeName()
    {
      return "dbcolumnupdate";
    }

    /// <summary>
    /// Fully copy the specified updates into this collection, overwriting the current values.
    /// </summary>
    /// <param name="databaseColumnUpdates"></param>
    public override void Assign(DatabaseColumnUpdates databaseColumnUpdates)
    {
      // Copies the other object's entries into a new list, so the two objects stay independent.
      ColumnUpdates = new List<DataPair>(databaseColumnUpdates.ColumnUpdates);
    }

    /// <summary>
    /// Write this col updates to a string.
    /// </summary>
    public override string WriteXmlNode()
    {
      using (var textWriter = new StringWriter())
      {
        // Fragment conformance allows several top-level elements, one per column, e.g.
        // <dbcolumnupdate columnname="First">Ann</dbcolumnupdate>.
        var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
        using (var writer = XmlWriter.Create(textWriter, settings))
        {
          if (writer == null)
            return string.Empty;

          foreach (var node in ColumnUpdates)
          {
            writer.WriteStartElement(GetXmlNodeName());
            writer.WriteAttributeString("columnname", node.Name);
            writer.WriteString(node.Value);
            writer.WriteEndElement();
          }

          writer.Close();

          return textWriter.ToString();
        }
      }
    }

    /// <summary>
    /// read the values from the specified node into this object
    /// </summary>
    /// <param name="xmlNode"></param>
    public override void ReadXmlNode(XmlNode xmlNode)
    {
      // The list is replaced before the null check, so a null node leaves the collection empty.
      ColumnUpdates = new List<DataPair>();
      if (xmlNode == null)
      {
        return;
      }

      // Only direct dbcolumnupdate children are read, and each must have a columnname attribute.
      // Duplicate names are kept as read.
      var nodes = xmlNode.SelectNodes("dbcolumnupdate");
      if (nodes == null) return;

      foreach (XmlNode node in nodes)
      {
        ColumnUpdates.Add(new DataPair(node.Attributes["columnname"].Value, node.InnerText));
      }
    }


    /// <summary>
    /// Remove all the known values
    /// </summary>
    public void Clear()
    {
      ColumnUpdates.Clear();
    }

    /// <summary>
    /// Store the specified value for the named database column, overwriting any existing value for this column.
    /// </summary>
    /// <param name="columnName"></param>
    /// <param name="columnValue"></param>
    public void Add(string columnName, string columnValue)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        return;
      }

      // The old entry is dropped first so that each column has one entry. The new value goes to
      // the end of the list.
      Remove(columnName);

      ColumnUpdates.Add(new DataPair(columnName, columnValue));
    }

    /// <summary>
    /// Remove any existing values for the specified column
    /// </summary>
    /// <param name="columnName"></param>
    private void Remove(string columnName)
    {
      //Remove old value
      if (string.IsNullOrEmpty(columnName))
      {
        return;
      }

      // The blank DataPair stands for no match. Its null Name never equals a non-empty column
      // name, so nothing is removed then. Only the first match is removed.
      DataPair existing = new DataPair();
      foreach (var update in from dp in ColumnUpdates where dp.Name == columnName select dp)
      {
        existing = update;
        break;
      }
      if (existing.Name == columnName)
      {
        ColumnUpdates.Remove(existing);
      }
    }
  }
}
