using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using SyneRa.Exceptions;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Helper methods.
    /// </summary>
    [ComVisible(false)]
    public static class Utilities
    {
        /// <summary>
        /// Waits for a file to be created and free of processes.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="nMSecs">The total time to wait, in milliseconds.</param>
        /// <param name="numberOfTries">The number of tries.</param>
        /// <returns>Whether or not the file could be opened.</returns>
        public static bool WaitForFile(string fileName, int nMSecs, int numberOfTries)
        {
            // With nMSecs 3000 and 5 tries, each wait between attempts is 600 ms. Zero or fewer
            // tries returns false without touching the file.
            var numTries = numberOfTries;

            while (numTries > 0)
            {
                // Sharing only Delete makes the open fail while another handle has the file open
                // for reading or writing, so success means other processes have let go.
                try
                {
                    // Return true, when the file becomes available.
                    using (File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    numTries--;
                    // If we've used up retries, report it
                    if (numTries == 0)
                    {
                        // Only the last failure is reported. Its outcome is ignored, and the
                        // method returns false.
                        exception.HandleException();
                    }
                }

                Thread.Sleep(nMSecs / numberOfTries);
            }

            return false;
        }

        /// <summary>
        /// Retrieves a database column's value from an xml document.
        /// </summary>
        /// <param name="xmlDocument">Xml document.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>String corresponding to the column's value.</returns>
        public static string GetRecordColumnValue(this XmlNode xmlDocument, string columnName)
        {
            string value = String.Empty;

            // Reads the /recordvalues/databasecolumn layout. A missing column gives an empty
            // string.
            if ((xmlDocument == null) || String.IsNullOrEmpty(columnName)) { return String.Empty; }

            XmlNode thisNode = xmlDocument.SelectSingleNode("/recordvalues/databasecolumn[@columnname='" + columnName + "']");

            if (thisNode != null) { value = thisNode.InnerText; }

            return value;
        }


        //UI Methods
        /// <summary>
        /// Fills the combo box with the appropriate values and selects the desired one.
        /// </summary>
        /// <param name="comboBox">The combo box to fill.</param>
        /// <param name="values">A list of values that you wish to put in the combo box.</param>
        /// <param name="selectedValue">The value you wish to select in the combo box.</param>
        public static void FillComboBox(ComboBox comboBox, IEnumerable<string> values, string selectedValue)
        {
            comboBox.Items.Clear();

            // The blank first entry lets the box show no selection.
            var item = new ComboBoxItem { Content = "" };
            comboBox.Items.Add(item);

            foreach (var comboBoxItem in from value in values
                                         select new ComboBoxItem { Content = value })
            {
                comboBox.Items.Add(comboBoxItem);
            }

            // With no values, selectedValue is added so it can still be shown. Otherwise it is
            // selected only if an item's text matches it.
            if (values.Count() < 1 && !string.IsNullOrEmpty(selectedValue))
            {
                comboBox.Items.Add(new ComboBoxItem { Content = selectedValue });
            }

            comboBox.Text = selectedValue;
        }
    }
}
