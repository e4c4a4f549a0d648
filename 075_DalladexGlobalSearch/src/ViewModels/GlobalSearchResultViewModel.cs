using System.Collections.Generic;
using Dalladex.GlobalSearch.Models;

namespace Dalladex.GlobalSearch.ViewModels
{
  /// <summary>
  /// Declaring compliance with the Model-View-View Model architecture to use with WPF apps
  /// </summary>
  public class GlobalSearchResultViewModel
  {
    /// <summary>
    /// Starts as an empty list; only this assembly can replace it.
    /// </summary>
    public List<GlobalSearchResult> SearchResultsList { get; internal set; }

    public GlobalSearchResultViewModel()
    {
      SearchResultsList = new List<GlobalSearchResult>();
    }
  }
}
