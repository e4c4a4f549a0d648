/*
 * Hands out request numbers and turns numeric result codes into readable messages. Request numbers
 * start at a random multiple of 1000 chosen once per instance and rise by one on each call. Error
 * texts are read from a text file on first use into a code-to-text map that later calls reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalladex.AccessConnector.Base;
using Dalladex.AccessControl.Base;
using SyneRa.Exceptions;

namespace Dalladex.JohnsonControlsConnector
{
    public class JohnsonControlsUtil
    {
        #region Data members

        private Dictionary<int, string> _mapErrors; // only load these once
        private Random _rand = new Random();
        private int _nOffset = -1;
        private int _nCount = 0;

        #endregion

        public JohnsonControlsUtil()
        {
            // Next returns 0 to int.MaxValue - 20001, and integer division then multiplication
            // rounds that down to a multiple of 1000, at most 214746000; for example 123456789
            // gives 12345 and then 12345000.
            _nOffset = 1000 * (_rand.Next(int.MaxValue - 20000) / 10000);
        }

        public int NextRequestId()
        {
            return (_nOffset + _nCount++);
        }

        public string GetErrorText(int result)
        {
            string text;
            if (_mapErrors == null)
            {
                // The map is created before the file check, so a missing file leaves it empty but
                // non-null, and every later call skips loading and returns the bare number.
                _mapErrors = new Dictionary<int, string>();
                if (!File.Exists(@"Johnson-errors.txt"))
                {
                    return result.ToString();
                }

                try
                {
                    var strings = File.ReadAllLines(@"Johnson-errors.txt");
                    foreach (var s in strings)
                    {
                        // Each line is either "code|text" or "start-stop|text". A range assigns
                        // the same text to every code in it. Everything after the first '|' is
                        // the text.
                        var lines = s.Trim().Split(new[] { '|' }, 2);
                        var codes = lines[0].Split('-');
                        // A code that is not a number throws, the handler below takes it, and
                        // loading stops there; codes from earlier lines stay in the map.
                        var nStart = Convert.ToInt32(codes[0]);
                        var nStop = (codes.Length == 2) ? Convert.ToInt32(codes[1]) : nStart;
                        // A line with no '|' yields its own code part as the text.
                        var sText = lines[lines.Length - 1];
                        while (nStart <= nStop)
                        {
                            _mapErrors[nStart++] = sText;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }

            if (!_mapErrors.TryGetValue(result, out text))
            {
                return result.ToString();
            }

            if (text.Contains("{0}"))
            {
                // The placeholder gets the last two digits plus one: 1203 gives 4.
                text = string.Format(text, (result % 100) + 1);
            }
            return result + ": " + text;
        }
    }
}
