using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Dalladex.ShiCCureConnector.Views;

namespace Dalladex.ShiCCureConnector
{
    /// <summary>
    /// Module to hold current root view - the only view for this application
    /// </summary>
    public class ShiCCureModule : IModule
    {
        /// <summary>
        /// Set by the container. Initialize puts AccessManagerUI into "MainRegion", so the shell
        /// must define a region with that name.
        /// </summary>
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Composite Presentation constructor - keeps the region manager
        /// </summary>
        /// <param name="regionManager">reference to application view region</param>
        public ShiCCureModule(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// Part of the IModule interface.  Loads primary view into application frame
        /// </summary>
        public void Initialize()
        {
            // register the main view, this is the base view for the application
            _regionManager.RegisterViewWithRegion("MainRegion", typeof(AccessManagerUI));
        }
    }
}
