/*
 * Prism module that registers the AccessManagerUi view type with the region named "MainRegion",
 * using the region manager passed to its constructor, so the view is shown in that region.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Dalladex.JohnsonControlsConnector.Views;

namespace Dalladex.JohnsonControlsConnector
{
    public class JohnsonControlsModule : IModule
    {
        private readonly IRegionManager _regionManager;

        public JohnsonControlsModule(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        #region IModule Members

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("MainRegion", typeof(AccessManagerUi));
        }

        #endregion
    }
}
