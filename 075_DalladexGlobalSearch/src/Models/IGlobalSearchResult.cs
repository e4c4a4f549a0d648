/*
 * Defines one search hit under a fixed interface GUID: a card source id and name, a card holder id
 * and four lookup fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalladex.GlobalSearch.Models
{
    [Guid("99492248-8EE1-482D-875B-07F929E5810B")]
    public interface IGlobalSearchResult
    {
        string CardSourceId { get; set; }
        string CardSourceName { get; set; }
        string CardHolderId { get; set; }
        /// <summary>
        /// The results grid shows LookupField1 to LookupField4 as the columns Info1 to Info4.
        /// </summary>
        string LookupField1 { get; set; }
        string LookupField2 { get; set; }
        string LookupField3 { get; set; }
        string LookupField4 { get; set; }
    }
}
