/*
 * Prism module that adds the Kantech AccessManagerUI view to the region named MainRegion when the
 * module is initialized.
 */
using Dalladex.KantechConnector.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Dalladex.KantechConnector
{
    internal class KantechModule : IModule
    {
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The region manager comes from Prism's container through constructor injection.
        /// </summary>
        public KantechModule(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("MainRegion", typeof(AccessManagerUI));
        }
    }
}
