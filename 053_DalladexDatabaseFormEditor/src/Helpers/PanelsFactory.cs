/*
 * Creates panel objects through one lazily created instance; CreatePanel returns a new Panel with
 * the given name, visibility and opacity, and defaults to visible with opacity 100.
 */
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers
{
    public class PanelsFactory
    {
        #region Static Fields

        private static PanelsFactory _instance;

        #endregion

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static PanelsFactory Instance
        {
            get { return _instance ?? (_instance = new PanelsFactory()); }
        }

        public IPanel CreatePanel(string panelName, bool isPanelVisible = true, int panelOpacity = 100)
        {
            // A new object is built on every call, so repeated names give separate panels.
            return new Panel {
                PanelName = panelName,
				IsPanelVisible = isPanelVisible,
				PanelOpacity = panelOpacity
			};
        }
    }
}
