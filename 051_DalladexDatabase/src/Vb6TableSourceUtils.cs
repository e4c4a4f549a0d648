/*
 * Lets COM clients call TableSourceUtils.IncludeTableInList and passes all four arguments through
 * unchanged. Because ClassInterfaceType.None generates no class interface, COM clients reach this
 * class only through IVb6TableSourceUtils.
 */
using System;
using System.Data.Common;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("BD65A1D5-B4FA-4BBE-BE1C-23D728820731")]
  [ComVisible(true)]
  public class Vb6TableSourceUtils : IVb6TableSourceUtils
  {
    public bool IncludeTableInList(string tableName,
                                   DatabaseType databaseType,
                                   SyneRa.Product parentProduct,
                                   SampleDatabaseTableIncludeFlags includeTablesFlag)
    {
      return TableSourceUtils.IncludeTableInList(tableName, databaseType, parentProduct,
                                                 includeTablesFlag);
    }
  }
}
