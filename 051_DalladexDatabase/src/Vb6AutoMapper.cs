/*
 * Passes auto-mapping calls from COM clients to the static AutoMapper, handing over the underlying
 * StringList of the VbStringList argument in place of the wrapper.
 */
using SyneRa;
using System.Runtime.InteropServices;

namespace Dalladex.Database
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("68BEA691-3F3E-4BC0-B6B9-187533B4D9F8")]
  [ComVisible(true)]
  public class Vb6AutoMapper : IVb6AutoMapper
  {
    public void AutoMapItems(TokenValueDictionary mapping, VbStringList mappableItems)
    {
      AutoMapper.AutoMapItems( mapping, mappableItems.StringList );
    }
    
    public string AutoMapItem(string key, string value, VbStringList mappableItems)
    {
      return AutoMapper.AutoMapItem(key, mappableItems.StringList);
    }
  }
}
