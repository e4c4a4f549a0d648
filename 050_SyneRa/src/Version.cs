/*
 * Reports this assembly's version number, either in full or without its last part.
 */
using System;
using System.Reflection;

namespace SyneRa
{
    public class Version
    {
        #region Properties

        public static string Number
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string ShortNumber
        {
            get
            {
                return Number.Substring(0, Number.LastIndexOf('.'));
            }
        }

        #endregion
    }
}
