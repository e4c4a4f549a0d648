/*
 * Connector forwards each IConnector.ExecuteCommand call to the DriverManager singleton, so plugin
 * calls share its single lock and result state. ShiCCure9000Module registers the AccessManagerUi
 * settings view with the main region when Prism initializes the module.
 */
using Dalladex.AccessControl.Base;
using IConnector = Dalladex.AccessConnector.Base.IConnector;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Dalladex.ShiCCure9000Connector.Views;

namespace Dalladex.ShiCCure9000Connector
{
    // called from plugin; class visibility
    internal class Connector: IConnector
    {
        public bool ExecuteCommand( AcsCommands command, string settingsXml, string recordValuesXml, ref string resultXml )
        {
            return DriverManager.Instance.ExecuteCommand( command, settingsXml, recordValuesXml, ref resultXml);
        }
    }

    public class ShiCCure9000Module : IModule
    {
        private readonly IRegionManager _regionManager;

        public ShiCCure9000Module( IRegionManager regionManager )
        {
            this._regionManager = regionManager;
        }

        public void Initialize()
        {
            // The view is created when the main region is displayed, which is when the settings
            // editor window appears.
            _regionManager.RegisterViewWithRegion( RegionNames.MainRegion, typeof( AccessManagerUi ) );
        }
    }
}
