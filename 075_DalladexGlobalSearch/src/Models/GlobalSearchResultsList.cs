/*
 * Holds search results for VB6, which can use only Add and Count because the underlying list is
 * hidden from COM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalladex.GlobalSearch.Models
{
  [Guid("8F90CB53-984D-40F4-9169-CFC50FB87C9D")]
  [ClassInterface(ClassInterfaceType.None)]
  public class GlobalSearchResultsList : IGlobalSearchResultList
  {
    [ComVisible(false)]
    public List<GlobalSearchResult> GlobalSearchResults { get; set; }

    public GlobalSearchResultsList()
    {
      GlobalSearchResults = new List<GlobalSearchResult>();
    }

    public void Add(GlobalSearchResult globalSearchResult)
    {
      // Null results are skipped, so Count matches only the real entries.
      if (globalSearchResult != null) GlobalSearchResults.Add(globalSearchResult);
    }

    public int Count()
    {
      // This returns 0 if the list property has been set to null.
      return GlobalSearchResults != null ? GlobalSearchResults.Count : 0;
    }
  }
}
