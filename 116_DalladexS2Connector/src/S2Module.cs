/*
 * Prism module whose Initialize registers the AccessManagerUi view with the region named
 * MainRegion, through the IRegionManager given to its constructor.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Dalladex.S2Connector.Views;

namespace Dalladex.S2Connector
{
    internal class S2Module : IModule
    {
        private readonly IRegionManager _regionManager;

        public S2Module(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("MainRegion", typeof (AccessManagerUi));
        }
    }
}
