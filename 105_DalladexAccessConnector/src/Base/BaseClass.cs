using System.Xml;

namespace Dalladex.AccessConnector.Base
{
  /// <summary>
  /// Common contract for objects saved to and read from XML. TClassType is the concrete class, so
  /// Assign takes that same type.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public abstract class BaseClass<TClassType>
  {
    /// <summary>
    /// Returns the xml node name for saving object to xml document
    /// </summary>
    public abstract string GetXmlNodeName();

    /// <summary>
    /// Assign another object's values to this one.
    /// </summary>
    public abstract void Assign(TClassType classObject);


    /// <summary>
    /// Write this object and its properties to a string containing the xml structure
    /// </summary>
    public abstract string WriteXmlNode();

    /// <summary>
    /// Read an xml node into this object
    /// </summary>
    public abstract void ReadXmlNode(XmlNode node);
  }
}
