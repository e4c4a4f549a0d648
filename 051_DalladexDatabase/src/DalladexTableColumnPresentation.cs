/*
 * Holds a column's display caption and its top and left position as plain settable values, with no
 * logic or validation.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    public class DalladexTableColumnPresentation
    {
        public string Caption
        {
            set;
            get;
        }

        public int Top
        {
            set;
            get;
        }

        public int Left
        {
            set;
            get;
        }
    }
}
