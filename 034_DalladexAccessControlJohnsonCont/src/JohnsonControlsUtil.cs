/*
 * Hands out request ids and turns numeric result codes into readable text. Ids run consecutively
 * from a random multiple of 1000. The code-to-text table is built from a text file in the current
 * directory on the first lookup and reused afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;

using SyneRa.Exceptions;

namespace Dalladex.AccessControl.JohnsonControls
{
  public class JohnsonControlsUtil
  {
    readonly System.Random _rand = new System.Random();
    readonly int _nOffset = -1;
    int _nCount;

    public JohnsonControlsUtil()
    {
      // Integer division and multiplication make the offset a multiple of 1000; for example, a
      // draw of 123456789 gives 12345 and then an offset of 12,345,000.
      _nOffset = 1000 * (_rand.Next(int.MaxValue - 20000) / 10000);
    }

    public int NextRequestId()
    {
      return _nOffset + _nCount++;
    }

    Dictionary<int, string> _mapErrors;
    public string GetErrorText(int result)
    {
      // The map is created before the file check, so a missing file leaves it empty and later
      // calls return bare codes without looking for the file again.
      if (_mapErrors == null)
      {
        _mapErrors = new Dictionary<int, string>();
        
        string errorFile = "Johnson-errors.txt";
        if (!File.Exists(errorFile))
          return result.ToString();

        try
        {
          foreach(var line in File.ReadAllLines(errorFile))
          {
            // Each line is "code|text" or "first-last|text"; two code fields means a range, and
            // everything after the first '|' is the text.
            var parts = line.Trim().Split(new[] { '|' }, 2);
            var fields = parts[0].Split('-');
            int value = System.Convert.ToInt32(fields[0]);
            int stop = fields.Length == 2 ?
              System.Convert.ToInt32(fields[1]) :
              value;
            string text = parts[parts.Length - 1];
            while(value <= stop)
            {
              _mapErrors[value++] = text;
            }
          }
        }
        catch (System.Exception ex)
        {
          // A malformed line stops parsing, but the entries read before it stay in the map.
          ex.HandleException();
        }
      }

      string errorText;
      if (!_mapErrors.TryGetValue(result, out errorText))
        return result.ToString();

      if (errorText.Contains("{0}"))
      {
        // A {0} placeholder gets the last two digits plus one; for example, code 4307 fills in 8.
        errorText = string.Format(errorText, result % 100 + 1);
      }
      return string.Concat(result, ": ", errorText);
    }
  }
}
