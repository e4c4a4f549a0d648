using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Xml;
using SyneRa.Exceptions;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class Utilities
  {
    /// <summary>
    /// Gets the name of the acs.
    /// </summary>
    /// <param name="acsType">Type of the acs.</param>
    public static string GetAcsName(AcsTypes acsType)
    {
      return acsType.ToString();
    }

    /// <summary>
    /// Wait until the file is available or timeout
    /// </summary>
    /// <param name="fileName">The full path a file to find to open</param>    
    /// <param name="nMSecs">The total number of milleseconds to wait for file access</param>    
    /// <param name="numberOfTries">The number of failure before quitting. Used as the divisor to calculate the timeout duration</param>    
    public static bool WaitForFile(string fileName, int nMSecs, int numberOfTries)
    {
      // Tries to open the file up to numberOfTries times, sleeping nMSecs / numberOfTries between
      // tries. For example, 3000 ms and 3 tries sleeps 1000 ms each time. Zero tries returns false
      // at once.
      int numTry = numberOfTries;
      while (numTry > 0)
      {
        try
        {
          // The open only tests access, and the stream is closed straight away.
          using (System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Delete))
          {
            return true;
          }
        }
        catch (Exception ex)
        {
          numTry--;
          if (numTry == 0)
          {
            // Only the last failure goes to HandleException. Earlier failures are swallowed.
            ex.HandleException();
          }
        }
        Thread.Sleep(nMSecs / numberOfTries);
      }

      return false;
    }

    /// <summary>
    /// Returns the text of the first databasecolumn whose columnname matches exactly. Null input,
    /// an empty name or no match gives an empty string. The XPath is absolute, so the search starts
    /// at the document root.
    /// </summary>
    public static string GetRecordColumnValue(XmlNode xmlDocument, string columnName)
    {
      string colVal = string.Empty;
      if (xmlDocument == null || string.IsNullOrEmpty(columnName))
        return string.Empty;

      XmlNode colValNode = null;
      var columnNodes = xmlDocument.SelectNodes("/recordvalues/databasecolumn");
      if (columnNodes != null)
      {
        foreach (XmlNode node in columnNodes)
        {
          var nameAttribute = node.Attributes == null ? null : node.Attributes["columnname"];
          if (nameAttribute != null && nameAttribute.Value == columnName)
          {
            colValNode = node;
            break;
          }
        }
      }

      if (colValNode != null)
        colVal = colValNode.InnerText;

      return colVal;
    }

    /// <summary>
    /// The first item is always blank. selectedValue is appended only when values is empty, so it
    /// can still be shown.
    /// </summary>
    public static void FillComboBox(ComboBox comboBox, IEnumerable<string> values, string selectedValue)
    {
      comboBox.Items.Clear();
      comboBox.Items.Add(new ComboBoxItem { Content = "" });

      foreach (ComboBoxItem value in values.Select(value => new ComboBoxItem { Content = value }))
      {
        comboBox.Items.Add(value);
      }

      //if the only values are from the cache, AND an object was selected at some point
      //in time that is no longer available on the server
      if ((values.Count() < 1) && !string.IsNullOrEmpty(selectedValue))
        comboBox.Items.Add(new ComboBoxItem { Content = selectedValue });

      comboBox.Text = selectedValue;
    }
  }
}
