/*
 * Declares the contract for a list of search results: adding one result and reading the count.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.GlobalSearch.Models
{
    [Guid("80781375-D3D1-4570-8E0F-751D2C1AE6B9")]
    public interface IGlobalSearchResultList
    {
        void Add(GlobalSearchResult globalSearchResult);
        int Count();
    }
}
