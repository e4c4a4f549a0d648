/*
 * Prism module that, on Initialize, registers the AccessManagerUi view with the region named
 * MainRegion, using the region manager injected through its constructor.
 */
namespace Dalladex.ShiCCure800Connector {
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Views;

    public class ShiCCure800Module : IModule {
        private readonly IRegionManager _regionManager;

        public ShiCCure800Module(IRegionManager regionManager) {
            _regionManager = regionManager;
        }

        public void Initialize() {
            _regionManager.RegisterViewWithRegion("MainRegion", typeof(AccessManagerUi));
        }
    }
}
