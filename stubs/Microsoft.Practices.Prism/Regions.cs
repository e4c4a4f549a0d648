// Stand-in for Prism 4's region manager (Microsoft.Practices.Prism.Regions), as the setup modules call it.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>Names the view types that the shell shows in each of its regions.</summary>
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>The shell's region manager: keeps the view types registered for each region, in order.</summary>
    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, List<Type>> _views = new Dictionary<string, List<Type>>();

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            List<Type> views;
            if (!_views.TryGetValue(regionName, out views))
                _views[regionName] = views = new List<Type>();
            views.Add(viewType);
            return this;
        }

        /// <summary>The view types registered for a region; the shell creates them when it shows the region.</summary>
        public IList<Type> GetViews(string regionName)
        {
            List<Type> views;
            return _views.TryGetValue(regionName, out views) ? views : new List<Type>();
        }
    }
}
