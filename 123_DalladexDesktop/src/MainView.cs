using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop
{
    /// <summary>
    /// The main view: 057's DesktopMainView with the menu items its Exit and About handlers are named for.
    /// </summary>
    public class MainView : DesktopMainView
    {
        public MainView()
        {
            var exitToolStripMenuItem = new ToolStripMenuItem("Exit".Translate(), null, exitToolStripMenuItem_Click);
            var aboutToolStripMenuItem = new ToolStripMenuItem("About".Translate(), null, aboutToolStripMenuItem_Click);
            var menuStrip = new MenuStrip();
            menuStrip.Items.Add(new ToolStripMenuItem("File".Translate(), null, exitToolStripMenuItem));
            menuStrip.Items.Add(new ToolStripMenuItem("Help".Translate(), null, aboutToolStripMenuItem));
            Controls.Add(menuStrip);
        }
    }
}
